// Stand-in for the NoesisGUI XAML engine: not NoesisGUI itself, only the part of its surface that QuickSize calls,
// written from how the code calls it. It does not render: elements keep the values that the code sets and raise the
// events (Loaded, Click, PasswordChanged, SelectedItemChanged). This file holds the element tree: the base classes,
// the user control that every view derives from, the panels and their children, Visibility, Style and routed events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Noesis
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs()
        {
        }

        public RoutedEventArgs(object source)
        {
            Source = source;
        }

        /// <summary>
        /// The element that raised the event
        /// </summary>
        public object Source { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// A style of the view's resources; it only keeps its key and target type
    /// </summary>
    public class Style
    {
        public Style()
        {
        }

        public Style(string key, string targetType)
        {
            Key = key;
            TargetType = targetType;
        }

        public string Key { get; set; }
        public string TargetType { get; set; }

        public override string ToString()
        {
            return "Style " + Key;
        }
    }

    public class DependencyObject
    {
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        /// <summary>
        /// True once Focus() was called
        /// </summary>
        public bool IsFocused { get; private set; }

        public bool Focus()
        {
            IsFocused = true;
            return true;
        }
    }

    /// <summary>
    /// An element with a name, a data context, a logical parent, the names and resources of the XAML that was loaded
    /// into it, and the Loaded event
    /// </summary>
    public class FrameworkElement : UIElement
    {
        // Filled by GUI.LoadComponent: the x:Name elements (this element is then a name scope) and the x:Key resources
        private Dictionary<string, object> names;
        private Dictionary<string, object> resources;

        public string Name { get; set; }
        public object DataContext { get; set; }
        public Thickness Margin { get; set; }
        public Style Style { get; set; }
        public FrameworkElement Parent { get; internal set; }

        /// <summary>
        /// True once Loaded was raised
        /// </summary>
        public bool IsLoaded { get; private set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// The element of that x:Name in the nearest name scope: the XAML loaded into this element, or else into its
        /// closest parent that was loaded from XAML; null when there is none
        /// </summary>
        public object FindName(string name)
        {
            for (FrameworkElement element = this; element != null; element = element.Parent)
            {
                if (element.names == null) continue;
                object found;
                return element.names.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }

        /// <summary>
        /// The resource of that x:Key in the XAML loaded into this element (or into one of its parents)
        /// </summary>
        public object FindResource(object resourceKey)
        {
            string key = Convert.ToString(resourceKey);
            for (FrameworkElement element = this; element != null; element = element.Parent)
            {
                object found;
                if (element.resources != null && element.resources.TryGetValue(key, out found)) return found;
            }
            throw new KeyNotFoundException("Resource '" + key + "' not found in " + GetType().Name);
        }

        internal void MakeNameScope()
        {
            if (names == null) names = new Dictionary<string, object>();
        }

        internal void RegisterName(string name, object element)
        {
            if (names == null) names = new Dictionary<string, object>();
            names[name] = element;
        }

        internal void RegisterResource(string key, object resource)
        {
            if (resources == null) resources = new Dictionary<string, object>();
            resources[key] = resource;
        }

        internal void RaiseLoaded()
        {
            IsLoaded = true;
            RoutedEventHandler handler = Loaded;
            if (handler != null) handler(this, new RoutedEventArgs(this));
        }
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                FrameworkElement old = content as FrameworkElement;
                if (old != null && old.Parent == this) old.Parent = null;
                content = value;
                FrameworkElement child = value as FrameworkElement;
                if (child != null) child.Parent = this;
            }
        }
    }

    /// <summary>
    /// Base of the views: GUI.LoadComponent fills it from its XAML
    /// </summary>
    public class UserControl : ContentControl
    {
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public Brush Background { get; set; }
        public UIElementCollection Children { get; private set; }
    }

    public class StackPanel : Panel
    {
    }

    public class Grid : Panel
    {
    }

    /// <summary>
    /// The children of a panel; an added element gets the panel as logical parent
    /// </summary>
    public class UIElementCollection : IEnumerable<UIElement>
    {
        private readonly List<UIElement> items = new List<UIElement>();
        private readonly FrameworkElement owner;

        public UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public UIElement this[int index]
        {
            get { return items[index]; }
        }

        public int Add(UIElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            items.Add(element);
            FrameworkElement child = element as FrameworkElement;
            if (child != null) child.Parent = owner;
            return items.Count - 1;
        }

        public void Insert(int index, UIElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            items.Insert(index, element);
            FrameworkElement child = element as FrameworkElement;
            if (child != null) child.Parent = owner;
        }

        public bool Remove(UIElement element)
        {
            if (!items.Remove(element)) return false;
            FrameworkElement child = element as FrameworkElement;
            if (child != null && child.Parent == owner) child.Parent = null;
            return true;
        }

        public bool Contains(UIElement element)
        {
            return items.Contains(element);
        }

        public int IndexOf(UIElement element)
        {
            return items.IndexOf(element);
        }

        public void Clear()
        {
            foreach (UIElement element in items)
            {
                FrameworkElement child = element as FrameworkElement;
                if (child != null && child.Parent == owner) child.Parent = null;
            }
            items.Clear();
        }

        public IEnumerator<UIElement> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
