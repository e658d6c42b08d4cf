/*
 * Noesis user control that shows or hides its download, upload and send project buttons depending
 * on whether the web controller can reach the web API. OnPostInit looks up the three buttons by
 * name and applies the current status once. It then subscribes the same handler to the
 * controller's status event, so later changes are applied the same way. The handler uses the
 * button fields that OnPostInit fills, so OnPostInit has to run first.
 */
using Noesis;
using System;

namespace Assets.App.Views.Project
{
    public class Projects : Noesis.UserControl
    {
        private Button _btn_download_project;
        private Button _btn_upload_project;
        private Button _btn_send_project;

        public Projects()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Project/Projects.xaml");
        }

        public void OnPostInit()
        {
            _btn_download_project = FindName("btn_download_project") as Button;
            _btn_upload_project = FindName("btn_upload_project") as Button;
            _btn_send_project = FindName("btn_send_project") as Button;

            var WebController = Singleton<MainController>.Instance.GetController("WebController") as WebController;

            WebController_UpdateInternetStatusEvent(this, null);
            WebController.UpdateInternetStatusEvent += WebController_UpdateInternetStatusEvent;
        }

        private void WebController_UpdateInternetStatusEvent(object sender, EventArgs e)
        {
            var WebController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            var canPingWebAPI = WebController.canPingWebAPI;

            // A null status means reachability is not yet known, so all three buttons keep their
            // current visibility.
            if(canPingWebAPI.HasValue)
            {
                _btn_download_project.Visibility =
                _btn_upload_project.Visibility =
                _btn_send_project.Visibility = canPingWebAPI.Value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
