/*
 * UserControl whose constructor loads the common load properties XAML layout through Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class CommonProperties : UserControl
    {
        public CommonProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/CommonProperties.xaml");
        }
    }
}
