/*
 * UserControl whose constructor loads the group properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class GroupProperties : UserControl
    {
        public GroupProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/GroupProperties.xaml");
        }
    }
}
