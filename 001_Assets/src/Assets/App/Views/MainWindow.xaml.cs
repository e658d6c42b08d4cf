using Assets.App.ViewModels;

namespace Assets.App.Views
{
    /// <summary>
    /// Fenêtre principale : vue courante, vue temporaire, bandeaux et menu utilisateur
    /// </summary>
    public class MainWindow : Noesis.UserControl
    {
        public MainWindow()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/MainWindow.xaml");
            DataContext = new MainWindowViewModel();
        }
    }
}
