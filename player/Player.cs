// The player: the short example that does Unity's part for QuickSize and no more. It sets the Application paths
// (the app's data beside the program, the persistent data folder from the first argument), builds the scene that
// the code expects (the MainController object, the load-profile canvas of LoadProfileScene and the main window as
// Noesis root) and runs the frame loop until stopped (Ctrl+C). The Debug log goes to the console. Tests start the program through Start, Frames and Stop.
using System;
using System.IO;
using System.Threading;
using Assets.App.Views;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// The Noesis root of the scene
    /// </summary>
    public static MainWindow Window { get; private set; }

    public static void Start(string persistentDataPath = null)
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
        Application.persistentDataPath = persistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
        Directory.CreateDirectory(Application.persistentDataPath);

        new GameObject("MainController").AddComponent<MainController>();
        LoadProfileScene.Build();
        Window = new MainWindow();
        Frames(1);
    }

    /// <summary>
    /// Runs that many frames
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            MainThread.RunFrame();
    }

    /// <summary>
    /// Ends the scene
    /// </summary>
    public static void Stop()
    {
        MainThread.Clear();
        Window = null;
    }

    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        bool stopped = false;
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped = true; };
        Debug.Log("QuickSize started; data in " + Application.persistentDataPath + ". Ctrl+C stops.");
        while (!stopped)
        {
            MainThread.RunFrame();
            Thread.Sleep(16);
        }
        Stop();
        return 0;
    }
}
