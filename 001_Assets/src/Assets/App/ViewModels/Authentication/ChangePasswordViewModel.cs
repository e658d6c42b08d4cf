/*
 * Backs the password-change form for a user object passed in by the caller. Two password boxes are
 * bound to the view. Submit validates them, stores the encrypted new password on the user and
 * writes it to the local store. It then pushes the user to the web API, but only if that local
 * write succeeds. The local account is found by the user's web id and created if absent, and the
 * user's id field is overwritten with that local id before the update and the online sync. The web
 * call is fire-and-forget: the login screen and the success message appear right away, without
 * waiting for the sync. Cancel asks for confirmation before going back to the login screen.
 */
using System.Text;

using Assets.App.Class;
using Assets.App.Class.MVVM;

using QuickSizeBO;

using UniRx;

using Noesis;
using Newtonsoft.Json;


namespace Assets.App.ViewModels.Authentication
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        private PasswordBox password;
        private PasswordBox passwordConfirm;
        /// <summary>
        /// Mutated by Submit: its password and id are overwritten before the object is saved
        /// locally and serialized for the web request.
        /// </summary>
        UserModel user;

        public string FRM_AUTH_LOGIN_FORGOTTEN_PASSWORD     { get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_FORGOTTEN_PASSWORD"); } }
        public string PASSWORD_NEW                          { get { return Traductions.GetTraduction("PASSWORD_NEW"); } }
        public string PASSWORD_CONFIRM                      { get { return Traductions.GetTraduction("PASSWORD_CONFIRM"); } }
        public string FRM_AUTH_CREATE_SUBMIT                { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_SUBMIT"); } }
        public string FRM_AUTH_CREATE_CANCEL                { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); } }
        public string UPLOAD_ERROR                          { get { return Traductions.GetTraduction("UPLOAD_ERROR"); } }
        public string CONFIRMATION                          { get { return Traductions.GetTraduction("CONFIRMATION"); } }

        public string CANCEL_CONFIRM_PASSWORD_CHANGE        { get { return Traductions.GetTraduction("CANCEL_CONFIRM_PASSWORD_CHANGE"); } }


        #region Properties
        public DelegateCommand SubmitCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }

        /// <summary>
        /// Holds the PasswordBox control itself rather than a string; its text is read from the
        /// Password member only when DataIsValid and Submit run.
        /// </summary>
        public PasswordBox Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public PasswordBox PasswordConfirm
        {
            get { return passwordConfirm; }
            set
            {
                if(passwordConfirm != value)
                {
                    passwordConfirm = value;
                    OnPropertyChanged("PasswordConfirm");
                }
            }
        }
        #endregion Properties


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="user"></param>
        public ChangePasswordViewModel(UserModel user)
        {
            this.user = user;

            SubmitCommand = new DelegateCommand(Submit);
            CancelCommand = new DelegateCommand(Cancel);

            // Creating the boxes here gives DataIsValid non-null controls to read even if the view
            // never assigns its own.
            Password = new PasswordBox();
            PasswordConfirm = new PasswordBox();
        }


        private void Submit(object parameter)
        {
            // Each failed check except an empty password shows its own message; an empty password
            // just returns with no feedback.
            if (DataIsValid() == false) return;
            // The user object carries the encrypted form from here on, so both the local store and
            // the web request receive it, never the typed text.
            user.password = Crypt.Encrypt(Password.Password, true); // Encrypt password

            // A result of 0 means no local account matches the web id; id_web is read through
            // .Value, so it must be set on the incoming user.
            int userLocalId = new QuicksizeDAL.UserDAO().GetLocalIDFromWebID(user.id_web.Value);
            if (userLocalId == 0)
            {
                // The id returned by the insert replaces the 0, so the update below targets the
                // newly created row.
                userLocalId = new QuicksizeDAL.UserDAO().CreateUserAccount(user); // Create local account
            }

            // Setting id before the update ties both the local write and the JSON sent online to
            // the local row.
            user.id = userLocalId;
            if (new QuicksizeDAL.UserDAO().UpdateUserAccount(user) == true)
            {
                // Update password online (and save local id)
                DisplayLoadingAnimation();
                // The request is cut off after 45 seconds, and both callbacks only stop the
                // loading animation, so a failed sync is never reported to the user.
                Observable.Timeout(
                    ObservableWWW.Post(WebController.WEBAPIURL + "user/SynchronizeUserAccount",
                        Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(user)), WwwUtility.GetWwwHeaders()),
                    System.TimeSpan.FromSeconds(45)).Subscribe(
                    (onSuccess) =>
                    {
                        StopDisplayLoadingAnimation();
                    },
                    (onError) => { StopDisplayLoadingAnimation(); }
                );
            
                // Display login UI
                SendMessageToRendererController("DisplayLogin", null);

                // Runs as soon as the request is started, not when it completes, so success here
                // reflects only the local update.
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Success, Traductions.GetTraduction("FRM_USER_PASSWORD_CHANGED")));
            }
            else
            {
                // Reached when the local update returns false; nothing is sent online in that
                // case.
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, UPLOAD_ERROR));
            }
        }
        private void Cancel(object parameter)
        {
            // Only a Confirmed result navigates away; any other result leaves the form open with
            // its contents.
            DisplayConfirmDialog(CONFIRMATION, CANCEL_CONFIRM_PASSWORD_CHANGE, false, (result) =>
            {
                if (result == DialogResult.Confirmed)
                {
                    SendMessageToRendererController("DisplayLogin", null);
                }
            });
        }
        /// <summary>
        /// Checks run in a fixed order: empty password, mismatch with the confirmation, then the
        /// password format rule. The first failure stops the chain.
        /// </summary>
        private bool DataIsValid()
        {
            // Ckech empty
            if (string.IsNullOrEmpty(Password.Password)) return false;

            // Check if both passwords are the same
            if (Password.Password.Equals(PasswordConfirm.Password) == false)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONFIRM_PASSWORD")));
                return false;
            }

            if (Authentification_Validator.PasswordFormatIsValid(Password.Password) == false)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD")));
                return false;
            }


            return true;
        }
    }
}
