/*
 * UserControl whose constructor loads the transformer properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class TransformerProperties : UserControl
    {
        public TransformerProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/TransformerProperties.xaml");
        }
    }
}
