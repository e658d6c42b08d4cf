using System.Collections.Generic;
using QuicksizeDAL;
using UnityEngine;

/// <summary>
/// Contrôleur principal (script de la scène) : crée et enregistre les contrôleurs, les bases de données et les
/// traductions, puis affiche la connexion dans la fenêtre principale
/// </summary>
public class MainController : Singleton<MainController>
{
    /// <summary>
    /// Controllers are looked up by their registration name, and GetController returns null for any
    /// name not added in Awake.
    /// </summary>
    private readonly Dictionary<string, object> controllers = new Dictionary<string, object>();

    private void Awake()
    {
        // The database path and any missing databases are set up before any controller is created.
        BaseDAO.staticdbPath = Application.persistentDataPath;
        BaseDAO.CreateMissingDatabases(Application.persistentDataPath, Application.streamingAssetsPath);

        controllers["AppEventController"] = new AppEventController();
        controllers["WebController"] = new WebController();
        controllers["DataController"] = new DataController();
        RendererController rendererController = new RendererController();
        controllers["RendererController"] = rendererController;

        // la fenêtre principale de la scène s'abonne au RendererController pendant cette frame
        MainThread.Post(() =>
        {
            // The second post runs after DisplayLogin has been handled, so the version update
            // reaches an already displayed login.
            rendererController.ReceiveMessage("DisplayLogin", null);
            MainThread.Post(() => (GetController("AppEventController") as AppEventController).ReceiveMessage("UpdateAppVersion", null));
        });
    }

    /// <summary>
    /// Callers cast the result with "as", so a wrong name or type gives null rather than an
    /// exception.
    /// </summary>
    public object GetController(string name)
    {
        object controller;
        return controllers.TryGetValue(name, out controller) ? controller : null;
    }
}
