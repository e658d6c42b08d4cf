// Stand-in for the Unity engine: not Unity itself, only the part of its surface that QuickSize calls, written from
// how the code calls it. Application paths are set by the player (or a test), Resources.Load reads the project's
// Assets/Resources folder, Debug writes to the console, and MainThread is the frame loop that the player runs:
// it drains the work posted to the main thread and runs the scripts' Start, Update, coroutines and LateUpdate.
// Nothing is drawn. The files of this project:
//   UnityEngine.cs   Object (== null once destroyed, Destroy, Find), Debug, Application, Resources, TextAsset, Time,
//                    coroutine yields, attributes and MainThread (the frame loop)
//   Scene.cs         GameObject, Component, Behaviour, MonoBehaviour and the life cycle (Awake, OnEnable, Start,
//                    Update, LateUpdate, OnDisable, OnDestroy, coroutines)
//   Transform.cs     the Transform / RectTransform tree (parent, children, sibling index, positions, rect)
//   Instantiate.cs   Object.Instantiate: copy of a GameObject tree, references inside it pointed at the copies
//   Math.cs          Vector2, Vector3, Quaternion, Rect, Color, Color32, ColorUtility, Mathf
//   Rendering.cs     Texture, Texture2D (pixels, PNG), RenderTexture, Sprite, Camera, Canvas, Mesh, UIVertex, Screen,
//                    Input, Touch: they keep the values that the code sets and reads
//   UI.cs            UnityEngine.UI: Graphic, MaskableGraphic, Image, Text, Shadow/Outline, ScrollRect, CanvasScaler,
//                    VertexHelper, CanvasUpdate
//   EventSystems.cs  UnityEngine.EventSystems: UIBehaviour, the handler interfaces (IDropHandler...), PointerEventData
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Base of the engine's objects; a destroyed object compares equal to null, as in Unity
    /// </summary>
    public partial class Object
    {
        private static int lastInstanceID;

        internal bool destroyed;
        internal int instanceID;

        public Object()
        {
            instanceID = Interlocked.Increment(ref lastInstanceID);
        }

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return instanceID;
        }

        /// <summary>
        /// Destroys a GameObject with its children (removed from its parent), or a single component (OnDisable, then
        /// OnDestroy for scripts); at once, not at the end of the frame
        /// </summary>
        public static void Destroy(Object obj)
        {
            SceneGraph.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            SceneGraph.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            SceneGraph.Destroy(obj);
        }

        /// <summary>
        /// Nothing to do: there is a single scene
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// The first component of type T on an active GameObject of the scene (the first active GameObject when T is
        /// GameObject), null if none
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType<T>(false);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectOfType(type, false);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object found in SceneGraph.FindObjects(type, includeInactive))
                return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object obj in SceneGraph.FindObjects(typeof(T), includeInactive))
                found.Add((T)obj);
            return found.ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return (name ?? "") + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// A field-by-field copy of this object, not destroyed, with its own instance id
        /// </summary>
        internal virtual Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            copy.instanceID = Interlocked.Increment(ref lastInstanceID);
            return copy;
        }
    }

    /// <summary>
    /// An engine error (for example a child index out of bounds)
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A data asset of the project
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PreferBinarySerialization : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Marks a script that also runs in the editor; nothing to do here
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteAlways : Attribute
    {
    }

    /// <summary>
    /// AddComponent of a class carrying it first adds the components that it names when they are missing
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    /// <summary>
    /// What a coroutine yields to wait; a Coroutine (from StartCoroutine) is one: yielding it waits for its end
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Yielded by a coroutine: it resumes at the end of the next frame (after Update, coroutines and LateUpdate)
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// Frames run so far (the number of the frame being run, during a frame)
        /// </summary>
        public static int frameCount { get; internal set; }

        /// <summary>
        /// The length of a frame (1/60 s unless set)
        /// </summary>
        public static float deltaTime { get; set; } = 1f / 60;

        public static float unscaledDeltaTime
        {
            get { return deltaTime; }
        }

        /// <summary>
        /// Time at the start of this frame: the sum of the deltaTime of the frames run
        /// </summary>
        public static float time { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }
    }

    /// <summary>
    /// A text file of Assets/Resources
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        }
    }

    public static class Application
    {
        /// <summary>
        /// The Assets folder of the program
        /// </summary>
        public static string dataPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static string streamingAssetsPath { get; set; }
    }

    public static class Resources
    {
        private static readonly string[] textExtensions = { ".json", ".xml", ".txt" };

        /// <summary>
        /// Loads Assets/Resources/path (without extension): a TextAsset for a text file, a Texture2D (or a Sprite when
        /// a Sprite is asked) for a PNG image, blank but of the image's size; null when there is no such resource
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in textExtensions)
                {
                    if (File.Exists(file + extension))
                        return new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(path) };
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                Texture2D texture = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
                texture.name = Path.GetFileName(path);
                return texture;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png"))
            {
                Texture2D texture = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
                texture.name = Path.GetFileName(path);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = texture.name;
                return sprite;
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>
    /// Stand-in of the player loop. RunFrame: the work posted from any thread (Post) runs on the main thread, then the
    /// active scripts' Start (once, before their first Update), Update, the coroutines waiting for a frame, LateUpdate,
    /// and the coroutines waiting for the end of the frame. A coroutine never resumes in the frame where it yielded.
    /// Exceptions of the scripts are not caught: they stop RunFrame and reach its caller.
    /// </summary>
    public static class MainThread
    {
        private static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        /// <summary>
        /// True while RunFrame runs
        /// </summary>
        internal static bool inFrame;

        public static void Post(Action action)
        {
            queue.Enqueue(action);
        }

        public static void RunFrame()
        {
            bool nested = inFrame;
            inFrame = true;
            try
            {
                int count = queue.Count;
                Action action;
                for (int i = 0; i < count && queue.TryDequeue(out action); i++)
                    action();

                List<MonoBehaviour> behaviours = SceneGraph.ActiveBehaviours();
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.destroyed && behaviour.enabledCalled && !behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.destroyed && behaviour.enabledCalled && behaviour.started)
                        behaviour.Call("Update");
                }
                SceneGraph.StepCoroutines(false);
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.destroyed && behaviour.enabledCalled && behaviour.started)
                        behaviour.Call("LateUpdate");
                }
                SceneGraph.StepCoroutines(true);
            }
            finally
            {
                if (!nested)
                {
                    inFrame = false;
                    Time.frameCount++;
                    Time.time += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// The number of the scene, counted by Clear
        /// </summary>
        public static int Scene { get; private set; }

        /// <summary>
        /// Ends the scene: every object is destroyed (OnDisable, OnDestroy) and the queue emptied
        /// </summary>
        public static void Clear()
        {
            Scene++;
            SceneGraph.Clear();
            Action action;
            while (queue.TryDequeue(out action)) { }
            RenderTexture.active = null;
        }
    }
}
