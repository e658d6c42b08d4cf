using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.App.ViewModels.User
{
    /// <summary>
    /// Edits the user's default site. Altitude and Temperature are shown in the current unit
    /// system, so their labels and values are rebuilt whenever the unit category changes.
    /// </summary>
    public class UserDefaultSiteViewModel : BaseViewModel
    {
        /// <summary>
        /// The countries
        /// </summary>
        private List<CountryModel> countries;

        /// <summary>
        /// The applications
        /// </summary>
        private List<ApplicationModel> applications;

        /// <summary>
        /// The unit categories
        /// </summary>
        private List<UnitCategoryModel> unitCategories;

        /// <summary>
        /// The country
        /// </summary>
        private CountryModel country;

        /// <summary>
        /// The application
        /// </summary>
        private ApplicationModel application;

        /// <summary>
        /// The unit category
        /// </summary>
        private UnitCategoryModel unitCategory;

        /// <summary>
        /// The altitude
        /// </summary>
        private double altitude;

        /// <summary>
        /// The temperature
        /// </summary>
        private double temperature;

        /// <summary>
        /// Built from a translation plus the current length unit in parentheses. It is set in
        /// ResetAndLoadUserData and on each unit category change.
        /// </summary>
        private string altitudeLabel;

        /// <summary>
        /// Built from a translation plus the current temperature unit in parentheses. It is updated
        /// at the same points as the altitude label.
        /// </summary>
        private string temperatureLabel;

        /// <summary>
        /// Frms the userdefault site country.
        /// </summary>
        /// <value>
        /// The frmu serdefault site country.
        /// </value>
        public string FRM_USERDEFAULT_SITE_COUNTRY
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_COUNTRY"); }
        }

        /// <summary>
        /// Frms the userdefault site application.
        /// </summary>
        /// <value>
        /// The frmu serdefault site application.
        /// </value>
        public string FRM_USERDEFAULT_SITE_APPLICATION
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_APPLICATION"); }
        }

        /// <summary>
        /// Frms the userdefault site unit category.
        /// </summary>
        /// <value>
        /// The frmu serdefault site unit category.
        /// </value>
        public string FRM_USERDEFAULT_SITE_UNIT_CATEGORY
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_UNIT_CATEGORY"); }
        }

        /// <summary>
        /// Gets the altitude.
        /// </summary>
        /// <value>The altitude.</value>
        public string ALTITUDE_LABEL
        {
            get
            {
                return altitudeLabel;
            }
            protected set
            {
                if (altitudeLabel != value)
                {
                    altitudeLabel = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the temperature.
        /// </summary>
        /// <value>The temperature.</value>
        public string TEMP_LABEL
        {
            get
            {
                return temperatureLabel;
            }
            protected set
            {
                if (temperatureLabel != value)
                {
                    temperatureLabel = value;
                    OnPropertyChanged();
                }
            }
        }

        // PROPERTIES
        /// <summary>
        /// Gets or sets the countries.
        /// </summary>
        /// <value>The countries.</value>
        public List<CountryModel> Countries
        {
            get
            {
                return countries;
            }
            set
            {
                if (countries != value)
                {
                    countries = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the applications.
        /// </summary>
        /// <value>The applications.</value>
        public List<ApplicationModel> Applications
        {
            get
            {
                return applications;
            }
            set
            {
                if (applications != value)
                {
                    applications = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit categories.
        /// </summary>
        /// <value>The unit categories.</value>
        public List<UnitCategoryModel> UnitCategories
        {
            get
            {
                return unitCategories;
            }
            set
            {
                if (unitCategories != value)
                {
                    unitCategories = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        public CountryModel Country
        {
            get
            {
                return country;
            }
            set
            {
                if (country != value)
                {
                    country = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        /// <value>The application.</value>
        public ApplicationModel Application
        {
            get
            {
                return application;
            }
            set
            {
                if (application != value)
                {
                    application = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the unit category.
        /// </summary>
        /// <value>The unit category.</value>
        public UnitCategoryModel UnitCategory
        {
            get
            {
                return unitCategory;
            }
            set
            {
                if (unitCategory != value)
                {
                    unitCategory = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the altitude.
        /// </summary>
        /// <value>The altitude.</value>
        public double Altitude
        {
            get
            {
                return altitude;
            }
            set
            {
                double newValue = value;
                // The 0 and 10000 bounds are the same whichever unit system is current. SetRange
                // receives newValue by ref, and the comparison uses what it leaves there.
                SetRange(ref newValue, 0, 10000);

                if (altitude != newValue)
                {
                    altitude = newValue;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        /// <value>The temperature.</value>
        public double Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                double newValue = value;
                // The -150 and 200 bounds apply unchanged in both Celsius and Fahrenheit.
                SetRange(ref newValue, -150, 200);

                if (temperature != newValue)
                {
                    temperature = newValue;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefaultSiteViewModel" /> class.
        /// </summary>
        public UserDefaultSiteViewModel()
        {
            // The handler converts whatever Altitude and Temperature hold when the event fires, so
            // it relies on those values being in the previous unit system.
            appEventController.UpdateUnitCategoryEvent += appEventController_UpdateUnitCategoryEvent;

            // countries
            Countries = dataController.Countries;

            // applications
            Applications = dataController.Load.Applications;

            // unit categories
            UnitCategories  = dataController.UnitCategories;

            //  Charge les données utilisateur
            ResetAndLoadUserData();
        }

        /// <summary>
        /// Handles the UpdateUnitCategoryEvent event of the appEventController control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void appEventController_UpdateUnitCategoryEvent(object sender, EventArgs e)
        {
            // Same label composition as in ResetAndLoadUserData. Keep the two in step.
            ALTITUDE_LABEL = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_ALTITUDE") + " (" + new UnitModel().GetLenghtLibelle(dataController.CurrentUnit) + ")";
            TEMP_LABEL = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP") + " (" + new UnitModel().GetTempLibelle(dataController.CurrentUnit) + ")";

            // Converts the values already shown into the newly selected system: toward meters and
            // Celsius when metric, toward feet and Fahrenheit otherwise. Each result passes back
            // through its setter's range.
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                Altitude = new UnitConverter().GetLenghtMeter(Altitude);
                Temperature = new UnitConverter().GetTempCelcius(Temperature);
            }
            else
            {
                Altitude = new UnitConverter().GetLenghtFeet(Altitude);
                Temperature = new UnitConverter().GetTempFahrenheit(Temperature);
            }
        }

        /// <summary>
        /// Resets the and load user datas.
        /// </summary>
        public void ResetAndLoadUserData()
        {
            // Each selection is matched by id against the loaded lists and becomes null when
            // nothing matches. The profile's country, application and unit category are read
            // without null checks.
            Country = Countries.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_site.country.id);
            Application = Applications.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_site.application.id);
            UnitCategory = UnitCategories.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_site.unit_category.id);
            // These setters apply their range to the loaded value before any conversion below, and
            // again to the converted result.
            Altitude = dataController.User.CurrentUser.profile_site.altitude;
            Temperature = dataController.User.CurrentUser.profile_site.max_ambiant_temp;

            // Same label composition as in the unit category handler. Keep the two in step.
            ALTITUDE_LABEL = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_ALTITUDE") + " (" + new UnitModel().GetLenghtLibelle(dataController.CurrentUnit) + ")";
            TEMP_LABEL = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP") + " (" + new UnitModel().GetTempLibelle(dataController.CurrentUnit) + ")";

            // Loaded values pass through the metric converters only when the current unit is
            // metric. Otherwise they are shown as loaded.
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                Altitude = new UnitConverter().GetLenghtMeter(Altitude);
                Temperature = new UnitConverter().GetTempCelcius(Temperature);
            }
        }
    }
}
