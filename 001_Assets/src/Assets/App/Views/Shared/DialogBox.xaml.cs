namespace Assets.App.Views.Shared
{
    /// <summary>
    /// Boîte de saisie (DialogBoxViewModel)
    /// </summary>
    public class DialogBox : Noesis.UserControl
    {
        public DialogBox()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/DialogBox.xaml");
        }
    }
}
