using System.Reflection;
using Assets.App.Class.MVVM;
using Assets.App.ViewModels.Authentication;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.Authentication;
using Assets.App.Views.Shared;
using Assets.App.ViewModels;
using Noesis;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickSize.Tests.App
{
    /// <summary>
    /// The program started by the player in a new persistent data folder, offline (QUICKSIZE_WEBAPI unset)
    /// </summary>
    public class TheProgram : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder per instance keeps tests from sharing stored data. Player,
        /// MainController and WEBAPIURL are static, which is why test parallelization is turned off
        /// for the assembly.
        /// </summary>
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "quicksize-app-" + Guid.NewGuid().ToString("N"));

        private Microsoft.AspNetCore.Builder.WebApplication webApi;
        private int webApiPort;

        /// <summary>
        /// Online: the web API stand-in runs on a free loopback port and QUICKSIZE_WEBAPI points at it
        /// </summary>
        public TheProgram(bool online = false)
        {
            if (online)
            {
                // Port 0 lets the OS pick a free loopback port. The listener is stopped so the web
                // API can bind that port itself.
                System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                webApiPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                StartWebApi();
                WebController.WEBAPIURL = "http://127.0.0.1:" + webApiPort + "/";
            }
            Player.Start(DataFolder);
            Frames();
            // Wait for a successful ping, or the program would still behave as offline.
            if (online)
                Until(() => Web.canPingWebAPI == true);
        }

        public string WebApiFolder => Path.Combine(DataFolder, "webapi");

        /// <summary>
        /// Changes the genset database of the program's data folder
        /// </summary>
        public void GensetSql(string command)
        {
            // This is the genset database inside this program's data folder, not a shared one.
            using (Microsoft.Data.Sqlite.SqliteConnection genset = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(DataFolder, "GensetData.db")))
            {
                genset.Open();
                new Microsoft.Data.Sqlite.SqliteCommand(command, genset).ExecuteNonQuery();
            }
        }

        public WebController Web => (WebController)MainController.Instance.GetController("WebController");

        public void StartWebApi() => webApi = QuickSize.WebApi.WebApiServer.Start(webApiPort, WebApiFolder);

        public void StopWebApi()
        {
            // Stop comes before dispose, and both are awaited synchronously because callers are
            // synchronous.
            webApi.StopAsync().Wait();
            webApi.DisposeAsync().AsTask().Wait();
            webApi = null;
        }

        /// <summary>
        /// The mails that the web API wrote, oldest first
        /// </summary>
        public List<Newtonsoft.Json.Linq.JObject> Outbox =>
            Directory.Exists(Path.Combine(WebApiFolder, "outbox"))
                ? Directory.GetFiles(Path.Combine(WebApiFolder, "outbox")).OrderBy(f => f).Select(f => Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(f))).ToList()
                : new List<Newtonsoft.Json.Linq.JObject>();

        public void Restart()
        {
            Player.Stop();
            // The same data folder is reused, so stored users and projects survive the restart.
            Player.Start(DataFolder);
            Frames();
        }

        public void Dispose()
        {
            Player.Stop();
            // WEBAPIURL is static. Resetting it keeps the next program in the run offline.
            WebController.WEBAPIURL = null;
            if (webApi != null) StopWebApi();
            // Pooled SQLite connections keep the database file open, which would make the folder
            // delete fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(DataFolder, true);
        }

        public MainWindowViewModel Window => (MainWindowViewModel)Player.Window.DataContext;

        public UserControl CurrentView => Window.CurrentView;

        /// <summary>
        /// The cast throws when the current view has a different model, which makes it serve as an
        /// assertion.
        /// </summary>
        public T ViewModel<T>() => (T)Window.CurrentView.DataContext;

        public static void Frames(int count = 3) => Player.Frames(count);

        /// <summary>
        /// Runs frames until the condition holds (web callbacks arrive on a later frame), 30 s at most
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (!condition() && DateTime.UtcNow < end)
            {
                Player.Frames(1);
                Thread.Sleep(5);
            }
            // The condition is checked once more after the deadline, so one that just became true
            // still passes.
            Assert.True(condition(), "the program did not get there in time");
        }

        /// <summary>
        /// Runs a view model's command as its view would, then lets the frames run
        /// </summary>
        public static void Execute(object viewModel, string command, object parameter = null)
        {
            ((DelegateCommand)viewModel.GetType().GetProperty(command).GetValue(viewModel)).Execute(parameter);
            Frames();
        }

        public UserMenuViewModel Menu => (UserMenuViewModel)((UserMenu)Player.Window.FindName("UserMenu")).DataContext;

        /// <summary>
        /// From Login, through the terms of use, to the account form filled in as the user would
        /// </summary>
        public CreateUserViewModel AccountForm(string login, string password, string confirm = null)
        {
            // This must start from the Login view.
            Execute(ViewModel<LoginViewModel>(), "CreateUserCommand");
            Assert.IsType<TermsOfUse>(CurrentView);
            Execute(ViewModel<TermsOfUseViewModel>(), "SubmitCommand");
            CreateUser view = Assert.IsType<CreateUser>(CurrentView);
            CreateUserViewModel form = ViewModel<CreateUserViewModel>();
            form.Login = login;
            ((PasswordBox)view.FindName("txt_password")).Password = password;
            ((PasswordBox)view.FindName("txt_password_confirm")).Password = confirm ?? password;
            // The report tests expect mail to this address.
            form.Email = "jane@example.com";
            form.FirstName = "Jane";
            form.LastName = "Doe";
            return form;
        }

        public void CreateAccount(string login, string password)
        {
            Execute(AccountForm(login, password), "SubmitCommand");
            // Account creation ends by returning to Login, possibly after a web round trip.
            Until(() => CurrentView is Login);
        }

        public void LogIn(string login, string password)
        {
            LoginViewModel vm = ViewModel<LoginViewModel>();
            vm.UserName = login;
            // The password is passed in a PasswordBox as the command parameter rather than set on
            // the view model.
            Execute(vm, "ConnectionCommand", new PasswordBox { Password = password });
        }

        /// <summary>
        /// The banner shown, as (kind, text), or null
        /// </summary>
        public (string, string)? Banner
        {
            get
            {
                MainWindowViewModel w = Window;
                // Only one banner is reported, in this order: error, warning, success, info.
                if (w.DisplayError == Visibility.Visible) return ("Error", w.Error);
                if (w.DisplayWarning == Visibility.Visible) return ("Warning", w.Warning);
                if (w.DisplaySuccess == Visibility.Visible) return ("Success", w.Success);
                if (w.DisplayInfo == Visibility.Visible) return ("Info", w.Info);
                return null;
            }
        }

        /// <summary>
        /// Every text that a view model's translated properties give
        /// </summary>
        public static IEnumerable<string> Texts(object viewModel) =>
            viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 && p.Name.ToUpperInvariant() == p.Name)
                .Select(p => (string)p.GetValue(viewModel));
    }
}
