/*
 * Noesis user control that lists gensets from a SelectGensetViewModel, scrolls the list to the
 * optimum entry, and hides the report button while the web API is unreachable. The constructor
 * that takes a view model subscribes to the view model's optimum event. It also runs the same
 * scroll when the control's Loaded event fires. OnPostInit finds the list and the button by name,
 * applies the current internet status once, and then subscribes to status updates.
 */
using Assets.App.Class;
using Assets.App.ViewModels.SelectGenset;
using Noesis;
using System;
using System.Linq;

namespace Assets.App.Views.SelectGenset
{
    public class SelectGenset : Noesis.UserControl
    {
        private ListView gensetList;
        private Button reportBtn;
        private SelectGensetViewModel vm;

        public SelectGenset()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/SelectGenset/SelectGenset.xaml");
        }

        public SelectGenset(SelectGensetViewModel VM)
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/SelectGenset/SelectGenset.xaml");
            Loaded += SelectGenset_Loaded;
            vm = VM;
            VM.OptimumGensetEvent += OptimumGenset;
        }

        private void SelectGenset_Loaded(object sender, RoutedEventArgs e)
        {
            OptimumGenset(this, null);
        }

        public void OnPostInit()
        {
            gensetList = FindName("GensetList") as ListView;
            reportBtn = FindName("ReportBtn") as Button;
            
            var WebController = Singleton<MainController>.Instance.GetController("WebController") as WebController;

            WebController_UpdateInternetStatusEvent(this, null);
            WebController.UpdateInternetStatusEvent += WebController_UpdateInternetStatusEvent;
        }

        private void WebController_UpdateInternetStatusEvent(object sender, EventArgs e)
        {
            var WebController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            var canPingWebAPI = WebController.canPingWebAPI;
            // A null status leaves the report button as it is.
            if (canPingWebAPI.HasValue)
            {
                reportBtn.Visibility = canPingWebAPI.Value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void OptimumGenset(object sender, EventArgs e)
        {
            // Picks the first item whose Acceptance equals the translated optimum label. If no
            // item matches, FirstOrDefault returns null, and that null is what gets passed to
            // ScrollIntoView.
            var NewSelectedItem = vm.GensetItems.FirstOrDefault(x => x.Acceptance == Traductions.GetTraduction("OPTIMUM_GENERATOR"));
            gensetList.ScrollIntoView(NewSelectedItem);
            gensetList.Focus();
        }

    }
}
