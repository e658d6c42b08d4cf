/*
 * Handles the login screen: it checks the typed credentials, authenticates them against the local
 * store first and falls back to the web API when no local account matches. Connection drives
 * everything through nested asynchronous UniRx ObservableWWW posts, each with a 45-second timeout,
 * and shows a loading animation around them. A successful path always ends in
 * dataController.User.LogIn with a local or web-derived UserModel. Failed paths end in a
 * translated info message. LogLastConnection and PutIsNotActiveFlag run as fire-and-forget
 * requests after a web-linked login, and their failures are only written to the debug log.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using JSONManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickSizeBO;
using QuickSizeBO.WebResult;
using QuicksizeDAL;
using System;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Assets.App.ViewModels.Authentication
{
    /// <summary>
    /// The class is not partial, so dataController and the Display, Log and Send helpers it calls
    /// come from the BaseViewModel chain.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        #region Traductions
        /// <summary>
        /// Each translation property looks its key up again on every read, so this class caches no
        /// text.
        /// </summary>
        public string FRM_AUTH_LOGIN_TITLE
        {
            get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_TITLE"); }
        }
        public string FRM_AUTH_LOGIN_LOGIN
        {
            get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_LOGIN"); }
        }
        public string FRM_AUTH_LOGIN_PASSWORD
        {
            get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_PASSWORD"); }
        }
        public string FRM_AUTH_LOGIN_CREATE_ONLINE_ACCOUNT
        {
            get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_CREATE_ONLINE_ACCOUNT"); }
        }
        public string FRM_AUTH_LOGIN_FORGOTTEN_PASSWORD
        {
            get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_FORGOTTEN_PASSWORD"); }
        }
        public string FRM_AUTH_LOGIN_ONLINE_CONNECTION
        {
            get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_ONLINE_CONNECTION"); }
        }
        public string UPLOAD_ERROR
        {
            get { return Traductions.GetTraduction("UPLOAD_ERROR"); }
        }
        public string ACCOUNT_CREATED
        {
            get { return Traductions.GetTraduction("ACCOUNT_CREATED"); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// The constructor sets all four commands; the protected setters let a derived view model
        /// replace them.
        /// </summary>
        public DelegateCommand ConnectionCommand { get; protected set; }
        public DelegateCommand CreateUserCommand { get; protected set; }
        public DelegateCommand ForgetPasswordCommand { get; protected set; }
        public DelegateCommand ToolTipCommand { get; protected set; }
        #endregion

        #region Properties
        /// <summary>
        /// The setter compares first, so OnPropertyChanged fires only when the value really changes
        /// and the view is not refreshed for nothing.
        /// </summary>
        private string userName;
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        #endregion

        #region Constructors

        public LoginViewModel() : base()
        {
            ConnectionCommand = new DelegateCommand(Connection);
            CreateUserCommand = new DelegateCommand(CreateUser);
            ForgetPasswordCommand = new DelegateCommand(ForgetPassword);
            ToolTipCommand = new DelegateCommand(DisplayToolTip);
            // Prefills the field with the last user recorded by dataController.User; going through
            // the property raises the change notification so the view shows it at once.
            UserName = dataController.User.GetLastUser();
        }

        #endregion

        #region Command methods

        /// <summary>
        /// Méthode de la commande de connection
        /// </summary>
        /// <param name="parameter"></param>
        private void Connection(object parameter)
        {
            // The password comes straight from the Noesis PasswordBox passed as the command
            // parameter, not from a bound property. If another object type or null is passed, the
            // as cast gives null and reading Password throws a NullReferenceException.
            string password = (parameter as Noesis.PasswordBox).Password;
            // The controller is fetched by name from MainController; its canPingWebAPI value picks
            // between the online and offline branches below.
            WebController webController = MainController.Instance.GetController("WebController") as WebController;
            // DataIsValid shows its own error message and returns false, so an invalid entry ends
            // the command here with no request sent.
            if (DataIsValid(UserName, password))
            {
                UserModel user = new UserModel();
                user.login = UserName;
                // From here on only the encrypted form of the password is used, both by the local
                // validator and in every web request body.
                user.password = Crypt.Encrypt(password, true);
                //Authentification locale hors ligne
                UserModel localUser = LocalAuthenticateProcess(user);
                // A non-null result means the local validator accepted the login and password and
                // the full local record was loaded.
                if (localUser != null)
                {
                    // canPingWebAPI is nullable; null (not yet known) is handled the same as
                    // false, so the user is logged in locally without any web call.
                    if (webController.canPingWebAPI.HasValue && webController.canPingWebAPI.Value)
                    {
                        DisplayLoadingAnimation();
                        // The local user is serialized once and the same bytes are reused for the
                        // synchronize call and the create call.
                        byte[] requestBodyLocalUser = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(localUser));
                        // The body of the synchronize response is never read; only success versus
                        // error or timeout decides the path. After 45 seconds without an answer,
                        // the onError branch logs the user in locally.
                        ObservableWWW.Post(WebController.WEBAPIURL + "user/SynchronizeUserAccount", requestBodyLocalUser, WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                        onSuccess =>
                        {
                            // A null or zero id_web means the local account is not yet linked to a
                            // web user. For example, null becomes 0 through ?? and triggers the
                            // create call.
                            if ((localUser.id_web ?? 0) == 0)
                            {
                                // This request runs asynchronously; the three calls after this if
                                // block run at once, without waiting for its response.
                                ObservableWWW.Post(WebController.WEBAPIURL + "user/CreateUserAccount", requestBodyLocalUser, WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                                createResult =>
                                {
                                    StopDisplayLoadingAnimation();
                                    SyncUserAccountResult syncUserAccountResult = JsonConvert.DeserializeObject<SyncUserAccountResult>(createResult);
                                    //If local user not exists in web base then create web user
                                    if (syncUserAccountResult.UserAccountCreated && syncUserAccountResult.IdWeb > 0)
                                    {
                                        localUser.id_web = syncUserAccountResult.IdWeb;
                                        UserDAO userDAO = new UserDAO();
                                        userDAO.SetIDWEB(localUser);
                                    }
                                    else
                                    {

                                        Log("Tentative de synchro compte local vers web =>  user existe déjà en web");
                                    }
                                }
                                , onError =>
                                {
                                    StopDisplayLoadingAnimation();
                                    //Erreur d'appel d'api
                                });
                            }
                            // Both calls send their own requests and do not block the login on the
                            // next line.
                            PutIsNotActiveFlag(localUser.id_web.ToString());
                            LogLastConnection(localUser.id_web.ToString());
                            // On a successful synchronize the user is logged in whatever the
                            // create request later returns.
                            dataController.User.LogIn(localUser);
                        },
                        onError =>
                        {
                            //No internet connection
                            DebugLog("Echec requete web:" + onError);
                            // A network failure still opens the session, because the credentials
                            // were already verified locally.
                            dataController.User.LogIn(localUser);
                        });
                    }
                    else
                    {
                        dataController.User.LogIn(localUser);
                    }
                }
                else
                {
                    //Tentative de connection sur master web
                    if (webController.canPingWebAPI.HasValue && webController.canPingWebAPI.Value)
                    {
                        // Only the login and the encrypted password are sent; a JObject keeps the
                        // other UserModel fields out of the body.
                        JObject jUser = new JObject();
                        jUser["login"] = user.login;
                        jUser["password"] = user.password;
                        DisplayLoadingAnimation();
                        byte[] requestBodyUser = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jUser));
                        ObservableWWW.Post(WebController.WEBAPIURL + "user/LoginPasswordAlreadyExist", requestBodyUser, WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                        loginPasswordExistResult =>
                        {
                            // The raw response text is compared with "true". Any other body, such
                            // as "false" or an empty string, ends in the unknown-login message.
                            if (loginPasswordExistResult == "true")
                            {
                                StopDisplayLoadingAnimation();
                                DisplayDialogBox("Confirmation", Traductions.GetTraduction("FRM_AUTH_EMAIL_CONFIRM"), mail =>
                                    {
                                        user.email = mail.Replace(" ", "");
                                        JObject jObjectUser = new JObject();
                                        jObjectUser["login"] = user.login;
                                        jObjectUser["password"] = user.password;
                                        jObjectUser["email"] = user.email;
                                        DisplayLoadingAnimation();
                                        byte[] requestBody = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jObjectUser));
                                        // WebAuthentication answers with the web user ID as text;
                                        // "0" means the login, password and email did not match.
                                        ObservableWWW.Post(WebController.WEBAPIURL + "user/WebAuthentication", requestBody, WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                                            idWebUser =>
                                            {
                                                if (idWebUser != "0")
                                                {
                                                    JObject jObjectWebUser = new JObject();
                                                    jObjectWebUser["webUserID"] = idWebUser;

                                                    // The profile request is nested inside the
                                                    // authentication success path. The animation started
                                                    // before the authentication call stays visible until
                                                    // this one answers.
                                                    ObservableWWW.Post(WebController.WEBAPIURL + "user/GetWebUserInfo", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jObjectWebUser)), WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                                                    webUserString =>
                                                    {
                                                        StopDisplayLoadingAnimation();
                                                        // A body of "null" deserializes to null, which leads
                                                        // to the login error message below.
                                                        UserModel webUser = JsonConvert.DeserializeObject<UserModel>(webUserString);
                                                        if (webUser != null)
                                                        {
                                                            if (webUser.id_web.HasValue)
                                                            {
                                                                //On cherche l'id_local_user par le id_web_user
                                                                UserDAO userDAO = new UserDAO();
                                                                // Maps the web ID to a local user ID; 0 means the
                                                                // web user has no local copy yet.
                                                                int localID = userDAO.GetLocalIDFromWebID((int)webUser.id_web);
                                                                if (localID == 0)
                                                                {
                                                                    //Si le user n'existe pas dans la base locale, on l'ajoute dans la base locale
                                                                    localID = userDAO.CreateUserAccount(webUser);
                                                                    userDAO.SetIDWEB(user);
                                                                }
                                                                // Both calls use the ID string exactly as the server
                                                                // returned it, and neither blocks the login.
                                                                LogLastConnection(idWebUser);
                                                                PutIsNotActiveFlag(idWebUser);
                                                                // Setting the local ID makes UpdateUserAccount
                                                                // target the matching local row with the web values.
                                                                webUser.id = localID;
                                                                // The login goes ahead whether or not the local
                                                                // update succeeds; a failed update is only logged.
                                                                if (userDAO.UpdateUserAccount(webUser))
                                                                {
                                                                    //On met a jour le user local avec les valeur de l'utilisateur web
                                                                    user = webUser;
                                                                    dataController.User.LogIn(user);
                                                                }
                                                                else
                                                                {
                                                                    Log("Problème de maj du compte web mais ouverture quand même");
                                                                    user = webUser;
                                                                    dataController.User.LogIn(user);
                                                                }

                                                            }
                                                            else
                                                            {
                                                                // A profile without id_web cannot be mapped to a
                                                                // local account, so it is reported as a login error.
                                                                StopDisplayLoadingAnimation();
                                                                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_LOGIN_ERROR")));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            StopDisplayLoadingAnimation();
                                                            DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_LOGIN_ERROR")));
                                                        }
                                                    },
                                                    onError =>
                                                    {
                                                        StopDisplayLoadingAnimation();
                                                        // Any failure or timeout while fetching the profile
                                                        // is reported with the no-internet message.
                                                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                                                    });
                                                }
                                                else
                                                {
                                                    //Si l'utilisateur n'existe pas, on lui affiche un message d'information
                                                    StopDisplayLoadingAnimation();
                                                    // The server answered "0", so the entered email did
                                                    // not match the web account.
                                                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_PROJECTS_EMAIL_NOT_EXISTS")));

                                                }
                                            }, onError =>
                                            {
                                                StopDisplayLoadingAnimation();
                                                DebugLog("Echec requete web:" + onError);
                                                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                                            });
                                    }
                                )
                                ;
                            }
                            else
                            {
                                StopDisplayLoadingAnimation();
                                // The web API does not know this login and password pair.
                                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_UNKNOWN_LOGIN")));
                            }
                        },
                        onError =>
                        {
                            // If the web check fails or times out, the local validator is asked
                            // again only to choose the message. Login errors take priority over
                            // password errors, and if neither flag is set no message is shown.
                            DebugLog("Echec requete web:" + onError);
                            StopDisplayLoadingAnimation();
                            UserAuthentificationResult uar = Authentification_Validator.Authentification(user.login, user.password);
                            if (uar.InvalidLogin)
                            {
                                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_UNKNOWN_LOGIN")));
                            }
                            else
                            {
                                if (uar.InvalidPassword)
                                {
                                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD")));
                                }
                            }
                        });
                    }
                    else
                    {
                        // Offline, the same local check picks the message, because local
                        // authentication already failed on this path.
                        UserAuthentificationResult uar = Authentification_Validator.Authentification(user.login, user.password);
                        if (uar.InvalidLogin)
                        {
                            DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_UNKNOWN_LOGIN")));
                        }
                        else
                        {
                            if (uar.InvalidPassword)
                            {
                                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD")));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Méthode de la commande d'affichage des coditions d'utilisation
        /// </summary>
        /// <param name="parameter"></param>
        private void CreateUser(object parameter)
        {
            // Account creation starts with the terms of use; accepting them there sends
            // DisplayCreateUser, and declining sends DisplayLogin.
            SendMessageToRendererController("DisplayTermsOfUse");
        }
        /// <summary>
        /// Méthode de la commande d'affichage de la mise a jour des mots de passe oublié
        /// </summary>
        /// <param name="parameter"></param>
        private void ForgetPassword(object parameter)
        {
            // The renderer controller opens the forgotten-password screen; this view model does no
            // other work.
            SendMessageToRendererController("DisplayForgetPassword");
        }
        /// <summary>
        /// Méthode de la commande pour afficher les toolTip
        /// </summary>
        /// <param name="parameter"></param>
        private void DisplayToolTip(object parameter)
        {
            // The command parameter is used as a translation key. A null parameter makes ToString
            // throw a NullReferenceException.
            DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, Traductions.GetTraduction(parameter.ToString())));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Méthode qui effectue l'authentification hors ligne
        /// </summary>
        /// <returns></returns>
        private QuickSizeBO.UserModel LocalAuthenticateProcess(QuickSizeBO.UserModel user)
        {
            // Both flags must be false; a wrong login or a wrong password alone makes the method
            // return null.
            UserAuthentificationResult uar = Authentification_Validator.Authentification(user.login, user.password);
            if (!uar.InvalidLogin && !uar.InvalidPassword)
            {
                try
                {

                    UserDAO userDAO = new UserDAO();
                    // The full record is loaded by the UserID the validator found. A DAO exception
                    // is logged and turned into null, so Connection treats it like a failed local
                    // login and tries the web.
                    QuickSizeBO.UserModel localUser = userDAO.GetUserInfo(uar.UserID);
                    return localUser;
                }
                catch (Exception e)
                {
                    Log(e.Message);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Méthode pour vérifier la validité du login/password
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool DataIsValid(string userName, string password)
        {
            //vérification si loginformat du nom d'utilisateur est correct
            UserDataValidationResult udvrlog = Authentification_Validator.DataValidation(userName, password);
            // The login format is checked before the password format and only one message is
            // shown. If both are invalid, only the login-format error appears.
            if (udvrlog.InvalidLoginFormat)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_LOGIN_FORMAT")));
                return false;
            }
            //vérification si passwordFormat du mot de passe est correct
            if (udvrlog.InvalidPasswordFormat)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD_FORMAT")));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Posts the web user ID and the application version. The response is ignored, and a
        /// failure or timeout is only written to the debug log.
        /// </summary>
        private void LogLastConnection(string idWebUser)
        {
            JObject jObject = new JObject();
            jObject["idWebUser"] = idWebUser;
            jObject["version"] = dataController.GetApplicationVersion();
            byte[] requestBodyUser = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jObject));
            ObservableWWW.Post(WebController.WEBAPIURL + "user/LogLastConnectionDate", requestBodyUser, WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                onSuccess =>
                {
                },
                onError =>
                {
                    DebugLog("Echec requete web:" + onError);
                });
        }

        /// <summary>
        /// Fetches the web profile for the given ID and passes its is_active value to
        /// dataController.PutNotActiveFlag.
        /// </summary>
        private void PutIsNotActiveFlag(string idWebUser)
        {
            JObject jObject = new JObject();
            jObject["webUserID"] = idWebUser;

            ObservableWWW.Post(WebController.WEBAPIURL + "user/GetWebUserInfo", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jObject)), WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(
            webUserString =>
            {
                UserModel webUser = JsonConvert.DeserializeObject<UserModel>(webUserString);
                // A null profile leaves the flag untouched, and request errors are only
                // debug-logged, so the login is never interrupted.
                if (webUser != null)
                {
                    dataController.PutNotActiveFlag(webUser.is_active);
                }
            },
            onError =>
            {
                DebugLog("Echec requete web:" + onError);
            });
        }

        #endregion
    }
}
