/*
 * These online tests cover the additional information screen and its choice of a distributor from
 * the current user's location. The constructor creates and logs in an account, waits for the user
 * defaults screen, fills the profile with a United States location and submits it. It then waits
 * for the projects screen, so every test starts logged in with a saved profile. Open enters the
 * screen from the side bar; NearestTo rewrites the user's country, zip code and state in memory
 * and then reopens the screen, so the distributor is chosen again for that place.
 */
using Assets.App.ViewModels.AdditionalInfos;
using Assets.App.ViewModels.User;
using Assets.App.Views.AdditionalInfos;
using Assets.App.Views.Project;
using Assets.App.Views.Shared;
using Assets.App.Views.User;
using Noesis;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    /// <summary>
    /// Additional information: the side bar shows it online; its request tabs show the nearest distributor
    /// </summary>
    public class AdditionalInfosTests : IDisposable
    {
        /// <summary>
        /// online: true makes the program reach the web API; after login in this mode the user
        /// defaults screen is shown.
        /// </summary>
        private readonly TheProgram program = new TheProgram(online: true);

        public AdditionalInfosTests()
        {
            program.CreateAccount("jane01", "secret123");
            program.LogIn("jane01", "secret123");
            // Navigation after login does not finish at once, so the test waits for UserDefault
            // before reading its view model.
            Until(() => program.CurrentView is UserDefault);
            UserDefaultViewModel defaults = program.ViewModel<UserDefaultViewModel>();
            // The profile form is the DataContext of the defaults screen's current sub-view; the
            // cast fails if another sub-view is showing.
            UserDefaultProfileViewModel profile = (UserDefaultProfileViewModel)defaults.CurrentView.DataContext;
            profile.CompanyName = "ACME";
            profile.JobTitle = "Engineer";
            profile.Telephone = "5551234";
            // Single throws if the list holds no country with this name, or more than one.
            profile.Country = profile.Countries.Single(c => c.name == "United States");
            profile.State = "GA";
            profile.ZipCode = "30309";
            Execute(defaults, "SubmitCommand");
            // Reaching Projects shows that the submit completed and the profile was saved.
            Until(() => program.CurrentView is Projects);
        }

        public void Dispose() => program.Dispose();

        /// <summary>
        /// The DataController is looked up again on each read, so the helpers always use the
        /// controller of the running program.
        /// </summary>
        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        /// <summary>
        /// The side bar is found by its name in the player's window, not through a view model.
        /// </summary>
        private SideBar SideBarView => (SideBar)Player.Window.FindName("SideBar");

        private AdditionalInfosViewModel Open()
        {
            Execute(SideBarView.DataContext, "AdditionalInformationsCommand");
            Assert.IsType<AdditionalInfos>(program.CurrentView);
            return program.ViewModel<AdditionalInfosViewModel>();
        }

        private string NearestTo(string country, string zipCode, string state)
        {
            // Only the in-memory current user is changed, without the defaults form; the test
            // relies on opening the screen to read these fields.
            Data.User.CurrentUser.country = Data.Countries.Single(c => c.name == country);
            Data.User.CurrentUser.zip_code = zipCode;
            Data.User.CurrentUser.state = state;
            // The distributor is read from the request-quote tab, which is the tab shown when the
            // screen opens.
            return ((RequestQuoteViewModel)Open().CurrentView.DataContext).Distributor.dist_1_name;
        }

        [Fact]
        public void The_request_tabs_show_the_distributor_nearest_to_the_zip_code_saved_in_the_user_defaults_in_the_United_States()
        {
            Assert.Equal(Visibility.Visible, ((Button)SideBarView.FindName("AdditionalInfoBtn")).Visibility);

            AdditionalInfosViewModel infos = Open();

            RequestQuote quote = Assert.IsType<RequestQuote>(infos.CurrentView);
            // The name comes from the tab's view model and the phone from the screen's own
            // Distributor, so both must hold the same row.
            Assert.Equal(("Peachtree Power", "404-555-0170"), (((RequestQuoteViewModel)quote.DataContext).Distributor.dist_1_name, infos.Distributor.dist_1_phone));
            // "1" jumps straight to the request-info tab, which must show the same distributor.
            Execute(infos, "NavigateCommand", "1");
            Assert.Equal("Peachtree Power", Assert.IsType<RequestInfosViewModel>(infos.CurrentView.DataContext).Distributor.dist_1_name);
        }

        [Fact]
        public void Canada_goes_by_state_other_countries_by_name_and_none_found_gives_the_first_United_States_row()
        {
            // Two Canadian zip codes with different states give different rows, so Canada goes by
            // state. France and Saudi Arabia match by country even with an empty state or zip
            // code. Brazil has no row and falls back to the first United States row.
            Assert.Equal("Énergie Saint-Laurent", NearestTo("Canada", "H2X 1Y4", "QC"));
            Assert.Equal("Northern Lights Power", NearestTo("Canada", "V6B 1A1", "BC"));
            Assert.Equal("Groupes Électrogènes de France", NearestTo("France", "69001", ""));
            Assert.Equal("Arabian Power Systems", NearestTo("Saudi Arabia", "", ""));
            Assert.Equal("Empire Power Systems", NearestTo("Brazil", "01000", ""));
        }

        [Fact]
        public void The_tabs_navigate_next_prev_and_by_number_with_their_buttons()
        {
            AdditionalInfosViewModel infos = Open();
            // The three tabs use column indexes 1, 3 and 5. Prev is disabled on the first tab and
            // Next on the last.
            Assert.Equal((1, false, true), (infos.SelectedColumnIndex, infos.PrevButtonEnabled, infos.NextButtonEnabled));

            Execute(infos, "NavigateCommand", "next");
            Assert.IsType<RequestInfos>(infos.CurrentView);
            Assert.Equal((3, true, true), (infos.SelectedColumnIndex, infos.PrevButtonEnabled, infos.NextButtonEnabled));
            Execute(infos, "NavigateCommand", "next");
            Execute(infos, "NavigateCommand", "next");
            Assert.IsType<TechnicalDocumentsViewModel>(infos.CurrentView.DataContext);
            Assert.Equal((5, true, false), (infos.SelectedColumnIndex, infos.PrevButtonEnabled, infos.NextButtonEnabled));

            Execute(infos, "NavigateCommand", "prev");
            Assert.IsType<RequestInfos>(infos.CurrentView);
            // "0" jumps back to the first tab; Prev there keeps it on the request quote with Prev
            // still disabled.
            Execute(infos, "NavigateCommand", "0");
            Execute(infos, "NavigateCommand", "prev");
            Assert.IsType<RequestQuote>(infos.CurrentView);
            Assert.Equal((1, false, true), (infos.SelectedColumnIndex, infos.PrevButtonEnabled, infos.NextButtonEnabled));
        }
    }
}
