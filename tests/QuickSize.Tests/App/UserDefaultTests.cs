/*
 * Drives the user defaults screen through TheProgram. Each test signs up and logs in an account,
 * takes the UserDefaultViewModel, and moves between tabs by executing NavigateCommand, reading the
 * tab's view model from CurrentView.DataContext. From there the tests check navigation limits,
 * unit relabelling, validation banners, saving to the database, the password change and cancel.
 * xUnit builds a new instance for each test, so every test has its own TheProgram, which Dispose
 * tears down.
 */
using Assets.App.ViewModels.User;
using Assets.App.Views.Authentication;
using Assets.App.Views.Project;
using Assets.App.Views.User;
using Noesis;
using QuickSizeBO;
using QuicksizeDAL;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    public class UserDefaultTests : IDisposable
    {
        /// <summary>
        /// One program per test instance; xUnit creates the class again for each test and calls
        /// Dispose after it.
        /// </summary>
        private readonly TheProgram program = new TheProgram();
        private readonly UserDefaultViewModel defaults;

        public UserDefaultTests()
        {
            // a password whose stored (encrypted) form has no digit
            program.CreateAccount("jane01", "Turbine301");
            program.LogIn("jane01", "Turbine301");
            // Looked up only after LogIn, because the login lands on the defaults screen, as the
            // first test asserts with IsType<UserDefault>.
            defaults = program.ViewModel<UserDefaultViewModel>();
        }

        public void Dispose() => program.Dispose();

        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        private string Translation(string key) => Assets.App.Class.Traductions.GetTraduction(key);

        /// <summary>
        /// Sends the tab index as a string and casts the DataContext of the view it leads to. Per
        /// the casts below, 0 is the profile tab, 1 electrical, 2 engine and 3 site. A mismatched T
        /// throws InvalidCastException.
        /// </summary>
        private T Tab<T>(int index)
        {
            Execute(defaults, "NavigateCommand", index.ToString());
            return (T)defaults.CurrentView.DataContext;
        }

        /// <summary>
        /// Sets the four contact fields that the first submit reports as missing. Name and email
        /// already come from the account, so a profile filled this way submits through to Projects.
        /// </summary>
        private UserDefaultProfileViewModel FilledProfile()
        {
            UserDefaultProfileViewModel profile = Tab<UserDefaultProfileViewModel>(0);
            profile.CompanyName = "ACME";
            profile.JobTitle = "Engineer";
            profile.Telephone = "5551234";
            profile.ZipCode = "12345";
            return profile;
        }

        [Fact]
        public void The_six_tabs_show_the_user_and_its_default_profiles_and_navigate()
        {
            Assert.IsType<UserDefault>(program.CurrentView);
            Assert.Equal(("Jane", "jane@example.com"), (Tab<UserDefaultProfileViewModel>(0).FirstName, Tab<UserDefaultProfileViewModel>(0).Email));
            // On the first tab the column index is 1, and on the sixth it is 11; both fit 2 × tab
            // + 1. Prev is disabled only at the start and Next only at the end.
            Assert.Equal((1, false, true), (defaults.SelectedColumnIndex, defaults.PrevButtonEnabled, defaults.NextButtonEnabled));
            Assert.Equal(Data.User.CurrentUser.profile_electrical.voltage.id, Tab<UserDefaultElectricalViewModel>(1).Voltage.id);

            // The Tab call on the previous line left tab 1 selected, so "next" lands on tab 2, the
            // engine tab.
            Execute(defaults, "NavigateCommand", "next");
            Assert.IsType<UserDefaultEngineViewModel>(defaults.CurrentView.DataContext);
            Execute(defaults, "NavigateCommand", "5");
            Assert.IsType<UserDefaultOther>(defaults.CurrentView);
            Assert.Equal((11, true, false), (defaults.SelectedColumnIndex, defaults.PrevButtonEnabled, defaults.NextButtonEnabled));
            // "next" on the last tab does not wrap; the index stays 11.
            Execute(defaults, "NavigateCommand", "next");
            Assert.Equal(11, defaults.SelectedColumnIndex);
            // "prev" from tab 5 goes to tab 4, the requirements tab.
            Execute(defaults, "NavigateCommand", "prev");
            Assert.IsType<UserDefaultRequirementsViewModel>(defaults.CurrentView.DataContext);

            UserDefaultSiteViewModel site = Tab<UserDefaultSiteViewModel>(3);
            List<string> changed = new List<string>();
            site.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Unit "2" rewrites the site labels with metric units in their trailing parentheses
            // and raises PropertyChanged for them. Unit "1" brings back feet.
            Execute(program.Menu, "ChangeUnitCommand", "2");
            Assert.Equal(("(m)", "(°C)"), (site.ALTITUDE_LABEL[^3..], site.TEMP_LABEL[^4..]));
            Assert.Contains("ALTITUDE_LABEL", changed);
            Execute(program.Menu, "ChangeUnitCommand", "1");
            Assert.EndsWith("(ft)", site.ALTITUDE_LABEL);
        }

        [Fact]
        public void Invalid_profile_fields_show_their_errors()
        {
            // Banner is a (title, text) pair. An untouched profile fails on contact information
            // before any other check.
            Execute(defaults, "SubmitCommand");
            Assert.Equal(("Error", Translation("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")), program.Banner);

            UserDefaultProfileViewModel profile = FilledProfile();
            // With the contact fields filled, an email without an @ gives the format error
            // instead.
            profile.Email = "jane";
            Execute(defaults, "SubmitCommand");
            Assert.Equal(("Error", Translation("FRM_AUTH_CREATE_INCORRECT_MAIL_FORMAT")), program.Banner);
            profile.Email = "jane@example.com";
            // A one-letter last name brings back the contact error. A failed submit leaves the
            // screen on UserDefault.
            profile.LastName = "D";
            Execute(defaults, "SubmitCommand");
            Assert.Equal(("Error", Translation("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")), program.Banner);
            Assert.IsType<UserDefault>(program.CurrentView);
        }

        [Fact]
        public void Saving_stores_the_user_and_its_profiles_and_the_first_opening_goes_on_to_the_projects()
        {
            FilledProfile();
            Tab<UserDefaultEngineViewModel>(2).MaxLoad = 0.8;
            Tab<UserDefaultSiteViewModel>(3).Altitude = 2500;

            Execute(defaults, "SubmitCommand");
            // Waits for the switch to Projects before reading storage, so the save has finished.
            Until(() => program.CurrentView is Projects);

            // A new UserDAO reads the stored row, not the in-memory user.
            UserModel stored = new UserDAO().GetUserInfo(Data.User.CurrentUser.id);
            Assert.Equal(("ACME", "12345", 0.8, 2500.0), (stored.company_name, stored.zip_code, stored.profile_engine.max_load, stored.profile_site.altitude));
            // After the first successful save, the first-opening value reads 0.
            Assert.Equal(0, Data.User.GetUserFirstOpening());
        }

        [Fact]
        public void The_password_changes_only_with_the_old_one_and_the_next_login_needs_the_new_one()
        {
            FilledProfile();
            // Tab<T> is not used here because this tab's view, UserDefaultOther, is needed to
            // reach its password boxes by name.
            Execute(defaults, "NavigateCommand", "5");
            UserDefaultOther tab = Assert.IsType<UserDefaultOther>(defaults.CurrentView);
            ((PasswordBox)tab.FindName("txt_old_password")).Password = "wrong1234";
            ((PasswordBox)tab.FindName("txt_new_password")).Password = "newpass123";
            ((PasswordBox)tab.FindName("txt_new_password_confirm")).Password = "newpass123";
            // The rest of the profile is valid, so the banner comes from the wrong old password
            // alone.
            Execute(defaults, "SubmitCommand");
            Assert.Equal(("Error", Translation("FRM_USERDEFAULT_PASSWORD_ERROR")), program.Banner);

            ((PasswordBox)tab.FindName("txt_old_password")).Password = "Turbine301";
            // With the right old password, the submit saves and moves on to Projects;
            // disconnecting returns to the login for the next step.
            Execute(defaults, "SubmitCommand");
            Until(() => program.CurrentView is Projects);
            Execute(program.Menu, "DisconnectCommand");

            // Once changed, the old password is refused at login.
            program.LogIn("jane01", "Turbine301");
            Assert.Equal(("Error", Translation("FRM_AUTH_LOGIN_INCORRECT_PASSWORD")), program.Banner);
            // The new password logs straight into Projects, not the defaults screen seen after the
            // constructor's login.
            program.LogIn("jane01", "newpass123");
            Assert.IsType<Projects>(program.CurrentView);
        }

        [Fact]
        public void Cancel_restores_the_stored_values()
        {
            UserDefaultProfileViewModel profile = FilledProfile();
            UserDefaultEngineViewModel engine = Tab<UserDefaultEngineViewModel>(2);
            double maxLoad = engine.MaxLoad;
            engine.MaxLoad = 0.6;

            // Cancel reloads what is stored. The first name from the account stays, the company
            // name set only in memory goes back to null, and the max load returns to the value
            // read before the edit.
            Execute(defaults, "CancelCommand");

            Assert.Equal(("Jane", null, maxLoad), (profile.FirstName, profile.CompanyName, engine.MaxLoad));
        }
    }
}
