// Stand-in for the Unity engine (see UnityEngine.cs): the objects of the scene. A GameObject holds its components,
// the first being its Transform (a RectTransform when asked); a MonoBehaviour's messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) are found by name, public or not, and called as Unity does: Awake and
// OnEnable when the object is (or becomes) active in the hierarchy, OnDisable when it stops being so or is
// destroyed, OnDestroy when destroyed after Awake; coroutines stop when their object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene with its components; the first component is its Transform
    /// </summary>
    public class GameObject : Object
    {
        /// <summary>
        /// The GameObjects of the scene in creation order
        /// </summary>
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformValue;
        internal bool activeSelfValue = true;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, Type.EmptyTypes)
        {
        }

        /// <summary>
        /// A new active GameObject at the root of the scene, with a Transform (a RectTransform when it is one of
        /// components) and the other components given
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            components = components ?? Type.EmptyTypes;
            Type transformType = typeof(Transform);
            foreach (Type type in components)
            {
                if (type != null && transformType.IsAssignableFrom(type) && type != transformType)
                    transformType = type;
            }
            Transform transform = SceneGraph.CreateTransform(transformType, this);
            this.components.Add(transform);
            transformValue = transform;
            SceneGraph.roots.Add(transform);
            all.Add(this);
            foreach (Type type in components)
            {
                if (type != null && !typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        /// <summary>
        /// A GameObject without components, outside the scene (for copies)
        /// </summary>
        internal GameObject(string name, bool bare)
        {
            this.name = name;
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Its own active state (SetActive)
        /// </summary>
        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        /// <summary>
        /// Active itself and all its parents
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                for (GameObject gameObject = this; gameObject != null; )
                {
                    if (!gameObject.activeSelfValue) return false;
                    Transform parent = gameObject.transformValue != null ? gameObject.transformValue.parentValue : null;
                    gameObject = (object)parent != null ? parent.gameObject : null;
                }
                return true;
            }
        }

        /// <summary>
        /// Activates or deactivates it: the scripts of the objects of its tree that become active get Awake (the first
        /// time) and OnEnable, those that become inactive get OnDisable and lose their coroutines
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            SceneGraph.ActiveChanged(this, wasActive);
        }

        /// <summary>
        /// The first active GameObject with that name, or at that path from the root ("Parent/Child")
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (Transform root in SceneGraph.roots.ToArray())
                {
                    if (root.gameObject.name != rootName) continue;
                    Transform found = slash < 0 ? root : root.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            foreach (GameObject gameObject in all)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy) return gameObject;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component (first those that its RequireComponent attributes name). A script gets Awake and OnEnable
        /// now if the object is active in the hierarchy, else when it becomes so. Adding RectTransform replaces the
        /// Transform (same place in the tree, same children); adding the Transform that it has returns it.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component that can be added to " + name);
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && required != componentType && GetComponent(required) == null)
                        AddComponent(required);
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
                return SceneGraph.ReplaceTransform(this, componentType);

            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
                SceneGraph.Awaken(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T) return (T)(object)component;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component)) return component;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// The first T on this object or its descendants (depth first), on an active object unless includeInactive
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T found in SceneGraph.InChildren<T>(this, includeInactive))
                return found;
            return default(T);
        }

        /// <summary>
        /// Every T on this object and its descendants (depth first, in sibling order), on active objects unless
        /// includeInactive
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SceneGraph.InChildren<T>(this, includeInactive).ToArray();
        }

        /// <summary>
        /// The first T on this object or its ancestors (nearest first), on an active object unless includeInactive
        /// </summary>
        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (T found in SceneGraph.InParent<T>(this, includeInactive))
                return found;
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return SceneGraph.InParent<T>(this, includeInactive).ToArray();
        }
    }

    /// <summary>
    /// A part of a GameObject
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject != null ? gameObject.transformValue : null; }
        }

        /// <summary>
        /// The name of its GameObject
        /// </summary>
        public override string name
        {
            get { return gameObject != null ? gameObject.name : null; }
            set { if (gameObject != null) gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            return gameObject.TryGetComponent(out component);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return gameObject.GetComponentInParent<T>(includeInactive);
        }

        public T[] GetComponentsInParent<T>()
        {
            return gameObject.GetComponentsInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInParent<T>(includeInactive);
        }

        /// <summary>
        /// After a copy by Instantiate: back to the state of a component never enabled
        /// </summary>
        internal virtual void ResetAfterClone()
        {
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        /// <summary>
        /// A script on an active object gets OnEnable / OnDisable when this changes
        /// </summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null) SceneGraph.EnabledChanged(behaviour);
            }
        }

        public bool isActiveAndEnabled
        {
            get
            {
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null) return !destroyed && behaviour.enabledCalled;
                return !destroyed && enabledValue && gameObject != null && gameObject.activeInHierarchy;
            }
        }
    }

    /// <summary>
    /// A script: its messages are called by name (see the top of this file); StartCoroutine runs a coroutine to its
    /// first yield at once, then one step per frame (see MainThread)
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;

        /// <summary>
        /// Starts a coroutine on this script; null (and an error logged) when its object is inactive
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Finish();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.routine == routine) coroutine.Finish();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                coroutine.Finish();
            coroutines.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Calls the script's parameterless method of that name if it has one; its exceptions go to the caller
        /// </summary>
        internal void Call(string method)
        {
            MethodInfo info;
            Type type = GetType();
            lock (messages)
            {
                if (!messages.TryGetValue((type, method), out info))
                {
                    info = FindMessage(type, method);
                    messages[(type, method)] = info;
                }
            }
            if (info != null) info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static MethodInfo FindMessage(Type type, string method)
        {
            // the most derived declaration, private ones included
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null) return info;
            }
            return null;
        }

        /// <summary>
        /// Called by the engine before the script's own OnEnable
        /// </summary>
        internal virtual void EngineOnEnable()
        {
        }

        internal override void ResetAfterClone()
        {
            coroutines = new List<Coroutine>();
            awoken = false;
            started = false;
            enabledCalled = false;
        }
    }

    /// <summary>
    /// A running coroutine (returned by StartCoroutine); yielding it from another coroutine waits for its end
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal int readyFrame;
        internal bool endOfFrame;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs the routine to its next yield and notes what it waits for
        /// </summary>
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch
            {
                Finish();
                throw;
            }
            if (!more)
            {
                Finish();
                return;
            }
            object current = routine.Current;
            waitingFor = null;
            endOfFrame = current is WaitForEndOfFrame;
            readyFrame = MainThread.inFrame ? Time.frameCount + 1 : Time.frameCount;
            Coroutine other = current as Coroutine;
            IEnumerator nested = current as IEnumerator;
            if (other != null && !other.finished)
                waitingFor = other;
            else if (nested != null && !finished)
                waitingFor = owner.StartCoroutine(nested);
            if (waitingFor != null && waitingFor.finished) waitingFor = null;
        }

        /// <summary>
        /// Whether it resumes now, in that phase of the frame (endOfFrame: after LateUpdate)
        /// </summary>
        internal bool Ready(bool endOfFramePhase)
        {
            if (finished) return false;
            if (waitingFor != null) return !endOfFramePhase && waitingFor.finished;
            return endOfFrame == endOfFramePhase && readyFrame <= Time.frameCount;
        }

        internal void Finish()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }
    }

    /// <summary>
    /// The scene: its root transforms in order, the life cycle, Destroy and the searches
    /// </summary>
    internal static class SceneGraph
    {
        internal static readonly List<Transform> roots = new List<Transform>();

        internal static Transform CreateTransform(Type type, GameObject gameObject)
        {
            Transform transform = (Transform)Activator.CreateInstance(type, true);
            transform.gameObject = gameObject;
            return transform;
        }

        /// <summary>
        /// Gives the GameObject a Transform of that type in place of its own (same parent, place and children)
        /// </summary>
        internal static Transform ReplaceTransform(GameObject gameObject, Type type)
        {
            Transform old = gameObject.transformValue;
            if (type.IsInstanceOfType(old)) return old;
            Transform replacement = CreateTransform(type, gameObject);
            Vector3 localPosition = old.localPosition;
            replacement.parentValue = old.parentValue;
            List<Transform> siblings = (object)old.parentValue != null ? old.parentValue.children : roots;
            int index = siblings.IndexOf(old);
            if (index >= 0) siblings[index] = replacement; else siblings.Add(replacement);
            replacement.children = old.children;
            foreach (Transform child in replacement.children)
                child.parentValue = replacement;
            replacement.localRotationValue = old.localRotationValue;
            replacement.localScaleValue = old.localScaleValue;
            replacement.localPosition = localPosition;
            int componentIndex = gameObject.components.IndexOf(old);
            gameObject.components[componentIndex] = replacement;
            gameObject.transformValue = replacement;
            old.children = new List<Transform>();
            old.parentValue = null;
            old.destroyed = true;
            return replacement;
        }

        /// <summary>
        /// The GameObject and its descendants, depth first in sibling order
        /// </summary>
        internal static IEnumerable<GameObject> Tree(GameObject gameObject, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(gameObject.transformValue);
            while (stack.Count > 0)
            {
                Transform transform = stack.Pop();
                if (!includeInactive && !transform.gameObject.activeSelfValue) continue;
                yield return transform.gameObject;
                for (int i = transform.children.Count - 1; i >= 0; i--)
                    stack.Push(transform.children[i]);
            }
        }

        internal static IEnumerable<T> InChildren<T>(GameObject gameObject, bool includeInactive)
        {
            foreach (GameObject node in Tree(gameObject, includeInactive).ToList())
            {
                foreach (Component component in node.components)
                {
                    if (component is T) yield return (T)(object)component;
                }
            }
        }

        internal static IEnumerable<T> InParent<T>(GameObject gameObject, bool includeInactive)
        {
            for (Transform transform = gameObject.transformValue; (object)transform != null; transform = transform.parentValue)
            {
                if (!includeInactive && !transform.gameObject.activeInHierarchy) continue;
                foreach (Component component in transform.gameObject.components)
                {
                    if (component is T) yield return (T)(object)component;
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                if (gameObject.destroyed || (!includeInactive && !gameObject.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(gameObject)) yield return gameObject;
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (type.IsInstanceOfType(component)) yield return component;
                }
            }
        }

        /// <summary>
        /// The scripts of the active GameObjects, in creation order
        /// </summary>
        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.all)
            {
                if (!gameObject.activeInHierarchy) continue;
                foreach (Component component in gameObject.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null) behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        internal static void StepCoroutines(bool endOfFrame)
        {
            List<Coroutine> ready = new List<Coroutine>();
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                foreach (Coroutine coroutine in behaviour.coroutines)
                {
                    if (coroutine.Ready(endOfFrame)) ready.Add(coroutine);
                }
            }
            foreach (Coroutine coroutine in ready)
            {
                if (!coroutine.finished && !coroutine.owner.destroyed) coroutine.Step();
            }
        }

        /// <summary>
        /// Awake (the first time), then OnEnable if enabled
        /// </summary>
        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            if (!behaviour.destroyed && behaviour.enabledValue && !behaviour.enabledCalled
                && behaviour.gameObject != null && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enabledCalled = true;
                behaviour.EngineOnEnable();
                behaviour.Call("OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            if (!behaviour.enabledCalled) return;
            behaviour.enabledCalled = false;
            behaviour.Call("OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed || behaviour.gameObject == null || !behaviour.gameObject.activeInHierarchy || !behaviour.awoken)
                return;
            if (behaviour.enabledValue) Awaken(behaviour);
            else Disable(behaviour);
        }

        /// <summary>
        /// After a change of activeSelf or of parent: the life cycle of the tree when its activeInHierarchy changed
        /// </summary>
        internal static void ActiveChanged(GameObject gameObject, bool wasActive)
        {
            bool isActive = gameObject.activeInHierarchy;
            if (isActive == wasActive) return;
            if (isActive) Activate(gameObject);
            else Deactivate(gameObject);
        }

        /// <summary>
        /// The object has become active in the hierarchy: Awake/OnEnable of its scripts, then of its active children
        /// </summary>
        internal static void Activate(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (!gameObject.activeInHierarchy || gameObject.destroyed) return;
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed && behaviour.gameObject == gameObject)
                    Awaken(behaviour);
            }
            foreach (Transform child in gameObject.transformValue.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        /// <summary>
        /// The object has stopped being active in the hierarchy: OnDisable of its scripts (their coroutines stop),
        /// then of its children
        /// </summary>
        internal static void Deactivate(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.destroyed) continue;
                behaviour.StopAllCoroutines();
                Disable(behaviour);
            }
            foreach (Transform child in gameObject.transformValue.children.ToArray())
            {
                if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                DestroyGameObject(gameObject);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component component = obj as Component;
            if (component != null && component.gameObject != null)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.StopAllCoroutines();
                    Disable(behaviour);
                    if (behaviour.awoken) behaviour.Call("OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void DestroyGameObject(GameObject gameObject)
        {
            if (gameObject.activeInHierarchy) Deactivate(gameObject);
            List<GameObject> tree = Tree(gameObject, true).ToList();
            foreach (GameObject node in tree)
            {
                foreach (Component component in node.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.destroyed)
                    {
                        behaviour.StopAllCoroutines();
                        if (behaviour.awoken) behaviour.Call("OnDestroy");
                    }
                }
            }
            if (!gameObject.destroyed && gameObject.transformValue != null) gameObject.transformValue.Detach();
            foreach (GameObject node in tree)
            {
                foreach (Component component in node.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null) behaviour.StopAllCoroutines();
                    component.destroyed = true;
                }
                node.destroyed = true;
                GameObject.all.Remove(node);
            }
        }

        internal static void Clear()
        {
            foreach (Transform root in roots.ToArray())
            {
                if (!root.destroyed) Destroy(root.gameObject);
            }
            foreach (GameObject gameObject in GameObject.all.ToArray())
                Destroy(gameObject);
            roots.Clear();
            GameObject.all.Clear();
        }
    }
}
