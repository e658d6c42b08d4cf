/*
 * Keeps the logged-in user and two small settings stored as text files under
 * Application.persistentDataPath: the last login name and the id of the user on first opening.
 * LogIn sets the user, saves the login, adopts the user's language and unit category when given,
 * announces UserLoggedIn, then navigates. LogOut clears the user, announces UserLoggedOut and
 * shows the login view.
 */
using System.IO;
using QuickSizeBO;
using UnityEngine;

namespace Assets.App.Controllers.DataController.SubController
{
    /// <summary>
    /// Utilisateur connecté ; le dernier login et la première ouverture sont gardés dans le dossier de données
    /// </summary>
    public class User
    {
        private const string LAST_USER_FILE = "LastUser.txt";
        private const string FIRST_OPENING_FILE = "FirstOpening.txt";

        private readonly global::DataController dataController;

        public UserModel CurrentUser { get; set; }

        public User(global::DataController dataController)
        {
            this.dataController = dataController;
        }

        public string GetLastUser()
        {
            // A missing file gives an empty string instead of null.
            return ReadSetting(LAST_USER_FILE) ?? "";
        }

        public void SaveLastUser(string login)
        {
            WriteSetting(LAST_USER_FILE, login);
        }

        /// <summary>
        /// Id de l'utilisateur dont c'est la première ouverture, 0 sinon
        /// </summary>
        public int GetUserFirstOpening()
        {
            int id;
            // A missing file, empty text or non-numeric content all give 0.
            return int.TryParse(ReadSetting(FIRST_OPENING_FILE), out id) ? id : 0;
        }

        public void SetUserFirstOpening(int id)
        {
            WriteSetting(FIRST_OPENING_FILE, id.ToString());
        }

        /// <summary>
        /// Connecte l'utilisateur avec sa langue et ses unités, puis affiche ses paramètres à la première ouverture,
        /// ses projets ensuite
        /// </summary>
        public void LogIn(UserModel user)
        {
            CurrentUser = user;
            SaveLastUser(user.login);
            // The language changes only when its id differs, so a login in the current language
            // does not rebuild Load or raise UpdateLanguage.
            if (user.language != null && user.language.id != dataController.CurrentLanguage.id)
                dataController.ChangeLanguage(user.language);
            if (user.profile_site != null && user.profile_site.unit_category != null)
                dataController.ChangeUnitCategory(user.profile_site.unit_category);
            // Language and units are set before UserLoggedIn is raised, so listeners already see
            // the user's settings.
            AppEvents().ReceiveMessage("UserLoggedIn", null);
            // The user-defaults view opens only when the stored first-opening id equals this
            // user's id; for example, the file holds 42 and user 42 logs in. Otherwise the project
            // list opens. The file is not changed here.
            Renderer().ReceiveMessage(GetUserFirstOpening() == user.id ? "DisplayUserDefault" : RendererEvents.DisplayProjects, null);
        }

        public void LogOut()
        {
            CurrentUser = null;
            AppEvents().ReceiveMessage("UserLoggedOut", null);
            Renderer().ReceiveMessage("DisplayLogin", null);
        }

        private static string ReadSetting(string file)
        {
            string path = Path.Combine(Application.persistentDataPath, file);
            // Returns null when the file does not exist.
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        private static void WriteSetting(string file, string value)
        {
            // A null value is written as an empty file. The file is overwritten each time.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, file), value ?? "");
        }

        private static global::AppEventController AppEvents()
        {
            return global::MainController.Instance.GetController("AppEventController") as global::AppEventController;
        }

        private static global::RendererController Renderer()
        {
            return global::MainController.Instance.GetController("RendererController") as global::RendererController;
        }
    }
}
