/*
 * Noesis user control whose constructor only loads its XAML layout.
 */
namespace Assets.App.Views.Shared
{
    public class LoadingAnimation : Noesis.UserControl
    {
        public LoadingAnimation()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/LoadingAnimation.xaml");
        }
    }
}
