/*
 * Lists the projects stored on a web server for the current user and lets them download one to the
 * device or delete one from the server. Construction wires the three commands and at once posts a
 * request for the project list. The asynchronous reply fills ListProjectsInfos and NbProjects,
 * whose setters raise property-changed notifications for bound views. Delete and list calls are
 * ObservableWWW posts with a UTF-8 JSON body, shared headers and a 45-second timeout. Download
 * hands off to dataController.Project, and cancel only messages the renderer controller.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickSizeBO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;

namespace Assets.App.ViewModels.Project
{
    /// <summary>
    /// Each text property looks up the translation for the key matching its own name on every read,
    /// with no caching.
    /// </summary>
    public class ProjectsDownloadViewModel : BaseViewModel
    {
        #region Traductions
        // ---------------------- traductions ---------------------- //

        /// <summary>
        /// FRM_PROJECTS_NEW_PROJECT_NAME
        /// </summary>
        public string FRM_PROJECTS_NEW_PROJECT_NAME { get { return Assets.App.Class.Traductions.GetTraduction("FRM_PROJECTS_NEW_PROJECT_NAME"); } }

        /// <summary>
        /// FRM_PROJECT_UPLOAD_DATE
        /// </summary>
        public string FRM_PROJECT_UPLOAD_DATE { get { return Assets.App.Class.Traductions.GetTraduction("FRM_PROJECT_UPLOAD_DATE"); } }

        /// <summary>
        /// FRM_PROJECT_SENDER
        /// </summary>
        public string FRM_PROJECT_SENDER { get { return Assets.App.Class.Traductions.GetTraduction("FRM_PROJECT_SENDER"); } }

        /// <summary>
        /// FRM_PROJECT_GUID
        /// </summary>
        public string FRM_PROJECT_GUID { get { return Assets.App.Class.Traductions.GetTraduction("FRM_PROJECT_GUID"); } }

        /// <summary>
        /// AVAILABLE_PROJECTS
        /// </summary>
        public string AVAILABLE_PROJECTS { get { return Assets.App.Class.Traductions.GetTraduction("AVAILABLE_PROJECTS"); } }

        /// <summary>
        /// FRM_PROJECT_DOWNLOAD
        /// </summary>
        public string FRM_PROJECT_DOWNLOAD { get { return Assets.App.Class.Traductions.GetTraduction("FRM_PROJECT_DOWNLOAD"); } }

        /// <summary>
        /// FRM_AUTH_CREATE_CANCEL
        /// </summary>
        public string FRM_AUTH_CREATE_CANCEL { get { return Assets.App.Class.Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); } }


        /// <summary>
        /// PROJECT_OPEN
        /// </summary>
        public string PROJECT_OPEN { get { return Assets.App.Class.Traductions.GetTraduction("PROJECT_OPEN"); } }


        /// <summary>
        /// PROJECT_DELETE
        /// </summary>
        public string PROJECT_DELETE { get { return Assets.App.Class.Traductions.GetTraduction("PROJECT_DELETE"); } }


        /// <summary>
        /// DOWNLOAD
        /// </summary>
        public string DOWNLOAD { get { return Assets.App.Class.Traductions.GetTraduction("DOWNLOAD"); } }


        /// <summary>
        /// UPLOAD_ERROR
        /// </summary>
        public string UPLOAD_ERROR { get { return Assets.App.Class.Traductions.GetTraduction("UPLOAD_ERROR"); } }


        /// <summary>
        /// CONFIRMATION
        /// </summary>
        public string CONFIRMATION { get { return Assets.App.Class.Traductions.GetTraduction("CONFIRMATION"); } }


        /// <summary>
        /// PROJECT_CONFIRM_OVERWRITE
        /// </summary>
        public string PROJECT_CONFIRM_OVERWRITE { get { return Assets.App.Class.Traductions.GetTraduction("PROJECT_CONFIRM_OVERWRITE"); } }



        #endregion

        #region Commands
        /// <summary>
        /// DeleteProjectCommand
        /// </summary>
        public DelegateCommand DeleteProjectCommand { get; protected set; }


        /// <summary>
        /// DownloadProjectCommand
        /// </summary>
        public DelegateCommand DownloadProjectCommand { get; protected set; }


        /// <summary>
        /// CancelCommand
        /// </summary>
        public DelegateCommand CancelCommand { get; protected set; }
        #endregion

        /// <summary>
        /// Stays null until a list reply arrives, and remains null for users without a web id.
        /// </summary>
        private List<ProjectInfoModel> listProjectsInfos;

        public List<ProjectInfoModel> ListProjectsInfos
        {
            get
            {
                return listProjectsInfos;
            }
            set
            {
                // This is a reference comparison, so reassigning the same list instance raises no
                // notification; GetProjects always assigns a fresh list from ToList.
                if (listProjectsInfos != value)
                {
                    listProjectsInfos = value;
                    OnPropertyChanged("ListProjectsInfos");
                }
            }
        }


        /// <summary>
        /// "-" stays shown until a count arrives, so it remains when the request fails or returns
        /// null.
        /// </summary>
        private string nbProjects = "-";
        public string NbProjects
        {
            get
            {
                return nbProjects;
            }
            set
            {
                if (nbProjects != value)
                {
                    nbProjects = value;
                    OnPropertyChanged("NbProjects");
                }
            }
        }

        /// <summary>
        /// GetProjects only starts the request, so the constructor returns before any data is
        /// present.
        /// </summary>
        public ProjectsDownloadViewModel()
        {
            DeleteProjectCommand = new DelegateCommand(DeleteProject);
            DownloadProjectCommand = new DelegateCommand(DownloadProject);
            CancelCommand = new DelegateCommand(Cancel);
            GetProjects();
        }
        
        private void DeleteProject(object parameter)
        {
            // The command parameter must be a boxed int, since the unboxing cast throws otherwise;
            // an id of 12 sends {"id":12}.
            int id = ((int)parameter);
            var packageJson = new JObject();
            packageJson["id"] = id;
            DisplayLoadingAnimation();
            var deleteRequest = ObservableWWW.Post(
            WebController.WEBAPIURL + "project/DeleteWebProject",
            Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(packageJson)),
            WwwUtility.GetWwwHeaders())
            .Timeout(TimeSpan.FromSeconds(45))
            .Subscribe(
            onNext: onSuccess =>
            {
                StopDisplayLoadingAnimation();
                // The reply body is compared literally with "true", so "false", "True" or any
                // other text counts as failure.
                if (onSuccess == "true")
                {
                    // On success the renderer controller is asked to show this screen again;
                    // ListProjectsInfos is not edited here.
                    SendMessageToRendererController("DisplayProjectsDownload", null);
                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Success, PROJECT_DELETE));
                }
                else
                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, UPLOAD_ERROR));
            },
            onError: onError =>
            {
                // A timeout after 45 seconds also arrives here, so the animation stops on every
                // outcome.
                StopDisplayLoadingAnimation();
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, UPLOAD_ERROR));
            }
            );
        }

        private void DownloadProject(object parameter)
        {
            ProjectInfoModel projectInfo = (ProjectInfoModel)parameter;
            // Compares by name with the projects from GetLocalProjects(true), using case-sensitive
            // string equality; a server project named "Kitchen" asks for confirmation only if a
            // local project is also named exactly "Kitchen".
            if(dataController.Project.GetLocalProjects(true).Select(x=>x.name).Contains(projectInfo.name))
            {
                this.DisplayConfirmDialog(this.CONFIRMATION, this.PROJECT_CONFIRM_OVERWRITE, false, result =>
                    {
                        // Any answer other than Yes abandons the download, and nothing is
                        // reported.
                        if (result == DialogResult.Yes)
                            dataController.Project.DownloadProject(projectInfo);
                    });
            }
            else
                dataController.Project.DownloadProject(projectInfo);
        }

        private void Cancel(object parameter)
        {
            // Goes back to the projects screen without touching this view model's data.
            SendMessageToRendererController("DisplayProjects", null);
        }

        private void GetProjects()
        {
            // Without a web id no request is made, leaving the list null and the count "-".
            if(dataController.User.CurrentUser.id_web != null)
            {
                var packageJson = new JObject();
                // The null check above guarantees a value for this nullable-to-int cast.
                packageJson["id_web"] = ((int)dataController.User.CurrentUser.id_web);
                var findRequest = ObservableWWW.Post(
                WebController.WEBAPIURL + "project/GetWebProjects",
                Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(packageJson)),
                WwwUtility.GetWwwHeaders())
                .Timeout(TimeSpan.FromSeconds(45))
                .Subscribe(
                onNext: synchroResult =>
                {
                    // A JSON body of "null" deserializes to null and is skipped, leaving the
                    // earlier list and count as they were.
                    IEnumerable<ProjectInfoModel> listProject = JsonConvert.DeserializeObject<IEnumerable<ProjectInfoModel>>(synchroResult);
                    if (listProject != null)
                    {
                        ListProjectsInfos = listProject.ToList();
                        // Example: a reply holding three projects sets NbProjects to "3".
                        NbProjects = ListProjectsInfos.Count().ToString();
                    }
                },
                onError: onError =>
                {
                    // Any request error, timeouts included, shows the same no-internet message,
                    // and the list and count stay unchanged.
                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
            }
        }
    }
}
