// Stand-in for the Unity engine: not Unity itself, only the part of its surface that QuickSize calls, written from
// how the code calls it. Application paths are set by the player (or a test), Resources.Load reads the project's
// Assets/Resources folder, Debug writes to the console, and MainThread is the frame loop that the player runs:
// it drains the work posted to the main thread and runs the scripts' Update and coroutines. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the engine's objects; a destroyed object compares equal to null, as in Unity
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            if ((object)obj == null) return;
            GameObject gameObject = obj as GameObject;
            if ((object)gameObject != null)
            {
                foreach (Component component in gameObject.components.ToArray())
                    Destroy(component);
                GameObject.all.Remove(gameObject);
            }
            obj.destroyed = true;
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in GameObject.all)
            {
                T found = gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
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
    }

    /// <summary>
    /// An object of the scene with its components
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            activeSelf = true;
            all.Add(this);
        }

        public bool activeSelf { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.Call("Awake");
                if (activeSelf) behaviour.Call("OnEnable");
            }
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

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                    behaviour.Call("OnEnable");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A script: Awake and OnEnable when added, Update and its coroutines at each frame
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
            return new Coroutine();
        }

        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info != null) info.Invoke(this, null);
        }

        internal void RunFrame()
        {
            if (!enabled || !gameObject.activeSelf) return;
            Call("Update");
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
        }
    }

    /// <summary>
    /// A data asset of the project
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PreferBinarySerialization : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Coroutine
    {
    }

    public class YieldInstruction
    {
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Stand-in of the player loop: work posted from any thread runs on the main thread at the next frame, then the
    /// scripts' Update and coroutines
    /// </summary>
    public static class MainThread
    {
        private static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public static void Post(Action action)
        {
            queue.Enqueue(action);
        }

        public static void RunFrame()
        {
            int count = queue.Count;
            Action action;
            for (int i = 0; i < count && queue.TryDequeue(out action); i++)
                action();
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                    behaviour.RunFrame();
            }
            Time.frameCount++;
        }

        /// <summary>
        /// Ends the scene: every object is destroyed and the queue emptied
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in GameObject.all.ToArray())
                Object.Destroy(gameObject);
            Action action;
            while (queue.TryDequeue(out action)) { }
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float deltaTime { get; set; } = 1f / 60;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// An image; nothing is drawn, it keeps its size
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal static Texture2D FromPng(byte[] png)
        {
            // IHDR: width and height, big-endian, at bytes 16 and 20
            return new Texture2D(png.Length >= 24 ? (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19] : 0,
                png.Length >= 24 ? (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23] : 0);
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
        /// Loads Assets/Resources/path (without extension): a TextAsset for a text file, a Texture2D for a PNG image;
        /// null when there is no such resource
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
                return Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
