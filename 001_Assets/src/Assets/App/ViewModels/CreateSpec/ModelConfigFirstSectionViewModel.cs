/*
 * Backs the first section of a generator model configuration: the user picks electrical, fuel and
 * certification filters, and the view model loads the matching generators and lets the user choose
 * one. The constructor seeds every filter from the current project, or from the current user's
 * profile when there is no project. Each filter setter calls GetGenerators, which queries
 * GeneratorDAO only once all reference-type filters are set. It then collapses the results to one
 * entry per model and restores the previous model choice. Choosing a genset fills its kW,
 * alternator and starting-voltage fields and raises ChangeGensetEvent.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO;
using QuicksizeDAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.App.ViewModels.CreateSpec
{
    public class ModelConfigFirstSectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised from the Genset setter with null event args, after the dependent alternator and
        /// starting-voltage fields have been refreshed.
        /// </summary>
        public event EventHandler ChangeGensetEvent;

        private List<GeneratorModel> gensets;
        private GeneratorModel genset;

        private List<string> alternators;
        private string alternator;

        private List<int> startingVoltages;
        private int startingVoltage;

        private VoltageModel voltage;
        private Double? gensetKW;
        private int phase;
        private FrequencyModel frequency;
        private AltTempRiseDutyModel altTempRiseDuty;
        private FuelTypeModel fuelType;
        private GenericTranslatableString seismic;
        private GenericTranslatableString ul2200;
        private GenericTranslatableString epa;

        /// <summary>
        /// Each label property looks up its translation on every read, so a binding gets the
        /// current text; ALTERNATORS_LBL reads the key "ALTERNATORS", not its own name.
        /// </summary>
        public String GENERATOR_MODEL { get { return Traductions.GetTraduction("GENERATOR_MODEL"); } }
        public String MODEL_KW { get { return Traductions.GetTraduction("MODEL_KW"); } }
        public String fuel_type_title { get { return Traductions.GetTraduction("fuel_type_title"); } }
        public String frequency_title { get { return Traductions.GetTraduction("frequency_title"); } }
        public String FRM_USERDEFAULT_REQ_UL_2200 { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_UL_2200"); } }
        public String EPA_CERTIFIED_ENGINE { get { return Traductions.GetTraduction("EPA_CERTIFIED_ENGINE"); } }
        public String REQUIRED_IN_THE_USA { get { return Traductions.GetTraduction("REQUIRED_IN_THE_USA"); } }
        public String seismic_title { get { return Traductions.GetTraduction("seismic_title"); } }
        public String GENERATOR_VOLTAGE { get { return Traductions.GetTraduction("GENERATOR_VOLTAGE"); } }
        public String ALTERNATOR_PHASE { get { return Traductions.GetTraduction("ALTERNATOR_PHASE"); } }
        public String ALTERNATORS_LBL { get { return Traductions.GetTraduction("ALTERNATORS"); } }
        public String TEMP_RISE_DUTY { get { return Traductions.GetTraduction("TEMP_RISE_DUTY"); } }
        public String STARTING_VOLTAGE { get { return Traductions.GetTraduction("STARTING_VOLTAGE"); } }

        /// <summary>
        /// Lookup lists are read straight from dataController.Load on each access and are not
        /// cached here; the constructor matches profile values against them.
        /// </summary>
        public List<VoltageModel> Voltages
        {
            get
            {
                return dataController.Load.Voltages;
            }
        }

        public List<int> Phases
        {
            get
            {
                return dataController.Load.Phases;
            }
        }

        public List<FrequencyModel> Frequencies
        {
            get
            {
                return dataController.Load.Frequencies;
            }
        }

        public List<AltTempRiseDutyModel> AltTempRiseDuties
        {
            get
            {
                return dataController.Load.AltTempRiseDuties;
            }
        }

        public List<FuelTypeModel> FuelTypes
        {
            get
            {
                return dataController.Load.FuelTypes;
            }
        }

        /// <summary>
        /// Holds the entries keyed "REQUIRED" and "NOT_REQUIRED", shared by the Seismic, UL2200 and
        /// EPA selections.
        /// </summary>
        public List<GenericTranslatableString> RequiredOrNot
        {
            get
            {
                return dataController.Load.RequiredOrNot;
            }
        }

        /// <summary>
        /// One generator per model, filled by GetGenerators. It stays null until the first
        /// successful query.
        /// </summary>
        public List<GeneratorModel> Gensets
        {
            get { return gensets; }
            set
            {
                if (gensets != value)
                {
                    gensets = value;
                    OnPropertyChanged("Gensets");
                }
            }
        }

        /// <summary>
        /// Every generator of the filters, one per model and alternator
        /// </summary>
        public List<GeneratorModel> Generators { get; private set; }

        /// <summary>
        /// SetGeneratorProperties runs before the event fires, so handlers already see the new kW,
        /// alternators and starting voltages. Setting null still raises the event, but the
        /// dependent fields are left as they were.
        /// </summary>
        public GeneratorModel Genset
        {
            get { return genset; }
            set
            {
                if (genset != value)
                {
                    genset = value;
                    OnPropertyChanged("Genset");

                    SetGeneratorProperties();

                    if (ChangeGensetEvent != null)
                        ChangeGensetEvent(this, null);
                }
            }
        }

        public List<string> Alternators
        {
            get { return alternators; }
            set
            {
                if (alternators != value)
                {
                    alternators = value;
                    OnPropertyChanged("Alternators");
                }
            }
        }

        public string Alternator
        {
            get { return alternator; }
            set
            {
                if (alternator != value)
                {
                    alternator = value;
                    OnPropertyChanged("Alternator");
                }
            }
        }

        public List<int> StartingVoltages
        {
            get { return startingVoltages; }
            set
            {
                if (startingVoltages != value)
                {
                    startingVoltages = value;
                    OnPropertyChanged("StartingVoltages");
                }
            }
        }

        public int StartingVoltage
        {
            get { return startingVoltage; }
            set
            {
                if (startingVoltage != value)
                {
                    startingVoltage = value;
                    OnPropertyChanged("StartingVoltage");
                }
            }
        }

        /// <summary>
        /// Each filter setter below runs GetGenerators only when the value actually changes, so
        /// assigning the same value does not query again.
        /// </summary>
        public VoltageModel Voltage
        {
            get { return voltage; }
            set
            {
                if (voltage != value)
                {
                    voltage = value;
                    OnPropertyChanged("Voltage");

                    GetGenerators();
                }
            }
        }

        public Double? GensetKW
        {
            get { return gensetKW; }
            set
            {
                if (gensetKW != value)
                {
                    gensetKW = value;
                    OnPropertyChanged("GensetKW");
                }
            }
        }

        /// <summary>
        /// Phase is an int, so GetGenerators never treats it as unset; an unmatched profile phase
        /// becomes 0 and is passed to the query as is.
        /// </summary>
        public int Phase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;
                    OnPropertyChanged("Phase");

                    GetGenerators();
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

                    GetGenerators();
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

                    GetGenerators();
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

                    GetGenerators();
                }
            }
        }

        public GenericTranslatableString Seismic
        {
            get { return seismic; }
            set
            {
                if (seismic != value)
                {
                    seismic = value;
                    OnPropertyChanged("Seismic");

                    GetGenerators();
                }
            }
        }
        public GenericTranslatableString UL2200
        {
            get { return ul2200; }
            set
            {
                if (ul2200 != value)
                {
                    ul2200 = value;
                    OnPropertyChanged("UL2200");

                    GetGenerators();
                }
            }
        }
        public GenericTranslatableString EPA
        {
            get { return epa; }
            set
            {
                if (epa != value)
                {
                    epa = value;
                    OnPropertyChanged("EPA");

                    GetGenerators();
                }
            }
        }

        /// <summary>
        /// Filters are assigned in sequence, and each setter calls GetGenerators, but the query is
        /// skipped while any of the reference-type filters is null. With all profile values
        /// matched, the first real query happens on the last assignment, UL2200.
        /// </summary>
        public ModelConfigFirstSectionViewModel()
        {
            if (dataController.Project.CurrentProject == null)
            {
                // EPA counts as required only when the profile has a genset application with a
                // nonzero id; a null application or id 0 gives NOT_REQUIRED.
                EPA = (dataController.User.CurrentUser.profile_engine.genset_application == null || dataController.User.CurrentUser.profile_engine.genset_application.id == 0) ?
                RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");

                // FirstOrDefault leaves a filter null when the profile id has no match in the
                // lookup list, which keeps GetGenerators from querying.
                Voltage = Voltages.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.voltage.id);
                Phase = Phases.FirstOrDefault(x => x == dataController.User.CurrentUser.profile_electrical.phase);
                Frequency = Frequencies.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.frequency.id);
                AltTempRiseDuty = AltTempRiseDuties.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.alt_temp_rise_duty.id);
                FuelType = FuelTypes.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_engine.fuel_type.id);
                Seismic = dataController.User.CurrentUser.profile_requirements.seismic ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") :
                    RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                UL2200 = dataController.User.CurrentUser.profile_requirements.ul_2200 ?
                    RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            }
            else
            {
                EPA = (dataController.Project.CurrentProject.profile_engine.genset_application == null || dataController.Project.CurrentProject.profile_engine.genset_application.id == 0) ?
                RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");

                Voltage = Voltages.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.voltage.id);
                Phase = Phases.FirstOrDefault(x => x == dataController.Project.CurrentProject.profile_electrical.phase);
                Frequency = Frequencies.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.frequency.id);
                AltTempRiseDuty = AltTempRiseDuties.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.alt_temp_rise_duty.id);
                FuelType = FuelTypes.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_engine.fuel_type.id);
                Seismic = dataController.Project.CurrentProject.profile_requirements.seismic ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") :
                    RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                UL2200 = dataController.Project.CurrentProject.profile_requirements.ul_2200 ?
                    RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            }
            // Gensets is null here if no query could run, so an existing genset selection is
            // restored only after filters produced a list. Matching accepts either the same id or
            // the same model name.
            if (dataController.Project.CurrentGenset != null && Gensets != null)
            {
                Genset = Gensets.FirstOrDefault(x => x.id == dataController.Project.CurrentGenset.id || x.model == dataController.Project.CurrentGenset.model);
            }

            // Runs the query once more after the genset is restored. GetGenerators keeps the
            // current model, so the selection survives the reload.
            GetGenerators();
        }

        /// <summary>
        /// Rebuilds Generators and Gensets from the current filters and keeps the chosen model when
        /// it is still offered.
        /// </summary>
        private void GetGenerators()
        {
            // The model name is captured before the query, because assigning Gensets and then
            // Genset below replaces the current selection.
            string selectedGeneratorModel = Genset == null ? "" : Genset.model;

            if (Voltage != null && Frequency != null
                && FuelType != null && AltTempRiseDuty != null && UL2200 != null && Seismic != null && EPA != null)
            {
                // The country comes from the current user even when the filters came from a
                // project. The three requirement flags are true only for the "REQUIRED" key, and
                // the two literal arguments are passed unchanged on every call.
                Generators = new GeneratorDAO().GetAllGenerators(
                    dataController.User.CurrentUser.country.id, false, Voltage, Frequency, Phase,
                    FuelType, null, AltTempRiseDuty, UL2200.Key == "REQUIRED", Seismic.Key == "REQUIRED", EPA.Key == "REQUIRED");

                // Generators holds one row per model and alternator. Grouping by model keeps the
                // first row of each model, and sorting by model_kw lists them in rising kW order.
                // For example, rows A/alt1, A/alt2, B/alt1 give the gensets A and B.
                Gensets = Generators.GroupBy(x => x.model).Select(y => y.First()).OrderBy(x => x.model_kw).ToList();

                if(!string.IsNullOrEmpty(selectedGeneratorModel))
                {
                    // If the earlier model is missing from the new list, FirstOrDefault sets
                    // Genset to null. The Genset setter then still raises ChangeGensetEvent.
                    Genset = Gensets.FirstOrDefault(x => x.model.Equals(selectedGeneratorModel));
                }
            }
        }

        /// <summary>
        /// Fills the fields that depend on the chosen genset. It reads Generators, which
        /// GetGenerators fills, and the current Frequency.
        /// </summary>
        private void SetGeneratorProperties()
        {
            if (Genset == null)
                return;

            // The displayed kW is the genset's cstandby_130 value.
            GensetKW = Genset.cstandby_130;

            // The alternator choices come from every row in Generators with the same model, with
            // duplicates removed. The first one is preselected, or null if there are none.
            Alternators = Generators.Where(x => x.model.Equals(Genset.model)).Select(x => x.alternator).Distinct().ToList();
            Alternator = Alternators.FirstOrDefault();

            // Starting voltages depend on both the model and the frequency id. StartingVoltage
            // falls back to 0 when the list is empty, because FirstOrDefault on int returns 0.
            StartingVoltages = new QuickspecDAO().GetStartingVoltages(Genset.model, Frequency.id);
            StartingVoltage = StartingVoltages.FirstOrDefault();
        }
    }
}
