/*
 * Noesis user control whose constructor only loads its XAML layout.
 */
namespace Assets.App.Views.Shared
{
    public class SelectUnit : Noesis.UserControl
    {
        public SelectUnit()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/SelectUnit.xaml");
        }
    }
}
