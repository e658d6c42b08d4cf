// Stand-in for the Unity engine: not Unity itself, only the part of its surface that QuickSize calls, written from
// how the code calls it. Application paths are set by the player (or a test), Resources.Load reads the project's
// Assets/Resources folder, Debug writes to the console, and MainThread is the frame loop that the player runs:
// it drains the work posted to the main thread and runs the scripts' Update, coroutines and LateUpdate.
// Nothing is drawn. The files of this project:
//   UnityEngine.cs   Object (== null once destroyed, Destroy, FindObjectOfType), Debug, Application, Resources,
//                    TextAsset, Time, coroutine yields, attributes and MainThread (the frame loop)
//   Scene.cs         GameObject, Component, Behaviour, MonoBehaviour and the life cycle (Awake, OnEnable, Update,
//                    LateUpdate, coroutines)
//   Transform.cs     the Transform / RectTransform tree (parent, children, sibling index, positions, rect)
//   Instantiate.cs   Object.Instantiate: copy of a GameObject tree, references inside it pointed at the copies
//   Math.cs          Vector2, Vector3, Rect, Color, Color32, ColorUtility, Mathf
//   Rendering.cs     Texture, Texture2D (pixels, PNG), RenderTexture, Sprite, Camera, Canvas, Mesh, UIVertex, Screen,
//                    Input, Touch: they keep the values that the code sets and reads
//   UI.cs            UnityEngine.UI: Graphic, MaskableGraphic, Image, Text, Shadow/Outline, ScrollRect, CanvasScaler,
//                    VertexHelper, CanvasUpdate; UnityEngine.EventSystems: IDropHandler, PointerEventData
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Base of the engine's objects; a destroyed object compares equal to null, as in Unity
    /// </summary>
    public partial class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Destroys a GameObject with its children (removed from its parent), or an asset; at once, not at the end of
        /// the frame
        /// </summary>
        public static void Destroy(Object obj)
        {
            SceneGraph.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            SceneGraph.Destroy(obj);
        }

        /// <summary>
        /// The first component of type T on an active GameObject of the scene, null if none
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object found in SceneGraph.FindObjects(typeof(T), false))
                return (T)found;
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

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A field-by-field copy of this object, not destroyed
        /// </summary>
        internal Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }
    }

    /// <summary>
    /// An engine error (for example a child index out of bounds)
    /// </summary>
    public class UnityException : Exception
    {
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
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PreferBinarySerialization : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Marks a script that also runs in the editor; nothing to do here
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// Yielded by a coroutine: it resumes at the end of the next frame (after Update, coroutines and LateUpdate)
    /// </summary>
    public sealed class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// Frames run so far (the number of the frame being run, during a frame)
        /// </summary>
        public static int frameCount { get; internal set; }

        /// <summary>
        /// The length of a frame: 1/60 s
        /// </summary>
        public static float deltaTime { get; } = 1f / 60;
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
        /// Loads Assets/Resources/path (without extension): a TextAsset for a text file, a Texture2D for a PNG image,
        /// blank but of the image's size; null when there is no such resource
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

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// Stand-in of the player loop. RunFrame: the work posted from any thread (Post) runs on the main thread, then the
    /// active scripts' Update, the coroutines waiting for a frame, LateUpdate, and the coroutines waiting for the end
    /// of the frame. A coroutine never resumes in the frame where it yielded. An exception of a script or of posted work
    /// is logged (Debug.LogException) and the frame goes on, as in Unity.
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
                    Run(action);

                List<MonoBehaviour> behaviours = SceneGraph.ActiveBehaviours();
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.destroyed && behaviour.enabledCalled)
                        Run(() => behaviour.Call("Update"));
                }
                SceneGraph.StepCoroutines(false);
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.destroyed && behaviour.enabledCalled)
                        Run(() => behaviour.Call("LateUpdate"));
                }
                SceneGraph.StepCoroutines(true);
            }
            finally
            {
                if (!nested)
                {
                    inFrame = false;
                    Time.frameCount++;
                }
            }
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        /// <summary>
        /// The number of the scene, counted by Clear
        /// </summary>
        public static int Scene { get; private set; }

        /// <summary>
        /// Ends the scene: every object is destroyed and the queue emptied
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
