// Stand-in for the Unity engine (see UnityEngine.cs): the objects of the scene. A GameObject holds its components,
// the first being its Transform (a RectTransform when asked); a MonoBehaviour's messages (Awake, OnEnable, Update,
// LateUpdate) are found by name, public or not, and called as Unity does: Awake and OnEnable when the object is (or
// becomes) active in the hierarchy; coroutines stop when their object is deactivated or destroyed.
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
            Type transformType = typeof(Transform);
            foreach (Type type in components)
            {
                if (transformType.IsAssignableFrom(type) && type != transformType)
                    transformType = type;
            }
            Transform transform = SceneGraph.CreateTransform(transformType, this);
            this.components.Add(transform);
            transformValue = transform;
            SceneGraph.roots.Add(transform);
            all.Add(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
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

        public string tag { get; set; } = "Untagged";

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
        /// time) and OnEnable, those that become inactive lose their coroutines
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            SceneGraph.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component; a script gets Awake and OnEnable now if the object is active in the hierarchy, else when
        /// it becomes so
        /// </summary>
        private Component AddComponent(Type componentType)
        {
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

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The first T on its object or its descendants (depth first), on an active object
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (T found in SceneGraph.InChildren<T>(gameObject))
                return found;
            return default(T);
        }

        /// <summary>
        /// Every T on its object and its descendants (depth first, in sibling order), on active objects
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return SceneGraph.InChildren<T>(gameObject).ToArray();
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
        /// A script on an active object gets OnEnable when this becomes true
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
        internal bool enabledCalled;

        /// <summary>
        /// Starts a coroutine on this script; null (and an error logged) when its object is inactive
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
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

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                coroutine.Finish();
            coroutines.Clear();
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
            enabledCalled = false;
        }
    }

    /// <summary>
    /// A running coroutine (returned by StartCoroutine)
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal int readyFrame;
        internal bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs the routine to its next yield and notes when it resumes: after the next frame's LateUpdate for a
        /// WaitForEndOfFrame, with the next frame's coroutines for anything else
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
            endOfFrame = routine.Current is WaitForEndOfFrame;
            readyFrame = MainThread.inFrame ? Time.frameCount + 1 : Time.frameCount;
        }

        /// <summary>
        /// Whether it resumes now, in that phase of the frame (endOfFrame: after LateUpdate)
        /// </summary>
        internal bool Ready(bool endOfFramePhase)
        {
            return !finished && endOfFrame == endOfFramePhase && readyFrame <= Time.frameCount;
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

        internal static IEnumerable<T> InChildren<T>(GameObject gameObject)
        {
            foreach (GameObject node in Tree(gameObject, false).ToList())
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
            return FindObjects(typeof(MonoBehaviour), false).Cast<MonoBehaviour>().ToList();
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
                if (!coroutine.finished && !coroutine.owner.destroyed) MainThread.Run(coroutine.Step);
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

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed || behaviour.gameObject == null || !behaviour.gameObject.activeInHierarchy || !behaviour.awoken)
                return;
            if (behaviour.enabledValue) Awaken(behaviour);
            else behaviour.enabledCalled = false;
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
        /// The object has stopped being active in the hierarchy: its scripts are no longer enabled and their
        /// coroutines stop, then those of its children
        /// </summary>
        internal static void Deactivate(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.destroyed) continue;
                behaviour.StopAllCoroutines();
                behaviour.enabledCalled = false;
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
            obj.destroyed = true;
        }

        private static void DestroyGameObject(GameObject gameObject)
        {
            if (gameObject.activeInHierarchy) Deactivate(gameObject);
            List<GameObject> tree = Tree(gameObject, true).ToList();
            gameObject.transformValue.Detach();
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
