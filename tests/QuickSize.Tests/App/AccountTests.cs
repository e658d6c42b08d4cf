/*
 * These tests drive the login and account screens through a fresh TheProgram for each test and
 * check what the user would see afterwards. Each test runs commands on view models or the menu by
 * name. It then checks the current view, the banner as a (kind, text) pair, and state read from
 * the DataController that MainController looks up by name. Expected texts come from
 * Traductions.GetTraduction, so the assertions follow the current language rather than fixed
 * wording. Most login tests first call CreateAccount and then LogIn.
 */
using Assets.App.ViewModels.Authentication;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.Authentication;
using Assets.App.Views.Shared;
using Noesis;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    /// <summary>
    /// xUnit builds a new instance for every test and calls Dispose after it, so no test sees
    /// another test's program, account or files.
    /// </summary>
    public class AccountTests : IDisposable
    {
        private readonly TheProgram program = new TheProgram();

        public void Dispose() => program.Dispose();

        [Fact]
        public void The_program_starts_on_login_with_its_texts_and_no_banner()
        {
            Assert.IsType<Login>(program.CurrentView);
            // Fails if any login text returned by Texts, or any fuel type translation loaded by
            // the DataController, contains the substring "NOT_".
            Assert.All(Texts(program.ViewModel<LoginViewModel>()), text => Assert.DoesNotContain("NOT_", text));
            // The controller is fetched by its string name and cast, so a wrong name or controller
            // type fails here, before any assertion runs.
            DataController data = (DataController)MainController.Instance.GetController("DataController");
            Assert.All(data.Load.FuelTypes, fuel => Assert.DoesNotContain("NOT_", fuel.traduction));
            // At start no banner is shown and the main menu stays collapsed; it only becomes
            // visible after a login.
            Assert.Null(program.Banner);
            Assert.Equal(Visibility.Collapsed, program.Menu.MainVisibility);
        }

        [Fact]
        public void A_local_account_is_created_when_the_web_api_is_unreachable_and_its_login_is_remembered()
        {
            // The program is built without online: true, so account creation takes the no-internet
            // path: it stays on Login and shows the Success banner with the no-internet text.
            program.CreateAccount("jane01", "secret123");

            Assert.IsType<Login>(program.CurrentView);
            Assert.Equal(("Success", Assets.App.Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")), program.Banner);
            // After a restart the login field is filled with the last created login, which shows
            // that the value outlives the program instance.
            program.Restart();
            Assert.Equal("jane01", program.ViewModel<LoginViewModel>().UserName);
        }

        /// <summary>
        /// Each row breaks one rule: a two-letter login, a six-character password, or a
        /// confirmation that differs by one digit. In every case the form stays on CreateUser and
        /// shows that rule's error.
        /// </summary>
        [Theory]
        [InlineData("ja", "secret123", "secret123", "FRM_AUTH_LOGIN_INCORRECT_LOGIN_FORMAT")]
        [InlineData("jane01", "secret", "secret", "FRM_AUTH_LOGIN_INCORRECT_PASSWORD_FORMAT")]
        [InlineData("jane01", "secret123", "secret124", "FRM_AUTH_CREATE_INCORRECT_CONFIRM_PASSWORD")]
        public void An_invalid_account_form_shows_its_error(string login, string password, string confirm, string error)
        {
            Execute(program.AccountForm(login, password, confirm), "SubmitCommand");

            Assert.IsType<CreateUser>(program.CurrentView);
            Assert.Equal(("Error", Assets.App.Class.Traductions.GetTraduction(error)), program.Banner);
        }

        [Fact]
        public void An_invalid_mail_or_name_and_an_existing_login_show_their_error()
        {
            // One form is reused. The first submit has only a bad mail; the second fixes the mail
            // but puts a digit in the first name, so each submit trips exactly one rule.
            CreateUserViewModel form = program.AccountForm("jane01", "secret123");
            form.Email = "jane";
            Execute(form, "SubmitCommand");
            // Only the text is compared here; a null banner gives null and fails the assertion.
            Assert.Equal(Assets.App.Class.Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_MAIL_FORMAT"), program.Banner?.Item2);
            form.Email = "jane@example.com";
            form.FirstName = "J4ne";
            Execute(form, "SubmitCommand");
            Assert.Equal(Assets.App.Class.Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION"), program.Banner?.Item2);

            // Cancelling leaves the form before the same login is created for real. The next form
            // with another password then hits the existing-account check.
            Execute(form, "CancelCommand");
            program.CreateAccount("jane01", "secret123");
            Execute(program.AccountForm("jane01", "other1234"), "SubmitCommand");
            Assert.Equal(("Error", Assets.App.Class.Traductions.GetTraduction("FRM_AUTH_CREATE_EXISTING_ACCOUNT")), program.Banner);
        }

        [Fact]
        public void A_new_account_logs_in_offline_asks_for_its_defaults_and_logs_out()
        {
            program.CreateAccount("jane01", "secret123");

            program.LogIn("jane01", "secret123");

            DataController data = (DataController)MainController.Instance.GetController("DataController");
            Assert.Equal("jane01", data.User.CurrentUser.login);
            // The first-opening value equals the new user's id, which is how this test sees that
            // the user defaults are still to be asked.
            Assert.Equal(data.User.CurrentUser.id, data.User.GetUserFirstOpening());
            Assert.Equal(Visibility.Visible, program.Menu.MainVisibility);
            Assert.Equal("Jane Doe", program.Menu.UserName);

            // Disconnecting returns to Login, clears CurrentUser and collapses the menu again.
            Execute(program.Menu, "DisconnectCommand");
            Assert.IsType<Login>(program.CurrentView);
            Assert.Null(data.User.CurrentUser);
            Assert.Equal(Visibility.Collapsed, program.Menu.MainVisibility);
        }

        /// <summary>
        /// The rows are a wrong password, an unknown login, a bad login format and a five-character
        /// password. Each one leaves the user on Login with its own error.
        /// </summary>
        [Theory]
        [InlineData("jane01", "wrong1234", "FRM_AUTH_LOGIN_INCORRECT_PASSWORD")]
        [InlineData("nobody", "secret123", "FRM_AUTH_LOGIN_UNKNOWN_LOGIN")]
        [InlineData("j!", "secret123", "FRM_AUTH_LOGIN_INCORRECT_LOGIN_FORMAT")]
        [InlineData("jane01", "short", "FRM_AUTH_LOGIN_INCORRECT_PASSWORD_FORMAT")]
        public void A_failed_login_shows_its_error(string login, string password, string error)
        {
            program.CreateAccount("jane01", "secret123");

            program.LogIn(login, password);

            Assert.IsType<Login>(program.CurrentView);
            Assert.Equal(("Error", Assets.App.Class.Traductions.GetTraduction(error)), program.Banner);
        }

        [Fact]
        public void The_user_manual_opens_its_pages_and_closes_back_to_login()
        {
            // The help command sits on the window's view model, not on the login one, and it opens
            // the manual as a GenericDocument.
            Execute(program.Window, "HelpCommand");

            GenericDocument manual = Assert.IsType<GenericDocument>(program.CurrentView);
            // Cast<Image> throws if any child of the "Stack" panel is not an Image, so this also
            // checks that every page is an image.
            Assert.NotEmpty(((StackPanel)manual.FindName("Stack")).Children.Cast<Image>());
            Execute(program.ViewModel<GenericDocumentViewModel>(), "CancelCommand");
            Assert.IsType<Login>(program.CurrentView);
        }

        [Fact]
        public void The_terms_of_use_show_their_pages_and_cancel_back_to_login()
        {
            // Asking to create a user from Login first shows the terms of use; cancelling them
            // goes back to Login, not to the account form.
            Execute(program.ViewModel<LoginViewModel>(), "CreateUserCommand");

            Assert.NotEmpty(((StackPanel)program.CurrentView.FindName("Stack")).Children.Cast<Image>());
            Execute(program.ViewModel<TermsOfUseViewModel>(), "CancelCommand");
            Assert.IsType<Login>(program.CurrentView);
        }

        [Fact]
        public void The_terms_of_use_document_opens_from_the_account_form()
        {
            // A fake xdg-open script is written into a "bin" folder under the test data folder. It
            // writes its first argument to opened.txt, so the test can read which path the app
            // asked to open.
            string bin = Path.Combine(program.DataFolder, "bin"), opened = Path.Combine(program.DataFolder, "opened.txt");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            // The script needs the user execute bit to run; SetUnixFileMode works only on
            // Unix-like systems.
            File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the fake folder first in PATH makes it win over any real xdg-open.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Execute(program.AccountForm("jane01", "secret123"), "TermsOfUseCommand");
                // The opener runs as a separate process, so the test waits for the file to appear
                // instead of reading it at once.
                Until(() => File.Exists(opened));
            }
            finally
            {
                // PATH is restored in finally so that a failing wait does not leave the fake
                // opener in place for later tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // Trim removes the newline that echo adds after the path.
            Assert.EndsWith("StreamingAssets/TermsOfUse.pdf", File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void Another_language_or_unit_system_from_the_user_menu_becomes_current_and_is_announced()
        {
            DataController data = (DataController)MainController.Instance.GetController("DataController");
            AppEventController events = (AppEventController)MainController.Instance.GetController("AppEventController");
            // The counters record how many times each event is raised, so a duplicate raise would
            // show as 2.
            int languageEvents = 0, unitEvents = 0;
            events.UpdateLanguageEvent += (s, e) => languageEvents++;
            events.UpdateUnitCategoryEvent += (s, e) => unitEvents++;

            // Commands with a parameter receive it as a string: the language code "fr" and the
            // unit id "2".
            Execute(program.Menu, "ChangeLanguageCommand", "fr");
            Execute(program.Menu, "ChangeUnitCommand", "2");

            Assert.Equal(("fr", 1), (data.CurrentLanguage.iso_two_letters, languageEvents));
            Assert.Equal((2, 1), (data.CurrentUnit.id, unitEvents));
            // Both new choices end up at position 1 in their menu lists.
            Assert.Equal((1, 1), (program.Menu.SelectedLanguagePos, program.Menu.SelectedUnitPos));
        }

        [Fact]
        public void A_field_tooltip_shows_its_info_banner()
        {
            // The parameter is the field key. The Info banner shows the login view model's
            // property of the same name, so the key and the property must match.
            Execute(program.ViewModel<LoginViewModel>(), "ToolTipCommand", "FRM_AUTH_LOGIN_LOGIN");

            Assert.Equal(("Info", program.ViewModel<LoginViewModel>().FRM_AUTH_LOGIN_LOGIN), program.Banner);
        }
    }
}
