// Stand-in for the Unity engine: not Unity itself, only the part of its surface that QuickSize calls, written from
// how the code calls it. Application paths are set by the player (or a test), Resources.Load reads the project's
// Assets/Resources folder, Debug writes to the console.
using System;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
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
        /// Loads Assets/Resources/path (without extension); null when there is no such resource
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (systemTypeInstance == typeof(TextAsset))
            {
                foreach (string extension in textExtensions)
                {
                    if (File.Exists(file + extension))
                        return new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(path) };
                }
            }
            return null;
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
