/*
 * Noesis user control for the side bar that binds a new SideBarViewModel on each Loaded event. It
 * shows the create-spec and additional-info buttons only while the web API is reachable.
 * OnPostInit looks up both buttons by name and applies the current status once. It then subscribes
 * the same handler to the web controller's update event so later changes are handled the same way.
 */
using Assets.App.ViewModels.Shared;
using Noesis;
using System;

namespace Assets.App.Views.Shared
{
    public class SideBar : Noesis.UserControl
    {
        private Button CreateSpecBtn;
        private Button AdditionalInfoBtn;

        public SideBar()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/SideBar.xaml");

            Loaded += SideBar_Loaded;
        }

        public void OnPostInit()
        {
            CreateSpecBtn = FindName("CreateSpecBtn") as Button;
            AdditionalInfoBtn = FindName("AdditionalInfoBtn") as Button;
            var WebController = Singleton<MainController>.Instance.GetController("WebController") as WebController;

            WebController_ChangeInternetStatusEvent(this, null);
            WebController.UpdateInternetStatusEvent += WebController_ChangeInternetStatusEvent;
        }

        private void SideBar_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = new SideBarViewModel();
        }

        private void WebController_ChangeInternetStatusEvent(object sender, EventArgs e)
        {
            var WebController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            var canPingWebAPI = WebController.canPingWebAPI;
            // Null means the status is not known yet, so both buttons keep their visibility.
            if(canPingWebAPI.HasValue)
            {
                AdditionalInfoBtn.Visibility = CreateSpecBtn.Visibility = canPingWebAPI.Value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

    }
}
