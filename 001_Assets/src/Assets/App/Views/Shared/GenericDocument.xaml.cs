/*
 * Noesis user control whose OnPostInit fills the stack panel named Stack with the user manual
 * images returned by the renderer controller. The images are added in the order they are returned.
 */
using Noesis;
using System.Collections.Generic;

namespace Assets.App.Views.Shared
{
    public class GenericDocument : Noesis.UserControl
    {
        public GenericDocument()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/GenericDocument.xaml");
        }

        public void OnPostInit()
        {
            StackPanel stack = FindName("Stack") as StackPanel;
            foreach(Image image in (Singleton<MainController>.Instance.GetController("RendererController") as RendererController).GetUserManualUnprocessedImages())
            {
                stack.Children.Add(image);
            }
        }
    }
}
