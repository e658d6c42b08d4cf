// Stand-in for the Unity engine (see UnityEngine.cs): Object.Instantiate. The copy of a GameObject (or of the
// GameObject of a component) is its whole tree: each GameObject with the same name (the root's + "(Clone)"), tag
// and active state, each component a field-by-field copy (MemberwiseClone). Then every field of the copied
// components that refers to an object of the original tree (GameObject, Component, Transform) is pointed at its copy;
// references to objects outside the tree stay as they are. Lists (List<T>) are copied rather than shared, their
// elements pointed at the copies in the same way; other reference fields (view models, dictionaries, delegates) are
// shared with the original. The copy then gets Awake and OnEnable like a new object, if active in the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        /// <summary>
        /// A copy at the root of the scene; of a component: the same component of the copy of its GameObject
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if ((object)original == null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> gameObjects = new List<GameObject>();
            List<Component> components = new List<Component>();
            GameObject rootCopy = CopyTree(sourceRoot, map, gameObjects, components);

            foreach (Component component in components)
                Remap(component, map);
            foreach (Component component in components)
                component.ResetAfterClone();

            // the copy starts at the root of the scene
            Transform rootTransform = rootCopy.transformValue;
            rootTransform.parentValue = null;
            rootCopy.name = sourceRoot.name + "(Clone)";
            GameObject.all.AddRange(gameObjects);
            SceneGraph.roots.Add(rootTransform);

            if (rootCopy.activeInHierarchy) SceneGraph.Activate(rootCopy);
            return map[original];
        }

        /// <summary>
        /// Copies the GameObject and its components, then its children (linked under the copy's Transform)
        /// </summary>
        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> gameObjects, List<Component> components)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            map[source] = copy;
            gameObjects.Add(copy);
            foreach (Component component in source.components)
            {
                Component componentCopy = (Component)component.CloneObject();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                if (ReferenceEquals(component, source.transformValue)) copy.transformValue = (Transform)componentCopy;
                map[component] = componentCopy;
                components.Add(componentCopy);
            }
            Transform transform = copy.transformValue;
            transform.children = new List<Transform>();
            foreach (Transform child in source.transformValue.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, gameObjects, components);
                childCopy.transformValue.parentValue = transform;
                transform.children.Add(childCopy.transformValue);
            }
            return copy;
        }

        /// <summary>
        /// Points the fields of the copied component that refer to the original tree at the copies
        /// </summary>
        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType.IsValueType) continue;
                    object value = field.GetValue(component);
                    if (value == null) continue;
                    object remapped = RemapValue(value, map);
                    if (!ReferenceEquals(remapped, value)) field.SetValue(component, remapped);
                }
            }
        }

        private static object RemapValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : value;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList listCopy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                {
                    Object element = item as Object;
                    Object copy;
                    listCopy.Add((object)element != null && map.TryGetValue(element, out copy) ? copy : item);
                }
                return listCopy;
            }
            return value;
        }
    }
}
