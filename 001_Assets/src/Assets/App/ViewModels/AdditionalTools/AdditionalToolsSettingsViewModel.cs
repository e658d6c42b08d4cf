/*
 * Each of the six filter setters (voltage, phase, frequency, fuel type, application, duty) stores
 * its value, raises its change notice, copies the value into the parent's BaseAdditionalTools and
 * then calls FilterChanged. FilterChanged asks the parent to update its generators and, while a
 * fuel type is set there, to react to the fuel. The four report setters (project name, customer
 * name, customer contact, report unit) only store, notify and copy, without touching the filter.
 * The constructor fills every value through these setters, so the parent must be assigned before
 * anything else, and the parent's generators are updated once for each filter value that changes.
 */
using Assets.App.Class.MVVM;
using QuickSizeBO;
using System.Collections.Generic;
using System.Linq;

namespace Assets.App.ViewModels.AdditionalTools
{
    /// <summary>
    /// Onglet paramètres des outils complémentaires : le filtre des génératrices (projet ouvert, sinon défauts de
    /// l'utilisateur) et l'en-tête des rapports, gardés dans BaseAdditionalTools
    /// </summary>
    public class AdditionalToolsSettingsViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// Every setter dereferences this parent, which is why the constructor assigns it before
        /// any property.
        /// </summary>
        private AdditionalToolsViewModel parentVM;

        private VoltageModel voltage;
        /// <summary>
        /// Zero is both the initial value and what an unmatched phase yields, and the setter treats
        /// it as no change.
        /// </summary>
        private int phase;
        private FrequencyModel frequency;
        private FuelTypeModel fuelType;
        private GensetApplicationModel gensetApplication;
        private AltTempRiseDutyModel altTempRiseDuty;
        private string projectName;
        private string customerName;
        private string customerContact;
        private UnitCategoryModel reportUnit;

        #endregion

        #region Proprieties

        /// <summary>
        /// These lists are read from dataController on every get, and each selection below is
        /// picked from them by id, so a selected value is always one of the listed items or null.
        /// </summary>
        public List<VoltageModel> Voltages { get { return dataController.Load.Voltages; } }
        public List<int> Phases { get { return dataController.Load.Phases; } }
        public List<FrequencyModel> Frequencies { get { return dataController.Load.Frequencies; } }
        public List<FuelTypeModel> FuelTypes { get { return dataController.Load.FuelTypes; } }
        public List<GensetApplicationModel> GensetApplications { get { return dataController.Load.GensetApplications; } }
        public List<AltTempRiseDutyModel> AltTempRiseDuties { get { return dataController.Load.AltTempRiseDuties; } }
        public List<UnitCategoryModel> UnitCategories { get { return dataController.UnitCategories; } }

        public VoltageModel Voltage
        {
            get { return voltage; }
            set
            {
                if (voltage != value)
                {
                    voltage = value;
                    OnPropertyChanged("Voltage");
                    parentVM.BaseAdditionalTools.Voltage = value;
                    FilterChanged();
                }
            }
        }

        public int Phase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;
                    OnPropertyChanged("Phase");
                    parentVM.BaseAdditionalTools.Phase = value;
                    FilterChanged();
                }
            }
        }

        public FrequencyModel Frequency
        {
            get { return frequency; }
            set
            {
                if (frequency != value)
                {
                    frequency = value;
                    OnPropertyChanged("Frequency");
                    parentVM.BaseAdditionalTools.Frequency = value;
                    FilterChanged();
                }
            }
        }

        public FuelTypeModel FuelType
        {
            get { return fuelType; }
            set
            {
                if (fuelType != value)
                {
                    fuelType = value;
                    OnPropertyChanged("FuelType");
                    // The copy comes before FilterChanged because FilterChanged reads
                    // BaseAdditionalTools.FuelType; setting FuelType to null therefore still
                    // updates the gensets but skips FuelChanged.
                    parentVM.BaseAdditionalTools.FuelType = value;
                    FilterChanged();
                }
            }
        }

        public GensetApplicationModel GensetApplication
        {
            get { return gensetApplication; }
            set
            {
                if (gensetApplication != value)
                {
                    gensetApplication = value;
                    OnPropertyChanged("GensetApplication");
                    parentVM.BaseAdditionalTools.GensetApplication = value;
                    FilterChanged();
                }
            }
        }

        public AltTempRiseDutyModel AltTempRiseDuty
        {
            get { return altTempRiseDuty; }
            set
            {
                if (altTempRiseDuty != value)
                {
                    altTempRiseDuty = value;
                    OnPropertyChanged("AltTempRiseDuty");
                    parentVM.BaseAdditionalTools.AltTempRiseDuty = value;
                    FilterChanged();
                }
            }
        }

        public string ProjectName
        {
            get { return projectName; }
            set
            {
                if (projectName != value)
                {
                    projectName = value;
                    OnPropertyChanged("ProjectName");
                    // Report fields are not part of the generator filter, so FilterChanged is not
                    // called here.
                    parentVM.BaseAdditionalTools.ProjectName = value;
                }
            }
        }

        public string CustomerName
        {
            get { return customerName; }
            set
            {
                if (customerName != value)
                {
                    customerName = value;
                    OnPropertyChanged("CustomerName");
                    parentVM.BaseAdditionalTools.CustomerName = value;
                }
            }
        }

        public string CustomerContact
        {
            get { return customerContact; }
            set
            {
                if (customerContact != value)
                {
                    customerContact = value;
                    OnPropertyChanged("CustomerContact");
                    parentVM.BaseAdditionalTools.CustomerContact = value;
                }
            }
        }

        public UnitCategoryModel ReportUnit
        {
            get { return reportUnit; }
            set
            {
                if (reportUnit != value)
                {
                    reportUnit = value;
                    OnPropertyChanged("ReportUnit");
                    // The parent keeps the report unit under UnitCat.
                    parentVM.BaseAdditionalTools.UnitCat = value;
                }
            }
        }

        #endregion

        #region Constructor

        public AdditionalToolsSettingsViewModel(AdditionalToolsViewModel parentVM)
        {
            this.parentVM = parentVM;

            // Le projet ouvert, sinon les défauts de l'utilisateur
            ProjectModel project = dataController.Project.CurrentProject;
            UserModel user = dataController.User.CurrentUser;
            // All three profiles come from the same source, so a project's profiles are never
            // mixed with the user's defaults.
            ProfileElectricalModel electrical = project != null ? project.profile_electrical : user.profile_electrical;
            ProfileEngineModel engine = project != null ? project.profile_engine : user.profile_engine;
            ProfileSiteModel site = project != null ? project.profile_site : user.profile_site;

            // With no project open, the three report text fields stay null and their setters are
            // never called.
            if (project != null)
            {
                ProjectName = project.name;
                CustomerName = project.customer_name;
                CustomerContact = project.customer_contact;
            }
            // The site's unit category is used when set, otherwise dataController.CurrentUnit; the
            // match is by id, so an id absent from UnitCategories leaves ReportUnit null.
            ReportUnit = UnitCategories.FirstOrDefault(x => x.id == (site.unit_category ?? dataController.CurrentUnit).id);

            // FuelType is assigned last, so the FilterChanged calls from the earlier filter values
            // see whatever fuel type BaseAdditionalTools already held.
            Voltage = Voltages.FirstOrDefault(x => x.id == electrical.voltage.id);
            // If the profile's phase is not in Phases, FirstOrDefault returns 0 and the setter
            // ignores it as unchanged.
            Phase = Phases.FirstOrDefault(x => x == electrical.phase);
            Frequency = Frequencies.FirstOrDefault(x => x.id == electrical.frequency.id);
            AltTempRiseDuty = AltTempRiseDuties.FirstOrDefault(x => x.id == electrical.alt_temp_rise_duty.id);
            // Only genset_application may be null here; voltage, frequency, alt_temp_rise_duty and
            // fuel_type must be set in the chosen profiles.
            GensetApplication = engine.genset_application == null ? null : GensetApplications.FirstOrDefault(x => x.id == engine.genset_application.id);
            FuelType = FuelTypes.FirstOrDefault(x => x.id == engine.fuel_type.id);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Le carburant choisi dans l'onglet tuyauterie de gaz
        /// </summary>
        public void ChangeFuelType(int fuelId)
        {
            // An id not found in FuelTypes sets FuelType to null, which still calls FilterChanged
            // when a fuel was selected, but FuelChanged is then skipped.
            FuelType = FuelTypes.FirstOrDefault(x => x.id == fuelId);
        }

        /// <summary>
        /// Nouvelle liste de génératrices, reprise par chaque onglet
        /// </summary>
        private void FilterChanged()
        {
            // UpdateGensets runs on every filter change; FuelChanged follows only while
            // BaseAdditionalTools holds a fuel type.
            parentVM.UpdateGensets();
            if (parentVM.BaseAdditionalTools.FuelType != null)
            {
                parentVM.FuelChanged();
            }
        }

        #endregion
    }
}
