using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Assets.App.Views.LoadProfile.ViewModels;
using JSONManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuicksizeBO.Serialization;
using QuickSizeBO;
using UniRx;
using UnityEngine;

namespace Assets.App.Controllers.DataController.SubController
{
    /// <summary>
    /// Projet courant : un fichier JSON (le projet et son arbre de charges) dans le dossier des projets de l'utilisateur ;
    /// la liste des projets récents est gardée par utilisateur dans le dossier de données
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Only files with this extension are listed, and every name-to-path conversion appends it.
        /// </summary>
        private const string PROJECT_EXTENSION = ".qsp";

        private readonly global::DataController dataController;
        private FileLoadItem loadTree;
        private string openedPath;
        private string openedName;

        public ProjectModel CurrentProject { get; set; }
        public GeneratorModel CurrentGenset { get; set; }
        public FinalCalculationResult CalculationResult { get; set; }

        /// <summary>
        /// DataController supplies the current user, the line chart and the log. Events and
        /// rendering go through MainController.
        /// </summary>
        public Project(global::DataController dataController)
        {
            this.dataController = dataController;
        }

        #region Lists
        /// <summary>
        /// Les projets récents de l'utilisateur, le dernier modifié en premier
        /// </summary>
        public List<LastProjectInfo> GetLastProjects()
        {
            // With no file yet, the result is an empty list rather than an exception.
            string file = LastProjectsFile();
            if (!File.Exists(file)) return new List<LastProjectInfo>();
            return JsonConvert.DeserializeObject<List<LastProjectInfo>>(File.ReadAllText(file)).OrderByDescending(x => x.last_update).ToList();
        }

        /// <summary>
        /// Les fichiers du dossier des projets (les plus récents en premier si demandé)
        /// </summary>
        public List<LastProjectInfo> GetLocalProjects(bool lastUpdatedFirst)
        {
            // Each id is the file's 1-based position in Directory.GetFiles order. It is not stable
            // between calls and is unrelated to the ids in the recent list.
            List<LastProjectInfo> projects = Directory.GetFiles(ProjectFolder(), "*" + PROJECT_EXTENSION)
                .Select((path, index) => new LastProjectInfo { id = index + 1, name = Path.GetFileNameWithoutExtension(path), path = path, last_update = File.GetLastWriteTime(path) })
                .ToList();
            return lastUpdatedFirst ? projects.OrderByDescending(x => x.last_update).ToList() : projects.OrderBy(x => x.name).ToList();
        }
        #endregion

        #region Open, close, save
        /// <summary>
        /// Ouvre le projet d'un nom (dossier des projets) ou d'un chemin, puis affiche les projets
        /// </summary>
        public void OpenProject(string nameOrPath)
        {
            // An existing file path wins. Any other text is taken as a project name in the
            // projects folder, so "Site A" becomes <folder>/Site A.qsp.
            string path = File.Exists(nameOrPath) ? nameOrPath : PathOf(nameOrPath);
            // A read or parse failure throws here, before any state of the current project
            // changes.
            SerialisationObject file = Deserialize.Process(File.ReadAllText(path));
            CurrentProject = file.project;
            (openedPath, openedName) = (path, CurrentProject.name);
            // A file without a root gets an empty tree, so BuildLineChart and GetFullChartData
            // always have one.
            loadTree = file.root ?? new FileLoadItem();
            // The genset and the results belonged to the previously open project.
            CurrentGenset = null;
            CalculationResult = null;
            BuildLineChart();
            AddToLastProjects(path);
            Events().ReceiveMessage("UpdateProject", null);
            Events().ReceiveMessage(AppEvents.UpdateSelectGenset, null);
            Renderer().ReceiveMessage(RendererEvents.DisplayProjects, null);
        }

        /// <summary>
        /// Ferme le projet courant, puis exécute la suite (sinon affiche les projets)
        /// </summary>
        public void CloseProject(Action next = null)
        {
            // The line chart is cleared too, so GetFullChartData cannot read the closed project's
            // loads.
            CurrentProject = null;
            CurrentGenset = null;
            CalculationResult = null;
            loadTree = null;
            dataController.LineChart = null;
            Events().ReceiveMessage("UpdateProject", null);
            Events().ReceiveMessage(AppEvents.UpdateSelectGenset, null);
            // A given continuation replaces the default display of the project list.
            if (next != null)
                next();
            else
                Renderer().ReceiveMessage(RendererEvents.DisplayProjects, null);
        }

        public void SaveProject()
        {
            // Without an open project there is nothing to write.
            if (CurrentProject == null) return;
            // The time is stamped before serialising, so the file carries it.
            CurrentProject.last_update = DateTime.Now;
            // After a rename this is a new file under the new name, and the previous file stays on
            // disk.
            string path = GetProjectPath();
            // GetFullChartData also refreshes loadTree from the line chart before writing.
            File.WriteAllText(path, Serialize.Process(CurrentProject, GetFullChartData().root));
            (openedPath, openedName) = (path, CurrentProject.name);
            // Recent entries are keyed by path, so a renamed project gets its own entry.
            AddToLastProjects(path);
            Events().ReceiveMessage("UpdateProject", null);
        }

        /// <summary>
        /// Écrit le fichier d'un nouveau projet ; rend son chemin, "" en cas d'échec
        /// </summary>
        public string CreateProject(ProjectModel project)
        {
            // An existing file with that name is never overwritten, and "" is returned instead.
            try
            {
                string path = PathOf(project.name);
                if (File.Exists(path)) return "";
                File.WriteAllText(path, Serialize.Process(project, new FileLoadItem()));
                return path;
            }
            catch (Exception e)
            {
                // Any failure is logged and reported to the caller only as "".
                dataController.Log(e.Message);
                return "";
            }
        }

        public bool ProjectExist(string name)
        {
            return File.Exists(PathOf(name));
        }
        #endregion

        #region Delete
        /// <summary>
        /// Retire un projet de la liste des récents (le fichier reste)
        /// </summary>
        public void DeleteLastProject(int id)
        {
            // An unknown id leaves the list unchanged, but the file is still rewritten.
            SaveLastProjects(GetLastProjects().Where(x => x.id != id).ToList());
        }

        /// <summary>
        /// Supprime le fichier d'un projet (un nom du dossier des projets ou un chemin)
        /// </summary>
        public void DeleteProject(string nameOrPath)
        {
            // The path is resolved the same way as in OpenProject. A missing file is ignored, but
            // its recent entry is still removed.
            string path = File.Exists(nameOrPath) ? nameOrPath : PathOf(nameOrPath);
            if (File.Exists(path)) File.Delete(path);
            SaveLastProjects(GetLastProjects().Where(x => x.path != path).ToList());
        }
        #endregion

        /// <summary>
        /// Télécharge un projet de l'API web dans le dossier des projets (il remplace celui du même nom) et l'ouvre
        /// </summary>
        public void DownloadProject(ProjectInfoModel projectInfo)
        {
            // The request names the user by id_web and the project by its id.
            JObject request = new JObject();
            request["id_web"] = dataController.User.CurrentUser.id_web;
            request["id"] = projectInfo.id;
            Renderer().DisplayLoadingAnimation();
            // After 45 s the call fails with a timeout, which goes to the error handler.
            ObservableWWW.Post(WebController.WEBAPIURL + "project/DownloadProject", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request)), WwwUtility.GetWwwHeaders())
                .Timeout(TimeSpan.FromSeconds(45))
                .Subscribe(file =>
                {
                    Renderer().StopDisplayLoadingAnimation();
                    // The payload is parsed only as a check. The raw text is what gets written to
                    // disk.
                    try
                    {
                        Deserialize.Process(file);
                    }
                    catch (Exception)
                    {
                        // l'API web ne rend plus ce projet : la copie locale reste
                        Renderer().DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("UPLOAD_ERROR")));
                        return;
                    }
                    // A local project with the same name is replaced.
                    string path = PathOf(projectInfo.name);
                    File.WriteAllText(path, file);
                    OpenProject(path);
                },
                error =>
                {
                    Renderer().StopDisplayLoadingAnimation();
                    Renderer().DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
        }

        public string GetProjectPath()
        {
            // The result is null when no project is open. Otherwise the opened file is used until
            // the name changes, then the path of the new name.
            if (CurrentProject == null) return null;
            // le fichier ouvert, tant que le projet garde son nom
            return CurrentProject.name == openedName ? openedPath : PathOf(CurrentProject.name);
        }

        /// <summary>
        /// Le projet courant et son arbre de charges : celui du line chart, sinon celui du fichier
        /// </summary>
        public SerialisationObject GetFullChartData()
        {
            // The tree is read from the line chart only while it has a rendered root. Otherwise
            // the last tree read or loaded is kept.
            if (dataController.LineChart != null && dataController.LineChart.RootLoad.Renderer != null)
                loadTree = TreeOf(dataController.LineChart.RootLoad.Renderer.GetComponent<LineChartLoad>());
            return Serialize.GetSerializationObject(CurrentProject, loadTree ?? new FileLoadItem());
        }

        #region Line chart
        /// <summary>
        /// Le line chart du projet ouvert : la racine (le genset) puis chaque charge de l'arbre sous son parent
        /// </summary>
        private void BuildLineChart()
        {
            // A fresh view model replaces any previous line chart before the manager is reset.
            dataController.LineChart = new LineChartViewModel(new GroupViewModel());
            LineChartManager.Instance.InitLineChart();
            // Only the children of the file root are added, under the chart's own root. The root
            // item's LoadData is not used here.
            foreach (FileLoadItem item in loadTree.children)
                AddToLineChart(LineChartManager.Instance.RootLoad, item);
        }

        private static void AddToLineChart(UnityEngine.Transform parent, FileLoadItem item)
        {
            string name = item.LoadData.name;
            UnityEngine.Transform load = LineChartManager.Instance.AddLoad(parent, item.LoadData);
            // The name from the file is set again on the view model after AddLoad.
            load.GetComponent<LineChartLoad>().LoadVM.name = name;
            foreach (FileLoadItem child in item.children)
                AddToLineChart(load, child);
        }

        /// <summary>
        /// This mirrors AddToLineChart: each transform under ChildrensParent must carry a
        /// LineChartLoad.
        /// </summary>
        private static FileLoadItem TreeOf(LineChartLoad load)
        {
            FileLoadItem item = new FileLoadItem { LoadData = load.LoadVM.LoadInfos };
            foreach (UnityEngine.Transform child in load.ChildrensParent)
                item.children.Add(TreeOf(child.GetComponent<LineChartLoad>()));
            return item;
        }
        #endregion

        #region Files
        /// <summary>
        /// The user's default_project_path is used when set, otherwise
        /// persistentDataPath/Projects/&lt;login&gt;. CreateDirectory does nothing when the folder
        /// already exists.
        /// </summary>
        private string ProjectFolder()
        {
            UserModel user = dataController.User.CurrentUser;
            string folder = !string.IsNullOrEmpty(user.default_project_path) ? user.default_project_path
                : Path.Combine(Application.persistentDataPath, "Projects", user.login);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// "Site A" becomes &lt;projects folder&gt;/Site A.qsp.
        /// </summary>
        private string PathOf(string name)
        {
            return Path.Combine(ProjectFolder(), name + PROJECT_EXTENSION);
        }

        /// <summary>
        /// There is one recent-projects file per user id, for example LastProjects_7.json.
        /// </summary>
        private string LastProjectsFile()
        {
            return Path.Combine(Application.persistentDataPath, "LastProjects_" + dataController.User.CurrentUser.id + ".json");
        }

        private void AddToLastProjects(string path)
        {
            // Entries are matched on the exact path string.
            List<LastProjectInfo> projects = GetLastProjects();
            LastProjectInfo project = projects.FirstOrDefault(x => x.path == path);
            if (project == null)
            {
                // The new id is the highest id plus one, so ids 1, 2 and 5 give 6, and an empty
                // list gives 1.
                project = new LastProjectInfo { id = projects.Select(x => x.id).DefaultIfEmpty(0).Max() + 1, path = path };
                projects.Add(project);
            }
            // The name and date always come from the file itself, so they follow renames and
            // saves.
            project.name = Path.GetFileNameWithoutExtension(path);
            project.last_update = File.GetLastWriteTime(path);
            SaveLastProjects(projects);
        }

        /// <summary>
        /// The whole list is rewritten each time.
        /// </summary>
        private void SaveLastProjects(List<LastProjectInfo> projects)
        {
            File.WriteAllText(LastProjectsFile(), JsonConvert.SerializeObject(projects));
        }
        #endregion

        /// <summary>
        /// This returns null if no controller is registered under that name.
        /// </summary>
        private static global::AppEventController Events()
        {
            return global::MainController.Instance.GetController("AppEventController") as global::AppEventController;
        }

        private static global::RendererController Renderer()
        {
            return global::MainController.Instance.GetController("RendererController") as global::RendererController;
        }
    }
}
