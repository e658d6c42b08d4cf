/*
 * UserControl whose constructor loads its ATS load properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class ATSLoadProperties : UserControl
    {
        public ATSLoadProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/ATSLoadProperties.xaml");
        }
    }
}
