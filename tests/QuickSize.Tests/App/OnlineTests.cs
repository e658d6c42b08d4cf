/*
 * Drives the whole program against a local web API that TheProgram starts in online mode, and
 * checks what the web side and the local side each keep: accounts, password resets, project
 * upload, download, deletion and sending, server outages and mailed reports. xUnit builds a new
 * instance for each test, so each test gets its own TheProgram with a fresh data folder, and
 * Dispose tears it down. The helpers chain UI steps. CreateOnline fills and submits the account
 * form, LogInToProjects logs in and opens the project list, and AnswerDialog waits for a dialog
 * box and submits text to it. Web replies land on later frames, so checks that follow a web call
 * first wait with Until.
 */
using Assets.App.ViewModels.Authentication;
using Assets.App.ViewModels.Project;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.Authentication;
using Assets.App.Views.LoadProfile;
using Assets.App.Views.Project;
using Assets.App.Views.Shared;
using Assets.App.Views.User;
using Noesis;
using QuickSizeBO;
using QuicksizeDAL;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// With online set to true, TheProgram picks a free loopback port and starts the web API on
        /// it. It also waits until the program can ping that API before the test body runs.
        /// </summary>
        private readonly TheProgram program = new TheProgram(online: true);

        public void Dispose() => program.Dispose();

        /// <summary>
        /// The controller is looked up by name on each access rather than cached, so after a
        /// Restart it reads whatever MainController.Instance holds at that moment.
        /// </summary>
        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        private string Translation(string key) => Assets.App.Class.Traductions.GetTraduction(key);

        private SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        /// <summary>
        /// The dialog may only open after a web reply, so this waits for a DialogBox in the
        /// temporary view before writing the input and confirming with OKCommand.
        /// </summary>
        private void AnswerDialog(string input)
        {
            Until(() => program.Window.TempView is DialogBox);
            DialogBoxViewModel dialog = (DialogBoxViewModel)program.Window.TempView.DataContext;
            dialog.Input = input;
            Execute(dialog, "OKCommand");
        }

        private void CreateOnline(string login, string email)
        {
            CreateUserViewModel form = program.AccountForm(login, "secret123");
            form.Email = email;
            Execute(form, "SubmitCommand");
            Until(() => program.Banner != null);
        }

        private void LogInToProjects(string login, string password)
        {
            program.LogIn(login, password);
            // A fresh login can land on either UserDefault or Projects, so either is accepted
            // before the side bar opens the project list.
            Until(() => program.CurrentView is UserDefault || program.CurrentView is Projects);
            Execute(SideBar, "ProjectsCommand");
        }

        [Fact]
        public void An_online_account_is_created_on_the_web_and_locally_with_its_web_id()
        {
            CreateOnline("jane01", "jane@example.com");

            Assert.IsType<Login>(program.CurrentView);
            Assert.Equal(("Success", Translation("FRM_AUTH_LOGIN_ACCOUNT_CREATED").Replace("{0}", "jane01")), program.Banner);
            // The local user is found by login, and a positive id_web shows that the web id was
            // stored with it.
            UserModel local = new UserDAO().GetUserInfo(new UserDAO().GetUsersIDLoginPassword("jane01").Single().id);
            Assert.True(local.id_web > 0);

            // A second login with the same email is refused by the web. No local user with that
            // login is written, so the local record depends on the web accepting the account.
            CreateOnline("john01", "jane@example.com");
            Assert.Equal(("Error", Translation("FRM_AUTH_CREATE_EMAIL_ALREADY_EXISTS")), program.Banner);
            Assert.Empty(new UserDAO().GetUsersIDLoginPassword("john01"));
        }

        [Fact]
        public void An_account_made_offline_gets_its_web_account_when_it_logs_in_online()
        {
            // The test waits until the ping fails, so that CreateAccount takes the offline path
            // and the account exists only locally.
            program.StopWebApi();
            Until(() => program.Web.canPingWebAPI == false);
            program.CreateAccount("jane01", "secret123");
            program.StartWebApi();
            Until(() => program.Web.canPingWebAPI == true);

            program.LogIn("jane01", "secret123");
            // Logging in online gives the offline account a web id. The wait re-reads the local
            // record until id_web turns positive.
            Until(() => Data.User.CurrentUser != null && new UserDAO().GetUserInfo(Data.User.CurrentUser.id).id_web > 0);

            // users.json in the web API folder holds the web accounts, so the login appearing
            // there shows the account was created on the web.
            Assert.Contains("jane01", File.ReadAllText(Path.Combine(program.WebApiFolder, "users.json")));
        }

        [Fact]
        public void An_account_that_exists_only_on_the_web_logs_in_after_giving_its_email()
        {
            CreateOnline("jane01", "jane@example.com");
            program.Restart();
            // Deleting the local user database leaves the account only on the web. ClearAllPools
            // drops pooled SQLite connections to the old file before the next restart opens the
            // database again.
            File.Delete(Path.Combine(program.DataFolder, "UserData.db"));
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            program.Restart();
            Until(() => program.Web.canPingWebAPI == true);

            program.LogIn("jane01", "secret123");
            // An email that does not match the web account gives an error, and no user is logged
            // in.
            AnswerDialog("john@example.com");
            Until(() => program.Banner != null);
            Assert.Equal(("Error", Translation("FRM_PROJECTS_EMAIL_NOT_EXISTS")), program.Banner);

            program.LogIn("jane01", "secret123");
            AnswerDialog("jane@example.com");
            Until(() => Data.User.CurrentUser != null);
            Assert.Equal("jane@example.com", Data.User.CurrentUser.email);
            // The web id maps back to the current local id, so logging in created a local record
            // linked to the web account.
            Assert.Equal(Data.User.CurrentUser.id, new UserDAO().GetLocalIDFromWebID(Data.User.CurrentUser.id_web.Value));
        }

        [Fact]
        public void A_forgotten_password_is_reset_with_the_mailed_token()
        {
            CreateOnline("jane01", "jane@example.com");
            Execute(program.ViewModel<LoginViewModel>(), "ForgetPasswordCommand");
            ForgetPasswordViewModel forget = program.ViewModel<ForgetPasswordViewModel>();
            forget.Email = "nobody@example.com";
            Execute(forget, "SubmitCommand");
            Until(() => program.Banner != null);
            Assert.Equal(("Error", Translation("FRM_AUTH_MAIL_NOT_FOUND")), program.Banner);

            forget.Email = "jane@example.com";
            Execute(forget, "SubmitCommand");
            // A token that does not match is rejected and the dialog asks again. The real token is
            // then read from the newest mail in the outbox.
            AnswerDialog("000000");
            Until(() => program.Banner != null);
            Assert.Equal(("Error", Translation("FRM_AUTH_BAD_TOKEN")), program.Banner);
            AnswerDialog((string)program.Outbox.Last()["token"]);

            Until(() => program.CurrentView is ChangePassword);
            // The new password is typed into the view's PasswordBox controls, the same way
            // AccountForm fills the account form.
            ChangePassword view = (ChangePassword)program.CurrentView;
            ((PasswordBox)view.FindName("txt_new_password")).Password = "newpass123";
            ((PasswordBox)view.FindName("txt_new_password_confirm")).Password = "newpass123";
            Execute(program.ViewModel<ChangePasswordViewModel>(), "SubmitCommand");
            Until(() => program.CurrentView is Login);

            // Logging in with the new password shows that the reset took effect.
            program.LogIn("jane01", "newpass123");
            Until(() => Data.User.CurrentUser != null);
        }

        [Fact]
        public void Projects_are_uploaded_listed_downloaded_deleted_and_sent()
        {
            // john01 exists only so that his address is a known recipient when the project is
            // sent. The '+' in it and the '&' and '#' in the project name must survive the upload,
            // the listing and the mail.
            CreateOnline("john01", "john+qs@example.com");
            CreateOnline("jane01", "jane@example.com");
            LogInToProjects("jane01", "secret123");
            Execute(program.ViewModel<ProjectsViewModel>(), "CreateProjectCommand");
            ProjectsEditViewModel form = program.ViewModel<ProjectsEditViewModel>();
            form.Name = "R&D #1";
            Execute(form, "SaveProjectCommand");

            Execute(program.ViewModel<ProjectsViewModel>(), "UploadProjectCommand");
            // The upload asks for confirmation in the temporary view. The count of projects to
            // download is a string, so "1" is compared as text.
            Execute(program.Window.TempView.DataContext, "YesCommand");
            Until(() => program.Banner?.Item1 == "Success");
            Until(() => program.ViewModel<ProjectsViewModel>().NbAvailableDownloadProjects == "1");

            Execute(program.ViewModel<ProjectsViewModel>(), "DownloadProjectCommand");
            ProjectsDownloadViewModel downloads = program.ViewModel<ProjectsDownloadViewModel>();
            Until(() => downloads.ListProjectsInfos != null);
            ProjectInfoModel web = downloads.ListProjectsInfos.Single();
            Assert.Equal("R&D #1", web.name);
            Execute(downloads, "DownloadProjectCommand", web);
            Execute(program.Window.TempView.DataContext, "YesCommand");
            Until(() => program.CurrentView is Projects && Data.Project.CurrentProject != null);

            Execute(program.ViewModel<ProjectsViewModel>(), "SendProjectCommand");
            AnswerDialog("nobody@example.com");
            Until(() => program.Banner != null);
            // An unknown recipient gives a warning banner, not an error, and a known one gives
            // success. The newest mail then names john's address and the project.
            Assert.Equal(("Warning", Translation("FRM_PROJECTS_EMAIL_NOT_EXISTS")), program.Banner);
            Execute(program.ViewModel<ProjectsViewModel>(), "SendProjectCommand");
            AnswerDialog("john+qs@example.com");
            Until(() => program.Banner?.Item1 == "Success");
            Assert.Equal(("john+qs@example.com", "R&D #1"), ((string)program.Outbox.Last()["to"], (string)program.Outbox.Last()["body"]["projectname"]));

            Execute(SideBar, "ProjectsCommand");
            Execute(program.ViewModel<ProjectsViewModel>(), "DownloadProjectCommand");
            downloads = program.ViewModel<ProjectsDownloadViewModel>();
            Until(() => downloads.ListProjectsInfos != null);
            // The project is deleted on the web by its web id, and the reopened list is then
            // empty.
            Execute(downloads, "DeleteProjectCommand", web.id);
            Until(() => program.Banner?.Item1 == "Success");
            downloads = program.ViewModel<ProjectsDownloadViewModel>();
            Until(() => downloads.ListProjectsInfos != null);
            Assert.Empty(downloads.ListProjectsInfos);

            // Downloading the deleted project must fail with an error. The local project file is
            // read before and after to prove it was left unchanged.
            string local = File.ReadAllText(Data.Project.GetProjectPath());
            Execute(downloads, "DownloadProjectCommand", web);
            Execute(program.Window.TempView.DataContext, "YesCommand");
            Until(() => program.Banner?.Item1 == "Error");
            Assert.Equal(local, File.ReadAllText(Data.Project.GetProjectPath()));
        }

        [Fact]
        public void The_online_buttons_hide_while_the_server_is_down_and_show_again()
        {
            CreateOnline("jane01", "jane@example.com");
            LogInToProjects("jane01", "secret123");
            // Both buttons are captured once, so the checks below read the same control instances
            // as the server goes down and comes back.
            Button download = (Button)program.CurrentView.FindName("btn_download_project");
            Button createSpec = (Button)((SideBar)Player.Window.FindName("SideBar")).FindName("CreateSpecBtn");
            Assert.Equal(Visibility.Visible, download.Visibility);

            program.StopWebApi();
            // With the server stopped, a download attempt shows the no-internet error. The buttons
            // are then hidden on a later frame, which is why Until is used.
            Execute(program.ViewModel<ProjectsViewModel>(), "DownloadProjectCommand");
            Until(() => program.Banner?.Item1 == "Error");
            Assert.Equal(Translation("FRM_AUTH_CREATE_NO_INTERNET"), program.Banner?.Item2);
            Until(() => download.Visibility == Visibility.Collapsed);
            Assert.Equal(Visibility.Collapsed, createSpec.Visibility);
            Execute(SideBar, "ProjectsCommand");
            // A freshly opened project list also keeps the download button collapsed.
            Assert.Equal(Visibility.Collapsed, ((Button)program.CurrentView.FindName("btn_download_project")).Visibility);

            program.StartWebApi();
            // Once the web API runs again, the button reappears without any user action, and the
            // side bar button follows.
            Until(() => ((Button)program.CurrentView.FindName("btn_download_project")).Visibility == Visibility.Visible);
            Assert.Equal(Visibility.Visible, createSpec.Visibility);
        }

        [Fact]
        public void The_one_line_report_of_the_load_profile_is_mailed()
        {
            CreateOnline("jane01", "jane@example.com");
            LogInToProjects("jane01", "secret123");
            Execute(program.ViewModel<ProjectsViewModel>(), "CreateProjectCommand");
            program.ViewModel<ProjectsEditViewModel>().Name = "Plant 1";
            Execute(program.ViewModel<ProjectsEditViewModel>(), "SaveProjectCommand");
            Execute(SideBar, "LoadProfileCommand");

            Button report = (Button)program.CurrentView.FindName("ReportButton");
            Assert.Equal(Visibility.Visible, report.Visibility);
            // Clicking the one-line report button gives an info banner. It also mails the
            // account's address a body that contains the project name.
            report.PerformClick();
            Until(() => program.Banner?.Item1 == "Info");

            Newtonsoft.Json.Linq.JObject mail = program.Outbox.Last();
            Assert.Equal("jane@example.com", (string)mail["to"]);
            Assert.Contains("Plant 1", mail["body"].ToString());
        }
    }
}
