/*
 * Backs the projects screen. It shows the recently used projects, counts the projects available to
 * download from the web API, and handles the commands for creating, opening, editing, saving,
 * deleting, uploading and sending projects. Most commands either call the project data controller
 * or ask the renderer controller to show another view. Upload and send save the current project
 * first, post the saved file's bytes with a 45-second timeout, and treat only the response text
 * "true" as success. The loading animation is started before each request and stopped in every
 * success and error branch that ends the flow.
 */
using QuickSizeBO;
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.App.Class;
using Assets.App.Class.MVVM;
using System.Text;
using Assets.App.ViewModels;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using UniRx;
using System.IO;

namespace Assets.App.ViewModels.Project
{
    public class ProjectsViewModel : BaseViewModel
    {
        #region Translate

        public string FRM_PROJECTS_START_NEW_PROJECT { get { return Traductions.GetTraduction("FRM_PROJECTS_START_NEW_PROJECT"); } }
        public string FRM_PROJECTS_OPEN_PROJECT { get { return Traductions.GetTraduction("FRM_PROJECTS_OPEN_PROJECT"); } }
        public string FRM_PROJECTS_EDIT_CURRENT { get { return Traductions.GetTraduction("FRM_PROJECTS_EDIT_CURRENT"); } }
        public string FRM_PROJECTS_SAVE { get { return Traductions.GetTraduction("FRM_PROJECTS_SAVE"); } }
        public string FRM_PROJECTS_DOWNLOAD { get { return Traductions.GetTraduction("FRM_PROJECTS_DOWNLOAD"); } }
        public string AVAILABLE_PROJECTS { get { return Traductions.GetTraduction("AVAILABLE_PROJECTS"); } }

        public string FRM_PROJECTS_UPLOAD { get { return Traductions.GetTraduction("FRM_PROJECTS_UPLOAD"); } }
        public string FRM_PROJECTS_SEND_PROJECT { get { return Traductions.GetTraduction("FRM_PROJECTS_SEND_PROJECT"); } }

        public string FRM_PROJECTS_MOST_RECENT_USED_PROJECTS { get { return Traductions.GetTraduction("FRM_PROJECTS_MOST_RECENT_USED_PROJECTS"); } }
        
        public string ALL_PROJECTS { get { return Traductions.GetTraduction("ALL_PROJECTS"); } }
        public string FRM_PROJECTS_MOST_RECENT_USED_PROJECTS_MOBILE { get { return Traductions.GetTraduction("FRM_PROJECTS_MOST_RECENT_USED_PROJECTS_MOBILE"); } }
        public string PROJECT_OPEN { get { return Traductions.GetTraduction("PROJECT_OPEN"); } }

        public string MISSING_WEB_ID { get { return Traductions.GetTraduction("MISSING_WEB_ID"); } }
        public string UPLOAD { get { return Traductions.GetTraduction("UPLOAD"); } }
        public string CONFIRM_UPLOAD { get { return Traductions.GetTraduction("CONFIRM_UPLOAD"); } }
        public string UPLOAD_SUCCESS { get { return Traductions.GetTraduction("UPLOAD_SUCCESS"); } }
        public string UPLOAD_ERROR { get { return Traductions.GetTraduction("UPLOAD_ERROR"); } }
        public string FRM_PROJECTS_EMAIL_INFO { get { return Traductions.GetTraduction("FRM_PROJECTS_EMAIL_INFO"); } }
        public string FRM_PROJECTS_EMAIL_NOT_EXISTS { get { return Traductions.GetTraduction("FRM_PROJECTS_EMAIL_NOT_EXISTS"); } }
        public string FRM_PROJECTS_SEND_OK_MOBILE { get { return Traductions.GetTraduction("FRM_PROJECTS_SEND_OK_MOBILE"); } }

        public string PROJECT_DELETE { get { return Traductions.GetTraduction("PROJECT_DELETE"); } }

        #endregion

        #region Properties

        /// <summary>
        /// Each command is bound in the constructor to one private handler below. Handlers receive
        /// the command parameter untyped and cast it themselves.
        /// </summary>
        public DelegateCommand CreateProjectCommand { get; protected set; }
        public DelegateCommand ListAllProjectsCommand { get; protected set; }
        public DelegateCommand OpenProjectCommand { get; protected set; }
        public DelegateCommand EditProjectCommand { get; protected set; }
        public DelegateCommand SaveProjectCommand { get; protected set; }
        public DelegateCommand DownloadProjectCommand { get; protected set; }
        public DelegateCommand UploadProjectCommand { get; protected set; }
        public DelegateCommand SendProjectCommand { get; protected set; }
        public DelegateCommand DeleteLastProjectCommand { get; protected set; }

        private List<LastProjectInfo> projectsList;
        public List<LastProjectInfo> ProjectsList
        {
            get { return projectsList; }
            set
            {
                if (projectsList != value)
                {
                    projectsList = value;

                    OnPropertyChanged("ProjectsList");
                }
            }
        }

        /// <summary>
        /// "-" means the count is unknown, either because no request has been made or because it
        /// did not return a list. It is also the only non-numeric value the setter below handles
        /// without parsing.
        /// </summary>
        string nbAvailableDownloadProjects = "-";
        public string NbAvailableDownloadProjects
        {
            get { return nbAvailableDownloadProjects; }
            set
            {
                if (nbAvailableDownloadProjects != value)
                {
                    nbAvailableDownloadProjects = value;

                    // Example: "3" parses to 3 and enables downloading, "0" disables it, and "-"
                    // disables it without parsing.
                    AvailableDownload = value != "-" && Convert.ToInt16(value) > 0;

                    OnPropertyChanged("NbAvailableDownloadProjects");
                }
            }
        }

        bool availableDownload = false;
        public bool AvailableDownload
        {
            get { return availableDownload; }
            set
            {
                if (availableDownload != value)
                {
                    availableDownload = value;

                    OnPropertyChanged("AvailableDownload");
                }
            }
        }


        #endregion

        public ProjectsViewModel():base()
        {
            CreateProjectCommand = new DelegateCommand(CreateProject);
            ListAllProjectsCommand = new DelegateCommand(ListAllProjects);
            OpenProjectCommand = new DelegateCommand(OpenProject);
            EditProjectCommand = new DelegateCommand(EditProject);
            SaveProjectCommand = new DelegateCommand(SaveProject);
            DownloadProjectCommand = new DelegateCommand(DownloadProject);
            UploadProjectCommand = new DelegateCommand(UploadProject);
            SendProjectCommand = new DelegateCommand(SendProject);
            DeleteLastProjectCommand = new DelegateCommand(DeleteLastProject);

            // The count request runs asynchronously, so the constructor returns with
            // NbAvailableDownloadProjects still "-". The value updates later through the
            // subscription.
            GetNbAvailableProjects();

            ProjectsList = dataController.Project.GetLastProjects();
        }

        #region Commands

        /// <summary>
        /// Passing false to DisplayProjectEdit opens the edit view for a new project, while
        /// EditProject passes true.
        /// </summary>
        private void CreateProject(object parameter)
        {
            if (dataController.Project.CurrentProject != null)
            {
                // When a project is open, the view is shown only through the continuation handed
                // to CloseProject, so it appears after the close has run.
                Action actionNext = () => { SendMessageToRendererController("DisplayProjectEdit", false); };
                dataController.Project.CloseProject(actionNext);
            }
            else
            {
                SendMessageToRendererController("DisplayProjectEdit", false);
            }
        }

        private void ListAllProjects(object parameter)
        {
            SendMessageToRendererController("DisplayAllProjects", null);
        }


        private void OpenProject(object parameter)
        {
            // The "as" cast yields null when the parameter is not a string, and that null is
            // passed on to OpenProject.
            string projectName = parameter as string;

            dataController.Project.OpenProject(projectName);
        }

        private void EditProject(object parameter)
        {
            if (dataController.Project.CurrentProject != null)
            {
                SendMessageToRendererController("DisplayProjectEdit", true);
            }

        }

        private void SaveProject(object parameter)
        {
            dataController.Project.SaveProject();
        }


        private void DownloadProject(object parameter)
        {
            SendMessageToRendererController("DisplayProjectsDownload", null);
        }

        private void UploadProject(object parameter)
        {
            if (dataController.Project.CurrentProject == null)
                return;

            // The web id identifies the user in the upload URL. Without it, the method warns and
            // stops before any dialog.
            if (dataController.User.CurrentUser.id_web == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, MISSING_WEB_ID));

                return;
            }

            // Nothing is saved or sent unless the user answers Yes.
            DisplayConfirmDialog(UPLOAD, CONFIRM_UPLOAD, false, (dialogResult) =>
            {
                if (dialogResult == DialogResult.Yes)
                {
                        // Saving first makes the bytes read from GetProjectPath below match the
                        // project as it is now.
                        dataController.Project.SaveProject();//To save and force refresh index

                        // The project name is escaped because it can contain characters that are
                        // not valid in a query string. The web id is numeric and is inserted as it
                        // is.
                        var uploadUrl = new Uri(string.Format(WebController.WEBAPIURL + "project/UploadProject?projectname={0}&idweb={1}", Uri.EscapeDataString(dataController.Project.CurrentProject.name), dataController.User.CurrentUser.id_web.Value));
                        var projectPath = dataController.Project.GetProjectPath();

                        DisplayLoadingAnimation();

                    // The whole file is read into memory and posted. If no reply comes within 45
                    // seconds, Timeout raises an error, and the onError branch below shows the
                    // upload error.
                    Observable.Timeout(ObservableWWW.Post(uploadUrl.AbsoluteUri, File.ReadAllBytes(projectPath), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(
                           onSuccess => {
                               StopDisplayLoadingAnimation();

                               // Only the exact body "true" counts as success. Any other reply
                               // shows the warning.
                               if (onSuccess == "true")
                               {
                                   SendMessageToRendererController("DisplayProjects", null);
                                   DisplayInfoMessage(new InfoMessage(InfoMessageType.Success, UPLOAD_SUCCESS));
                               }
                               else
                               {
                                   DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, UPLOAD_ERROR));
                               }
                           }, onError => {
                               StopDisplayLoadingAnimation();

                               DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, UPLOAD_ERROR));
                           });
                }
            });
        }

        private void DeleteLastProject(object parameter)
        {
            // The parameter must be a boxed int. The list is then fetched again so the deleted
            // entry disappears from the bound view.
            int projectId = (int)parameter;

            dataController.Project.DeleteLastProject(projectId);
            ProjectsList = dataController.Project.GetLastProjects();
        }

        private void SendProject(object parameter)
        {
            if (dataController.Project.CurrentProject == null)
                return;

            if (dataController.User.CurrentUser.id_web == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, MISSING_WEB_ID));
                return;
            }

            // The dialog's result is the email address typed by the user, and it is used both for
            // the existence check and as the recipient.
            DisplayDialogBox(FRM_PROJECTS_SEND_PROJECT, FRM_PROJECTS_EMAIL_INFO, (dialogResult) =>
            {
                // The request body is JSON of the form {"email": "<entered address>"}.
                var emailUser = new JObject();
                emailUser["email"] = dialogResult;

                DisplayLoadingAnimation();

                Observable.Timeout(ObservableWWW.Post(WebController.WEBAPIURL + "user/EmailAlreadyExist", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(emailUser)), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(
                       exist => {

                           // On "true", the loading animation is left running, because
                           // SendProjectProcess stops it when its own request finishes.
                           if (exist == "true")
                           {
                               SendProjectProcess(dialogResult);                              
                           }
                           else
                           {
                               StopDisplayLoadingAnimation();

                               DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, FRM_PROJECTS_EMAIL_NOT_EXISTS));
                           }
                       }, onError => {
                           // A failed existence check is shown as an Error message, whereas the
                           // other failures in this class use Warning.
                           StopDisplayLoadingAnimation();
                           DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, UPLOAD_ERROR));
                       });
            });
        }

        /// <summary>
        /// Only called once the recipient email has been confirmed to exist, and with the loading
        /// animation still showing.
        /// </summary>
        private void SendProjectProcess(string email)
        {
            // As in UploadProject, the project is saved before its file is read so the sent bytes
            // are current.
            dataController.Project.SaveProject();//To save and force refresh index

            // All text values are escaped. The web id and the language id are numeric and inserted
            // as they are. The language id is taken from the current language.
            var sendUrl = new Uri(string.Format(WebController.WEBAPIURL + "project/SendAccessToProject?projectname={0}&idweb={1}&fromaddress={2}&firstname={3}&lastname={4}&toaddress={5}&idlng={6}",
                                            Uri.EscapeDataString(dataController.Project.CurrentProject.name),
                                            dataController.User.CurrentUser.id_web.Value,
                                            Uri.EscapeDataString(dataController.User.CurrentUser.email),
                                            Uri.EscapeDataString(dataController.User.CurrentUser.first_name),
                                            Uri.EscapeDataString(dataController.User.CurrentUser.last_name),
                                            Uri.EscapeDataString(email),
                                            dataController.CurrentLanguage.id));

            var projectPath = dataController.Project.GetProjectPath();

            // Same pattern as the upload: the file bytes are posted with a 45-second timeout, and
            // only "true" counts as success.
            Observable.Timeout(ObservableWWW.Post(sendUrl.AbsoluteUri, File.ReadAllBytes(projectPath), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(
                  onSuccess => {
                      StopDisplayLoadingAnimation();

                      if (onSuccess == "true")
                      {
                          DisplayInfoMessage(new InfoMessage(InfoMessageType.Success, FRM_PROJECTS_SEND_OK_MOBILE));
                      }
                      else
                      {
                          DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, UPLOAD_ERROR));
                      }                     

                  }, onError => {

                      StopDisplayLoadingAnimation();
                      DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, UPLOAD_ERROR));
                  });
        }

        /// <summary>
        /// Without a web id, no request is made, and the count stays "-", which keeps downloads
        /// disabled.
        /// </summary>
        private void GetNbAvailableProjects()
        {
            //Available download if only count > 0
            if (dataController.User.CurrentUser.id_web != null)
            {
                JObject request = new JObject();
                // The request body is JSON of the form {"id_web": <number>}.
                request["id_web"] = dataController.User.CurrentUser.id_web.Value;

                Observable.Timeout(ObservableWWW.Post(WebController.WEBAPIURL + "project/GetWebProjects", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request)), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(
                       synchroResult => {

                           // The response is expected to be a JSON array of projects. Only its
                           // length is used here.
                           var projectsResult = JsonConvert.DeserializeObject<List<ProjectInfoModel>>(synchroResult);

                           if (projectsResult != null)
                           {
                               // Example: a response holding two projects sets the count to "2",
                               // which makes AvailableDownload true.
                               NbAvailableDownloadProjects = projectsResult.Count().ToString();
                           }
                       }, onError => {

                       });
            }
        }

        #endregion
    }
}
