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
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// A style of the view's resources; it is known by its x:Key only
    /// </summary>
    public class Style
    {
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }

        public bool Focus()
        {
            return true;
        }
    }

    /// <summary>
    /// An element with a data context, the names and resources of the XAML that was loaded into it, and the Loaded
    /// event
    /// </summary>
    public class FrameworkElement : UIElement
    {
        // Filled by GUI.LoadComponent: the x:Name elements and the x:Key resources
        private Dictionary<string, object> names;
        private Dictionary<string, object> resources;

        public object DataContext { get; set; }
        public Thickness Margin { get; set; }
        public Style Style { get; set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// The element of that x:Name in the XAML loaded into this element; null when there is none
        /// </summary>
        public object FindName(string name)
        {
            object found;
            return names != null && names.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>
        /// The resource of that x:Key in the XAML loaded into this element
        /// </summary>
        public object FindResource(object resourceKey)
        {
            string key = Convert.ToString(resourceKey);
            object found;
            if (resources != null && resources.TryGetValue(key, out found)) return found;
            throw new KeyNotFoundException("Resource '" + key + "' not found in " + GetType().Name);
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
            RoutedEventHandler handler = Loaded;
            if (handler != null) handler(this, new RoutedEventArgs());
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
        public object Content { get; set; }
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
            Children = new UIElementCollection();
        }

        public UIElementCollection Children { get; private set; }
    }

    public class StackPanel : Panel
    {
    }

    public class Grid : Panel
    {
    }

    /// <summary>
    /// The children of a panel
    /// </summary>
    public class UIElementCollection : IEnumerable<UIElement>
    {
        private readonly List<UIElement> items = new List<UIElement>();

        public UIElement this[int index]
        {
            get { return items[index]; }
        }

        public int Add(UIElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            items.Add(element);
            return items.Count - 1;
        }

        public void Clear()
        {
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
