/*
 * Panel that loads its XAML, then in OnPostInit binds a fresh StepPanelViewModel as DataContext
 * and forwards each tree selection to it.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile
{
    public class StepPanel : UserControl
    {
        TreeView tree;
        ViewModels.StepPanelViewModel VM;
        public StepPanel()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/StepPanel.xaml");
        }
        /// <summary>
        /// Must run after construction; until then VM and tree are null and selection changes are
        /// not handled.
        /// </summary>
        public void OnPostInit()
        {
            VM = new ViewModels.StepPanelViewModel();
            tree = FindName("TreeView") as TreeView;
            DataContext = VM;
            tree.SelectedItemChanged += Tree_SelectedItemChanged;
        }
        private void Tree_SelectedItemChanged(object oldValue, object newValue)
        {
            // An item that is not an ALoadInfos becomes null here and is still passed on.
            var load = newValue as QuickSizeBO.ALoadInfos;
            VM.HandleLoadSelection(load);
        }
    }
}
