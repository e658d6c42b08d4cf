/*
 * Turns string messages into events. ReceiveMessage maps each known name to its event and raises
 * it with no payload, so subscribers learn only that something changed and read the new state
 * elsewhere.
 */
using System;

/// <summary>
/// Événements de l'application, déclenchés par message
/// </summary>
public class AppEventController
{
    public event EventHandler UserLoggedInEvent;
    public event EventHandler UserLoggedOutEvent;
    public event EventHandler UpdateUserEvent;
    public event EventHandler UpdateLanguageEvent;
    public event EventHandler UpdateUnitCategoryEvent;
    public event EventHandler UpdateProjectEvent;
    public event EventHandler UpdateSelectGensetEvent;
    public event EventHandler UpdateAppVersionEvent;

    /// <summary>
    /// Déclenche l'événement du message ("UserLoggedIn", "UpdateUser", "UpdateSelectGenset"...)
    /// </summary>
    public void ReceiveMessage(string message, object parameter)
    {
        EventHandler handler;
        // The parameter is not passed on, and every event carries EventArgs.Empty.
        switch (message)
        {
            case "UserLoggedIn": handler = UserLoggedInEvent; break;
            case "UserLoggedOut": handler = UserLoggedOutEvent; break;
            case "UpdateUser": handler = UpdateUserEvent; break;
            case "UpdateLanguage": handler = UpdateLanguageEvent; break;
            case "UpdateUnitCategory": handler = UpdateUnitCategoryEvent; break;
            case "UpdateProject": handler = UpdateProjectEvent; break;
            case "UpdateSelectGenset": handler = UpdateSelectGensetEvent; break;
            case "UpdateAppVersion": handler = UpdateAppVersionEvent; break;
            // An unknown name only logs a warning and raises nothing, so a misspelt message fails
            // quietly.
            default:
                UnityEngine.Debug.LogWarning("AppEventController: unknown message " + message);
                return;
        }
        // An event with no subscribers is null here and is simply skipped.
        if (handler != null)
            handler(this, EventArgs.Empty);
    }
}
