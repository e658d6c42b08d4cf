/*
 * UserControl whose constructor loads the lighting load properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class LightingLoadProperties : UserControl
    {
        public LightingLoadProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/LightingLoadProperties.xaml");
        }
    }
}
