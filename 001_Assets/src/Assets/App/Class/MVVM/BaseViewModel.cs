/*
 * Gives view models a shared base. The constructor fetches the data, renderer and app-event
 * controllers from MainController by name, once per instance, and the message, dialog, loading and
 * log methods forward to them. Property setters go through SetValue, which writes the backing
 * field and raises PropertyChanged only when the value really changes, then runs an optional
 * follow-up action. SetRange clamps a value in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Assets.App.Class.MVVM
{
    /// <summary>
    /// Base des vues modèles : accès aux contrôleurs, notifications, messages, boîtes de dialogue
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        protected DataController dataController;
        protected RendererController rendererController;
        protected AppEventController appEventController;

        /// <summary>
        /// Each lookup uses `as`, so a registered object of another type leaves the matching field
        /// null.
        /// </summary>
        protected BaseViewModel()
        {
            dataController = MainController.Instance.GetController("DataController") as DataController;
            rendererController = MainController.Instance.GetController("RendererController") as RendererController;
            appEventController = MainController.Instance.GetController("AppEventController") as AppEventController;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills name with the caller's member name when the argument is omitted.
        /// For example, OnPropertyChanged() inside the setter of Title raises the event for
        /// "Title".
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            // Copying the event to a local before the null test stops a handler removed between
            // the test and the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Here name is not filled by CallerMemberName, so callers pass it explicitly.
        /// EqualityComparer&lt;T&gt;.Default decides equality, so setting the same value, or null
        /// over null, raises nothing and skips changed. Otherwise changed runs after listeners are
        /// notified.
        /// </summary>
        protected void SetValue<T>(ref T field, T value, string name, Action changed = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(name);
                if (changed != null)
                    changed();
            }
        }
        #endregion

        #region Messages
        public void DisplayInfoMessage(InfoMessage message)
        {
            rendererController.DisplayInfoMessage(message);
        }

        public void SendMessageToRendererController(string message, object parameter = null)
        {
            rendererController.ReceiveMessage(message, parameter);
        }

        public void SendMessageToAppEventController(string message, object parameter = null)
        {
            appEventController.ReceiveMessage(message, parameter);
        }

        public void DisplayLoadingAnimation()
        {
            rendererController.DisplayLoadingAnimation();
        }

        public void StopDisplayLoadingAnimation()
        {
            rendererController.StopDisplayLoadingAnimation();
        }

        public void DisplayDialogBox(string title, string message, Action<string> callback)
        {
            rendererController.DisplayDialogBox(title, message, callback);
        }

        public void DisplayConfirmDialog(string title, string message, bool canCancel, Action<DialogResult> callback)
        {
            rendererController.DisplayConfirmDialog(title, message, canCancel, callback);
        }

        public void Log(string message)
        {
            dataController.Log(message);
        }

        /// <summary>
        /// Writes straight to the Unity console, while Log goes through DataController.
        /// </summary>
        public void DebugLog(string message)
        {
            UnityEngine.Debug.Log(message);
        }
        #endregion

        #region Ranges
        /// <summary>
        /// Ramène la valeur entre min et max
        /// </summary>
        protected void SetRange<T>(ref T value, T min, T max) where T : IComparable<T>
        {
            // Min is tested before max, so with min 0 and max 10, -3 becomes 0, 12 becomes 10 and
            // 5 is kept. If min is greater than max, the result always ends at max.
            if (value.CompareTo(min) < 0) value = min;
            if (value.CompareTo(max) > 0) value = max;
        }

        protected void SetRange(ref double? value, double min, double max)
        {
            // A null value stays null. Otherwise it gets the same clamp: 12.5 with range 0..10
            // gives 10.
            if (value.HasValue)
                value = Math.Min(Math.Max(value.Value, min), max);
        }
        #endregion
    }
}
