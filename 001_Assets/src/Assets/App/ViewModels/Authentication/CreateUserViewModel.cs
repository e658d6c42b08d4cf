/*
 * Drives the account-creation form: bound text fields, a language list copied from the data
 * controller, two password boxes, and commands for submit, cancel, tooltips and opening a
 * terms-of-use PDF. Submit runs local format checks and refuses credentials that already
 * authenticate. It then posts the new user to the web API. When the server answers, its result
 * decides between creating the matching local account and showing a specific error. When the
 * request fails or times out, the account is created locally only, with id_web left unset. A
 * successful local insert records the user as first-opening and as the last user, then hands
 * control back to the login screen.
 */
using System;
using Assets.App.Class;
using Assets.App.Class.MVVM;

using QuickSizeBO;
using QuicksizeDAL;

using UniRx;

using Noesis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuickSizeBO.WebResult;



namespace Assets.App.ViewModels.Authentication
{
    public class CreateUserViewModel : BaseViewModel
    {

        public string FRM_AUTH_CREATE_TITLE                 { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_TITLE"); } }
        public string FRM_AUTH_CREATE_LOGIN                 { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_LOGIN"); } }
        public string FRM_AUTH_CREATE_PASSWORD              { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_PASSWORD"); } }
        public string FRM_AUTH_CREATE_PASSWORD_CONFIRM      { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_PASSWORD_CONFIRM"); } }
        public string FRM_AUTH_CREATE_MAIL                  { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_MAIL"); } }
        public string FRM_AUTH_CREATE_FIRST_NAME            { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_FIRST_NAME"); } }
        public string FRM_AUTH_CREATE_LAST_NAME             { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_LAST_NAME"); } }
        public string FRM_AUTH_CREATE_LANGUAGE              { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_LANGUAGE"); } }
        public string FRM_AUTH_CREATE_SUBMIT                { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_SUBMIT"); } }
        public string FRM_AUTH_CREATE_CANCEL                { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); } }

        public string ACCEPT_TERMS_OF_USE                   { get { return Traductions.GetTraduction("ACCEPT_TERMS_OF_USE"); } }

        /// <summary>
        /// Filled in the constructor with a new list built from dataController.Languages, so adding
        /// or removing items here does not alter the controller's collection.
        /// </summary>
        private List<LanguageModel> languages;
        private string login;
        private string email;
        private string firstName;
        private string lastName;
        private LanguageModel language;


        #region Commands
        public DelegateCommand SubmitCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }
        public DelegateCommand ToolTipCommand { get; protected set; }
        public DelegateCommand TermsOfUseCommand { get; protected set; }
        #endregion Commands


        #region Properties
        public List<LanguageModel> Languages
        {
            get { return languages; }
            set
            {
                if (languages != value)
                {
                    languages = value;
                    OnPropertyChanged("Languages");
                }
            }
        }
        public string Login
        {
            get { return login; }
            set
            {
                if (login != value)
                {
                    login = value;
                    OnPropertyChanged("Login");
                }
            }
        }
        public string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged("Email");
                }
            }
        }
        public string FirstName
        {
            get { return firstName; }
            set
            {
                if (firstName != value)
                {
                    firstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                if (lastName != value)
                {
                    lastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        public LanguageModel Language
        {
            get { return language; }
            set
            {
                if(language != value)
                {
                    language = value;
                    OnPropertyChanged("Language");
                }
            }
        }

        /// <summary>
        /// Plain auto-properties that raise no change notification; their text is read only when
        /// DataIsValid, CanCreateLocalAccount and Submit run.
        /// </summary>
        public PasswordBox Password { get; set; }
        public PasswordBox PasswordConfirm { get; set; }
        #endregion Properties


        /// <summary>
        /// Constructor
        /// </summary>
        public CreateUserViewModel()
        {
            SubmitCommand = new DelegateCommand(Submit);
            CancelCommand = new DelegateCommand(Cancel);
            ToolTipCommand = new DelegateCommand(DisplayToolTip);
            TermsOfUseCommand = new DelegateCommand(TermsOfUse);

            // The first language becomes the default selection; with an empty list FirstOrDefault
            // yields null and Language stays null.
            Languages = new List<LanguageModel>(dataController.Languages);
            Language = Languages.FirstOrDefault();

            Password = new PasswordBox();
            PasswordConfirm = new PasswordBox();
        }

        private void Submit(object parameter)
        {
            // Format checks come first, so CanCreateLocalAccount only runs on input that passed
            // validation.
            if (DataIsValid() == false) return;
            if (CanCreateLocalAccount() == false) return;

            // Create new account
            string encryptedPassowrd = Crypt.Encrypt(Password.Password, true);
            UserModel newUser = new UserModel
            {
                login = Login,
                password = encryptedPassowrd,
                email = Email,
                first_name = FirstName,
                last_name = LastName,
                language = Language
            };

            // Try to send web api
            DisplayLoadingAnimation();
            // The request times out after 45 seconds, and a timeout reaches the error callback
            // just like a network failure, so it also leads to an offline-only account.
            Observable.Timeout(
                ObservableWWW.Post(WebController.WEBAPIURL + "user/CreateUserAccount",
                    Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(newUser)), WwwUtility.GetWwwHeaders()),
                    System.TimeSpan.FromSeconds(45)).Subscribe(
                (onSuccess) =>
                {
                    StopDisplayLoadingAnimation();
                    // The response body is parsed as a SyncUserAccountResult, and IdWeb is copied
                    // onto the user before any branch so a local insert stores it.
                    SyncUserAccountResult userCreationResult = JsonConvert.DeserializeObject<SyncUserAccountResult>(onSuccess);
                    newUser.id_web = userCreationResult.IdWeb;

                    // The local insert is tried only when the server reports the account as
                    // created. If the server created it but the local insert fails, control falls
                    // through to the duplicate checks and may end in the generic error.
                    if (userCreationResult.UserAccountCreated == true
                        && CreateOfflineAccount(newUser) == true)
                    {
                        // Back to Login UI
                        string message = Traductions.GetTraduction("FRM_AUTH_LOGIN_ACCOUNT_CREATED").Replace("{0}", newUser.login);
                        InfoMessage infoMessage = new InfoMessage(InfoMessageType.Success, message);
                        // The message travels with the navigation request so the login screen can
                        // show it, unlike the offline path, which navigates first and displays its
                        // message separately.
                        SendMessageToRendererController("DisplayLoginWMessage", infoMessage);
                    }
                    else if (userCreationResult.LoginPasswordAlreadyExists == true)
                    {
                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error,
                            Traductions.GetTraduction("FRM_AUTH_CREATE_LOGIN_PASSWORD_ALREADY_EXISTS")));
                    }
                    else if (userCreationResult.EmailAlreadyExists == true)
                    {
                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error,
                            Traductions.GetTraduction("FRM_AUTH_CREATE_EMAIL_ALREADY_EXISTS")));
                    }
                    else
                    {
                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error,
                            Traductions.GetTraduction("FRM_AUTH_CREATE_ACCOUNT_CREATE_PROBLEM")));
                        // The server's error text goes only to the log; the user sees the generic
                        // translated message.
                        Log("Erreur création user online : " + userCreationResult.ErrorMessage);
                    }
                },
                (onError) =>
                {
                    StopDisplayLoadingAnimation();

                    DebugLog("error web service" + onError);
                    // If the offline insert also fails, no message is shown and the form stays
                    // open with its data.
                    if (CreateOfflineAccount(newUser))
                    {
                        // Back to Login UI
                        SendMessageToRendererController("DisplayLogin", null);

                        // Shown as a success because the account now exists locally, even though
                        // the server never recorded it.
                        string message = Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET").Replace("{0}", newUser.login);
                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Success, message));
                    }
                }
            );
        }

        private void Cancel(object parameter)
        {
            SendMessageToRendererController("DisplayLogin", null);
        }

        private void DisplayToolTip(object parameter)
        {
            // The command parameter's string form is used as the translation key; a null parameter
            // would throw on ToString.
            DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, Traductions.GetTraduction(parameter.ToString())));
        }

        private void TermsOfUse(object parameter)
        {
            // The PDF is looked up in the streaming-assets folder, and the command does nothing if
            // the file is not there.
            string filePath = System.IO.Path.Combine(dataController.GetStreamingAssetsPath(), "TermsOfUse.pdf");
            if (System.IO.File.Exists(filePath))
            {
                // UseShellExecute lets the operating system open the PDF with whatever viewer is
                // associated with that file type.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
            }
        }

        private bool DataIsValid()
        {
            // Only login, password, email and the two names are checked; the four trailing empty
            // strings fill the remaining parameters.
            var result = Authentification_Validator.DataValidation(Login, Password.Password, Email, FirstName, LastName, "", "", "", "");

            if (result.InvalidLoginFormat == true)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_LOGIN_FORMAT")));
                return false;
            }
            if (result.InvalidPasswordFormat == true)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD_FORMAT")));
                return false;
            }
            if (result.InvalidMailFormat == true)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_MAIL_FORMAT")));
                return false;
            }
            // The confirmation match is checked after the format checks, so a bad format is
            // reported even when the two boxes differ.
            if (Password.Password.Equals(PasswordConfirm.Password) == false)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONFIRM_PASSWORD")));
                return false;
            }
            // Both name errors share one message, so the user is not told which name was rejected.
            if (result.InvalidFirstName == true || result.InvalidLastName == true)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reuses the login check: if the login and encrypted password already authenticate
        /// (InvalidLogin is false), an account with these credentials exists and creation stops
        /// before any web request.
        /// </summary>
        private bool CanCreateLocalAccount()
        {
            // Encrypt password
            string encryptedPassowrd = Crypt.Encrypt(Password.Password, true);

            var loginResult = Authentification_Validator.Authentification(Login, encryptedPassowrd);

            if (loginResult.InvalidLogin == false)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_EXISTING_ACCOUNT")));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inserts the user through UserDAO and stores the returned id on it. A zero id or any
        /// exception counts as failure and yields false, with only the exception message logged.
        /// </summary>
        private bool CreateOfflineAccount(UserModel user)
        {
            try
            {
                user.id = new UserDAO().CreateUserAccount(user);

                if (user.id != 0)
                {
                    // The first-opening flag and the remembered login are recorded only after a
                    // non-zero id confirms the insert.
                    dataController.User.SetUserFirstOpening(user.id);
                    dataController.User.SaveLastUser(user.login);

                    return true;
                }
            }
            catch (System.Exception exception)
            {
                Log(exception.Message);
            }

            return false;
        }
    }
}
