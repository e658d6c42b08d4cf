using System;

/// <summary>
/// Accès à l'API web de QuickSize : son adresse vient de la variable d'environnement QUICKSIZE_WEBAPI ; sans elle,
/// le programme est hors ligne
/// </summary>
public class WebController
{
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
    }

    private void SetInternetStatus(bool canPing)
    {
        canPingWebAPI = canPing;
        if (UpdateInternetStatusEvent != null)
            UpdateInternetStatusEvent(this, EventArgs.Empty);
    }
}
