/*
 * Keeps the main window's state: the current page, an optional overlay page, a modal flag, and
 * four message banners (error, warning, success, info), each with a visibility and a text. The
 * constructor subscribes to three rendererController events. A change-view event clears the
 * banners, ends modal mode, takes the controller's page and drops the overlay. A temporary-view
 * event turns modal mode on and takes the controller's overlay. A message event shows at most one
 * banner. The help command only forwards "DisplayUserManual" to the controller.
 */
using Assets.App.Views.Authentication;
using Noesis;
using System;
using Assets.App.Class;
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels
{
    public class MainWindowViewModel : BaseViewModel
    {
        #region Variables
        //=========== PRIVATE ==============
        private UserControl currentView;
        /// <summary>
        /// Overlay page shown in modal mode; every main-view change sets it back to null.
        /// </summary>
        private UserControl tempView;
        /// <summary>
        /// Visible only while CurrentView is one of the five authentication pages listed in
        /// SetToggleMenuVisibility, otherwise Collapsed.
        /// </summary>
        private Visibility toggleMenuVisibility;
        /// <summary>
        /// Banner state. EmptyInfoMessage sets every visibility to Collapsed and every text to "",
        /// and PerformInfoMessage then makes at most one pair visible.
        /// </summary>
        private Visibility displayError;
        private string error;
        private Visibility displayWarning;
        private string warning;
        private Visibility displaySuccess;
        private string success;
        private Visibility displayInfo;
        private string info;
        /// <summary>
        /// True from a temporary-view event until the next main-view event.
        /// </summary>
        private bool modalMode;
        //======= GETTER / SETTER ==========
        /// <summary>
        /// Current View Getter/Setter
        /// </summary>
        public UserControl CurrentView
        {
            get
            {
                return currentView;
            }
            // The equality check skips both the notification and the menu recompute when the same
            // instance is assigned again. SetToggleMenuVisibility runs after the field is stored
            // because it reads CurrentView.
            set
            {
                if (currentView != value)
                {
                    currentView = value;
                    OnPropertyChanged("CurrentView");
                    SetToggleMenuVisibility();
                }
            }
        }

        /// <summary>
        /// Unlike CurrentView, changing this has no side effect beyond the notification.
        /// </summary>
        public UserControl TempView
        {
            get
            {
                return tempView;
            }
            set
            {
                if (tempView != value)
                {
                    tempView = value;
                    OnPropertyChanged("TempView");
                }
            }
        }
        /// <summary>
        /// ToggleMenuVisibility Getter/Setter
        /// </summary>
        public Visibility ToggleMenuVisibility
        {
            get { return toggleMenuVisibility; }
            set
            {
                if (toggleMenuVisibility != value)
                {
                    toggleMenuVisibility = value;
                    OnPropertyChanged("ToggleMenuVisibility");
                }
            }
        }
        /// <summary>
        /// This property and the Error, Warning, Success and Info properties below notify only on a
        /// real change, so clearing already-empty banners raises no events.
        /// </summary>
        public Visibility DisplayError
        {
            get { return displayError; }
            set
            {
                if (displayError != value)
                {
                    displayError = value;
                    OnPropertyChanged("DisplayError");
                }
            }
        }
        public string Error
        {
            get { return error; }
            set
            {
                if (error != value)
                {
                    error = value;
                    OnPropertyChanged("Error");
                }
            }
        }
        public Visibility DisplayWarning
        {
            get { return displayWarning; }
            set
            {
                if (displayWarning != value)
                {
                    displayWarning = value;
                    OnPropertyChanged("DisplayWarning");
                }
            }
        }
        public string Warning
        {
            get { return warning; }
            set
            {
                if (warning != value)
                {
                    warning = value;
                    OnPropertyChanged("Warning");
                }
            }
        }
        public Visibility DisplaySuccess
        {
            get { return displaySuccess; }
            set
            {
                if (displaySuccess != value)
                {
                    displaySuccess = value;
                    OnPropertyChanged("DisplaySuccess");
                }
            }
        }
        public string Success
        {
            get { return success; }
            set
            {
                if (success != value)
                {
                    success = value;
                    OnPropertyChanged("Success");
                }
            }
        }
        public Visibility DisplayInfo
        {
            get { return displayInfo; }
            set
            {
                if (displayInfo != value)
                {
                    displayInfo = value;
                    OnPropertyChanged("DisplayInfo");
                }
            }
        }
        public string Info
        {
            get { return info; }
            set
            {
                if (info != value)
                {
                    info = value;
                    OnPropertyChanged("Info");
                }
            }
        }
        /// <summary>
        /// Set by the two view handlers: true for an overlay, false for a main page.
        /// </summary>
        public bool ModalMode
        {
            get { return modalMode; }
            set
            {
                if (modalMode != value)
                {
                    modalMode = value;
                    OnPropertyChanged("ModalMode");
                }
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Bound to the help button and assigned once in the constructor.
        /// </summary>
        public DelegateCommand HelpCommand { get; protected set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Events raised before this constructor has run do not reach this instance.
        /// </summary>
        public MainWindowViewModel()
        {
            //surcribe to RendererController message
            rendererController.ChangeViewEvent += rendererController_ChangeView;
            rendererController.ChangeTemporaryViewEvent += rendererController_ChangeTemporaryViewEvent;
            rendererController.DisplayInfoMessageEvent += rendererController_DisplayInfoMessageEvent;

            //set command
            HelpCommand = new DelegateCommand(Help);
        }
        #endregion

        #region Message methods
        /// <summary>
        /// Respond to RendererController event: Change View
        /// </summary>
        private void rendererController_ChangeView(object sender, EventArgs e)
        {
            // Clears banners first so a message from the previous page does not stay on screen
            // over the new one.
            EmptyInfoMessage();
            // Deactivate Modal
            ModalMode = false;
            // if a new view is set
            if (rendererController.CurrentView != null)
            {
                // A null page from the controller keeps the current page, but modal mode still
                // ends and the overlay is still dropped.
                CurrentView = rendererController.CurrentView;
            }
            // Remove last temporary view
            TempView = null;
        }
        /// <summary>
        /// Respond to RendererController event: Change Temporary View
        /// </summary>
        private void rendererController_ChangeTemporaryViewEvent(object sender, EventArgs e)
        {
            // Modal mode turns on even when the controller's TempView is null; in that case the
            // previous overlay, if any, stays.
            ModalMode = true;
            EmptyInfoMessage();
            if (rendererController.TempView != null)
            {
                TempView = rendererController.TempView;
            }
        }
        private void rendererController_DisplayInfoMessageEvent(object sender, EventArgs e)
        {
            // A null message leaves the banners exactly as they were, because PerformInfoMessage
            // is never called.
            if (rendererController.InfoMessage != null)
            {
                PerformInfoMessage(rendererController.InfoMessage);
            }
        }
        #endregion

        #region Command methods
        private void Help(object parameter)
        {
            // The command parameter is ignored.
            SendMessageToRendererController("DisplayUserManual", null);
        }
        #endregion

        #region Others Methods
        private void PerformInfoMessage(InfoMessage infoMsg)
        {
            // Clears first, so only one banner is ever visible. A null or empty message therefore
            // only hides everything. For example, a Warning "x" gives DisplayWarning Visible and
            // Warning "x", with the other three pairs Collapsed and "".
            EmptyInfoMessage();
            if (infoMsg == null || String.IsNullOrEmpty(infoMsg.Message))
                return;
            switch (infoMsg.Type)
            {
                case InfoMessageType.Error:
                    this.DisplayError = Visibility.Visible;
                    this.Error = infoMsg.Message;
                    break;
                case InfoMessageType.Warning:
                    this.DisplayWarning = Visibility.Visible;
                    this.Warning = infoMsg.Message;
                    break;
                case InfoMessageType.Success:
                    this.DisplaySuccess = Visibility.Visible;
                    this.Success = infoMsg.Message;
                    break;
                case InfoMessageType.Info:
                    this.DisplayInfo = Visibility.Visible;
                    this.Info = infoMsg.Message;
                    break;
                // An unlisted type leaves all banners hidden after the clear above.
                default:
                    break;
            }
        }
        private void EmptyInfoMessage()
        {
            this.DisplayError = Visibility.Collapsed;
            this.DisplayWarning = Visibility.Collapsed;
            this.DisplaySuccess = Visibility.Collapsed;
            this.DisplayInfo = Visibility.Collapsed;
            this.Error = "";
            this.Warning = "";
            this.Success = "";
            this.Info = "";
        }
        private void SetToggleMenuVisibility()
        {
            // `is` also matches subclasses of these pages. A null CurrentView matches none of
            // them, so the menu is Collapsed.
            bool isAuthenticationView =
                CurrentView is ChangePassword ||
                CurrentView is CreateUser ||
                CurrentView is ForgetPassword ||
                CurrentView is Login ||
                CurrentView is TermsOfUse;
            ToggleMenuVisibility = isAuthenticationView ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
