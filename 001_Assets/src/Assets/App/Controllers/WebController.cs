using System;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// Accès à l'API web de QuickSize : son adresse vient de la variable d'environnement QUICKSIZE_WEBAPI ; sans elle,
/// le programme est hors ligne. L'adresse est interrogée au démarrage puis toutes les 5 secondes.
/// </summary>
public class WebController
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
    private readonly Timer pingTimer;

    public static string WEBAPIURL = Environment.GetEnvironmentVariable("QUICKSIZE_WEBAPI");

    /// <summary>
    /// null tant que l'on ne sait pas si l'API répond
    /// </summary>
    public bool? canPingWebAPI { get; private set; }

    public event EventHandler UpdateInternetStatusEvent;

    public WebController()
    {
        if (string.IsNullOrEmpty(WEBAPIURL))
            SetInternetStatus(false);
        else
            pingTimer = new Timer(state => Ping(), null, TimeSpan.Zero, TimeSpan.FromSeconds(5));
    }

    private async void Ping()
    {
        bool answered;
        try
        {
            using (HttpResponseMessage response = await client.GetAsync(WEBAPIURL))
                answered = true;
        }
        catch (Exception)
        {
            answered = false;
        }
        MainThread.Post(() => SetInternetStatus(answered));
    }

    private void SetInternetStatus(bool canPing)
    {
        if (canPingWebAPI == canPing) return;
        canPingWebAPI = canPing;
        if (UpdateInternetStatusEvent != null)
            UpdateInternetStatusEvent(this, EventArgs.Empty);
    }
}
