// Stand-in for the NoesisGUI XAML engine: not NoesisGUI itself, only the part of its surface that QuickSize calls,
// written from how the code calls it. It does not render: it keeps the values that the code sets and raises the
// events. GUI.LoadComponent reads a view's XAML file, makes one stand-in element for each x:Name (the tag names the
// type) and one Style for each x:Key style of the root's resources, calls the view's OnPostInit(), and raises the
// view's Loaded at the next frame (UnityEngine.MainThread), as Noesis does when a new view enters the tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;

namespace Noesis
{
    public static class GUI
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Loads the XAML file at path (relative to the app's source root, the parent folder of
        /// UnityEngine.Application.dataPath) into the view
        /// </summary>
        public static void LoadComponent(object view, string path)
        {
            FrameworkElement root = view as FrameworkElement;
            if (root == null) throw new ArgumentException("The view must be a FrameworkElement", "view");
            if (path == null) throw new ArgumentNullException("path");

            string file = Path.GetFullPath(Path.Combine(SourceRoot(), path));
            if (!File.Exists(file)) throw new FileNotFoundException("XAML file not found: " + file, file);
            XDocument document = XDocument.Load(file);

            XElement rootElement = document.Root;
            string rootName = NameOf(rootElement);
            if (!string.IsNullOrEmpty(rootName)) root.RegisterName(rootName, root);
            foreach (XElement child in rootElement.Elements())
            {
                if (child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                    RegisterStyles(root, child);
                else
                    CreateNamedElements(root, child);
            }

            MethodInfo onPostInit = view.GetType().GetMethod("OnPostInit", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (onPostInit != null)
            {
                try
                {
                    onPostInit.Invoke(view, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }

            UnityEngine.MainThread.Post(root.RaiseLoaded);
        }

        private static string SourceRoot()
        {
            string dataPath = UnityEngine.Application.dataPath;
            if (string.IsNullOrEmpty(dataPath))
                throw new InvalidOperationException("UnityEngine.Application.dataPath is not set: the XAML files are found from it");
            DirectoryInfo parent = Directory.GetParent(Path.TrimEndingDirectorySeparator(Path.GetFullPath(dataPath)));
            return parent != null ? parent.FullName : dataPath;
        }

        private static string NameOf(XElement element)
        {
            XAttribute name = element.Attribute(Xaml + "Name") ?? element.Attribute("Name");
            return name != null ? name.Value : null;
        }

        /// <summary>
        /// Makes the named elements of this XAML element and of its content; templates and nested resources keep
        /// their names to themselves, as in XAML
        /// </summary>
        private static void CreateNamedElements(FrameworkElement root, XElement element)
        {
            string localName = element.Name.LocalName;
            if (localName.EndsWith(".Resources", StringComparison.Ordinal) || localName.EndsWith("Template", StringComparison.Ordinal)
                || localName == "Style" || localName == "ResourceDictionary")
                return;

            string name = NameOf(element);
            if (!string.IsNullOrEmpty(name) && localName.IndexOf('.') < 0)
            {
                FrameworkElement created = Create(element.Name);
                SetSimpleProperties(created, element);
                root.RegisterName(name, created);
            }
            foreach (XElement child in element.Elements())
                CreateNamedElements(root, child);
        }

        /// <summary>
        /// An instance of the stand-in type of that tag, of the app's own control for a tag of a clr-namespace, or a
        /// plain FrameworkElement when there is none
        /// </summary>
        private static FrameworkElement Create(XName tag)
        {
            string clrNamespace = tag.NamespaceName.StartsWith("clr-namespace:", StringComparison.Ordinal)
                ? tag.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] : "Noesis";
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(clrNamespace + "." + tag.LocalName, false);
                if (type != null && typeof(FrameworkElement).IsAssignableFrom(type) && !type.IsAbstract
                    && type.GetConstructor(Type.EmptyTypes) != null)
                    return (FrameworkElement)Activator.CreateInstance(type);
            }
            return new FrameworkElement();
        }

        /// <summary>
        /// Sets the plain attributes (text, content, visibility, flags) that the stand-in type has as properties;
        /// bindings and other markup extensions are left out
        /// </summary>
        private static void SetSimpleProperties(FrameworkElement target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None) continue;
                string value = attribute.Value;
                if (attribute.Name.LocalName == "Name" || value.StartsWith("{", StringComparison.Ordinal)) continue;
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName, BindingFlags.Instance | BindingFlags.Public);
                if (property == null || property.SetMethod == null || !property.SetMethod.IsPublic) continue;
                Type type = property.PropertyType;
                if (type == typeof(string) || type == typeof(object))
                    property.SetValue(target, value);
                else if (type.IsEnum && Enum.IsDefined(type, value))
                    property.SetValue(target, Enum.Parse(type, value));
                else if (type == typeof(bool) && (value == "True" || value == "False" || value == "true" || value == "false"))
                    property.SetValue(target, bool.Parse(value));
            }
        }

        /// <summary>
        /// Registers the x:Key styles of the root's resources (directly or in a ResourceDictionary)
        /// </summary>
        private static void RegisterStyles(FrameworkElement root, XElement resources)
        {
            IEnumerable<XElement> entries = resources.Elements();
            XElement dictionary = resources.Elements().FirstOrDefault(e => e.Name.LocalName == "ResourceDictionary");
            if (dictionary != null) entries = entries.Concat(dictionary.Elements());
            foreach (XElement entry in entries)
            {
                if (entry.Name.LocalName != "Style") continue;
                XAttribute key = entry.Attribute(Xaml + "Key");
                if (key != null) root.RegisterResource(key.Value, new Style());
            }
        }
    }
}
