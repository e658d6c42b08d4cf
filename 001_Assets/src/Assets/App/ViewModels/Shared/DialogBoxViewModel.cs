/*
 * Backs a one-field text prompt. When OK is pressed, the renderer controller is asked to go back
 * with "GetCurrentViewBack" and the bound Input string is then handed to the stored callback.
 * Cancel only sends that message and never calls the callback, so the caller receives nothing when
 * the prompt is dismissed.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using System;

namespace Assets.App.ViewModels.Shared
{
    public class DialogBoxViewModel : BaseViewModel
    {
        /// <summary>
        /// A fixed caption, not looked up through Traductions like CANCEL.
        /// </summary>
        public string OK
        {
            get { return "OK"; }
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

        private string input;
        public string Input
        {
            set
            {
                if (this.input != value)
                {
                    this.input = value;
                    this.OnPropertyChanged("Input");
                }
            }
            get { return this.input; }
        }

        /// <summary>
        /// Receives the entered text. Only Ok calls it, and only with non-empty text.
        /// </summary>
        Action<string> CallBack;

        public DelegateCommand OKCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }

        public DialogBoxViewModel(string title, string message, Action<string> callback) : base()
        {
            this.OKCommand = new DelegateCommand(this.Ok);
            this.CancelCommand = new DelegateCommand(this.Cancel);

            this.Title = title;
            this.Message = message;
            this.CallBack = callback;
        }

        /// <summary>
        /// A null or empty Input makes OK do nothing, so the prompt stays open until text is typed;
        /// whitespace-only text still passes.
        /// </summary>
        public void Ok(object param)
        {
            if (string.IsNullOrEmpty(this.Input))
            {
                return;
            }
            this.SendMessageToRendererController("GetCurrentViewBack", null);
            this.CallBack(this.Input);
        }

        public void Cancel(object param)
        {
            this.SendMessageToRendererController("GetCurrentViewBack", null);
        }
    }
}
