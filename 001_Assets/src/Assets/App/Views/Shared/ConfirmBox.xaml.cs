namespace Assets.App.Views.Shared
{
    /// <summary>
    /// Boîte de confirmation (ConfirmBoxViewModel)
    /// </summary>
    public class ConfirmBox : Noesis.UserControl
    {
        public ConfirmBox()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/ConfirmBox.xaml");
        }
    }
}
