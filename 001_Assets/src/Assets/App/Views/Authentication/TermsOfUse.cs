/*
 * Fills the terms-of-use view with images taken from the renderer controller, added to a named
 * stack panel once the XAML has loaded.
 */
namespace Assets.App.Views.Authentication
{
    /// <summary>
    /// TermsOfUse
    /// </summary>
    public class TermsOfUse : Noesis.UserControl
    {

        private Noesis.StackPanel stack;

        public TermsOfUse()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/TermsOfUse.xaml");
        }

        public void OnPostInit()
        {
            stack = FindName("Stack") as Noesis.StackPanel;
            var images = (Singleton<MainController>.Instance.GetController("RendererController") as RendererController).GetTermsOfUseUnprocessedImages();
            // Each image is appended in the order the renderer controller returns it, so they
            // stack in that sequence.
            foreach (Noesis.Image image in images)
            {
                stack.Children.Add(image);
            }
        }

    }
}
