/*
 * Backs a yes/no/cancel confirmation prompt. The constructor fills the bound title, message and
 * cancel-button visibility, and stores the caller's callback. Each of the three commands first
 * sends "GetCurrentViewBack" to the renderer controller and then passes the matching DialogResult
 * to that callback, so the caller learns the choice only after the prompt has asked to go back.
 * Button captions are looked up through Traductions on every read.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;

using Noesis;
using System;

namespace Assets.App.ViewModels.Shared
{
    public class ConfirmBoxViewModel : BaseViewModel
    {
        public string YES
        {
            get { return Traductions.GetTraduction("GENERAL_YES"); }
        }

        public string NO
        {
            get { return Traductions.GetTraduction("GENERAL_NO"); }
        }

        public string CANCEL
        {
            get { return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); }
        }

        private string title;
        public string Title
        {
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
            get { return this.title; }
        }

        private string message;
        public string Message
        {
            set
            {
                if (this.message != value)
                {
                    this.message = value;
                    this.OnPropertyChanged("Message");
                }
            }
            get { return this.message; }
        }

        /// <summary>
        /// Collapsed when the constructor gets canCancel false, so only yes and no are shown;
        /// Visible otherwise.
        /// </summary>
        private Visibility cancelVisibility;
        public Visibility CancelVisibility
        {
            set
            {
                if (this.cancelVisibility != value)
                {
                    this.cancelVisibility = value;
                    this.OnPropertyChanged("CancelVisibility");
                }
            }
            get { return this.cancelVisibility; }
        }

        /// <summary>
        /// Each command invokes this with no null check, so the constructor must be given a
        /// callback.
        /// </summary>
        Action<DialogResult> CallBack;

        public DelegateCommand YesCommand { get; protected set; }
        public DelegateCommand NoCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }

        /// <summary>
        /// The commands are created before the properties are set. Setting Title, Message and
        /// CancelVisibility here raises their change notifications through the setters.
        /// </summary>
        public ConfirmBoxViewModel(string title, string message, bool canCancel, Action<DialogResult> callback) : base()
        {
            this.YesCommand = new DelegateCommand(this.Yes);
            this.NoCommand = new DelegateCommand(this.No);
            this.CancelCommand = new DelegateCommand(this.Cancel);

            this.Title = title;
            this.Message = message;
            this.CallBack = callback;
            this.CancelVisibility = canCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Yes maps to DialogResult.ok. No and Cancel below take the same two steps, with no and
        /// cancel.
        /// </summary>
        public void Yes(object param)
        {
            this.SendMessageToRendererController("GetCurrentViewBack", null);
            this.CallBack(DialogResult.ok);
        }

        public void No(object param)
        {
            this.SendMessageToRendererController("GetCurrentViewBack", null);
            this.CallBack(DialogResult.no);
        }

        public void Cancel(object param)
        {
            this.SendMessageToRendererController("GetCurrentViewBack", null);
            this.CallBack(DialogResult.cancel);
        }
    }
}
