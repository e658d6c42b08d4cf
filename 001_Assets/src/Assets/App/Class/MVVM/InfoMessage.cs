namespace Assets.App.Class.MVVM
{
    public enum InfoMessageType
    {
        Error,
        Warning,
        Success,
        Info
    }

    /// <summary>
    /// Message affiché dans le bandeau de la fenêtre principale
    /// </summary>
    public class InfoMessage
    {
        public InfoMessageType Type { get; private set; }
        public string Message { get; private set; }

        public InfoMessage(InfoMessageType type, string message)
        {
            Type = type;
            Message = message;
        }
    }

    /// <summary>
    /// Réponse d'une boîte de confirmation ; Yes et Confirmed sont le ok des appelants
    /// </summary>
    public enum DialogResult
    {
        ok,
        no,
        cancel,
        Yes = ok,
        Confirmed = ok
    }
}
