/*
 * Holds the shared, bindable state of one electrical load: name, quantity, connection, voltage,
 * load factor, calculation result and current harmonics. Change notices go out through a single
 * private delegate so bound views stay in sync. Setters compare before assigning, so writing an
 * equal value neither notifies nor recalculates. The setters for quantity, load_connection,
 * voltage and LoadFactor also pass the whole load and the project settings to
 * LoadCalculation.Calculate. Display strings for a load list are built on read from the concrete
 * runtime type and the current result. Clone makes a memberwise copy with fresh connection and
 * voltage lists, and subclasses call CloneHarmonics to give the copy its own result, subscribers
 * and harmonic objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace QuickSizeBO
{
    /// <summary>
    /// Abstract base for load kinds; the view model and project settings given at construction are
    /// the context that later recalculations run against.
    /// </summary>
    public abstract class ALoadInfos : INotifyPropertyChanged
    {
        #region private/protected fields
        protected IViewModel viewModel;
        /// <summary>
        /// Protected so subclass setters can pass the same settings to LoadCalculation.Calculate;
        /// SetProjectModel can swap it later.
        /// </summary>
        protected ProjectModel _projectSettings;
        private string _name;
        private string _description;
        private int _step;
        private bool _threePhase;
        private bool showLoadFactor;

        private ObservableCollection<LoadConnectionModel> _loadConnections;
        private LoadConnectionModel _load_connection;

        private ObservableCollection<VoltageModel> _voltages;
        private VoltageModel _voltage;

        /// <summary>
        /// Backing field of CurrentHarmonics; code here assigns through the property instead, so a
        /// replacement raises a notification.
        /// </summary>
        protected ObservableCollection<IndividualCurrentHarmonic> Coll_individual_current_harmonics;
        private CalculationResult _calculation_result;
        private IndividualCurrentHarmonic[] _individual_current_harmonics;
        private string _ithd;
        /// <summary>
        /// Starts at 0, below the 0.25 floor that the LoadFactor setter enforces, until a value is
        /// first assigned.
        /// </summary>
        private double loadFactor;
        #endregion

        #region public(s) field(s)
        public int id { get; set; }
        public IViewModel GetViewModel()
        {
            return viewModel;
        }

        public void SetViewModel(IViewModel VM)
        {
            viewModel = VM;
        }
        public ProjectModel GetProjectModel()
        {
            return _projectSettings;
        }

        /// <summary>
        /// Replacing the settings does not recalculate; the next setter that calls
        /// LoadCalculation.Calculate uses the new settings.
        /// </summary>
        public void SetProjectModel(ProjectModel PJ)
        {
            _projectSettings = PJ;
        }
        #endregion

        /// <summary>
        /// Construct ALoadInfos
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="projectSettings"></param>
        public ALoadInfos(IViewModel vm, ProjectModel projectSettings)
        {
            viewModel = vm;
            _projectSettings = projectSettings;
        }
        #region public properties
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }

        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("description");
                }
            }
        }
        public int step
        {
            get
            {
                return _step;
            }
            set
            {
                if (_step != value)
                {
                    _step = value;
                    OnPropertyChanged("step");
                }
            }
        }

        #region quantity
        /// <summary>
        /// Defaults to one unit; PowerLabel divides the running kW by this count.
        /// </summary>
        private int _quantity = 1;
        public int quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                // The notification comes before the recalculation, so a handler of "quantity" runs
                // before Calculate does.
                if (_quantity != value)
                {
                    _quantity = value;
                    OnPropertyChanged("quantity");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        #endregion

        public bool threePhase
        {
            get
            {
                return _threePhase;
            }
            set
            {
                if (_threePhase != value)
                {
                    _threePhase = value;
                    OnPropertyChanged("threePhase");
                }
            }
        }
        public bool ShowLoadFactor
        {
            get
            {
                return showLoadFactor;
            }
            set
            {
                if (showLoadFactor != value)
                {
                    showLoadFactor = value;
                    OnPropertyChanged("ShowLoadFactor");
                };
            }
        }

        public ObservableCollection<LoadConnectionModel> LoadConnections
        {
            get
            {
                return _loadConnections;
            }
            set
            {
                if (_loadConnections != value)
                {
                    _loadConnections = value;
                    OnPropertyChanged("LoadConnections");
                }
            }
        }

        public LoadConnectionModel load_connection
        {
            get
            {
                return _load_connection;
            }
            set
            {
                // Null is ignored rather than stored, so once a connection is chosen this setter
                // cannot clear it.
                if (_load_connection != value && value != null)
                {
                    _load_connection = value;
                    OnPropertyChanged("load_connection");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public ObservableCollection<VoltageModel> Voltages
        {
            get
            {
                return _voltages;
            }
            set
            {
                if (_voltages != value)
                {
                    _voltages = value;
                    OnPropertyChanged("Voltages");
                }
            }
        }
        public VoltageModel voltage
        {
            get
            {
                return _voltage;
            }
            set
            {
                // Unlike load_connection, null is accepted here and still triggers a
                // recalculation.
                if (_voltage != value)
                {
                    _voltage = value;
                    OnPropertyChanged("voltage");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        #region ShowEfficiency
        private bool _showEfficiency = false;
        public bool ShowEfficiency
        {
            get
            {
                return _showEfficiency;
            }
            set
            {
                if (_showEfficiency != value)
                {
                    _showEfficiency = value;
                    OnPropertyChanged("ShowEfficiency");
                };
            }
        }
        #endregion

        public ObservableCollection<IndividualCurrentHarmonic> CurrentHarmonics
        {
            get
            {
                return Coll_individual_current_harmonics;

            }
            set
            {
                if (Coll_individual_current_harmonics != value)
                {
                    Coll_individual_current_harmonics = value;
                    OnPropertyChanged("CurrentHarmonics");
                }
            }
        }

        public CalculationResult calculation_result
        {
            get
            {
                return _calculation_result;
            }
            set
            {
                if (_calculation_result != value) {
                    _calculation_result = value;
                    OnPropertyChanged("calculation_result");
                }
            }
        }
        public IndividualCurrentHarmonic[] individual_current_harmonics {
            get
            {
                return _individual_current_harmonics;
            }
            set
            {
                if (_individual_current_harmonics != value)
                {
                    _individual_current_harmonics = value;
                    OnPropertyChanged("individual_current_harmonics");
                }
            }
        }

        /// <summary>
        /// Builds a new list of the nine odd numbers 3 to 19 on each read, so a caller can modify
        /// its copy without affecting other readers.
        /// </summary>
        public List<int> Levels { get { return new List<int>() { 3, 5, 7, 9, 11, 13, 15, 17, 19 }; } }
        public string ithd
        {
            get
            {
                return _ithd;
            }
            set
            {
                if (_ithd != value)
                {
                    _ithd = value;
                    OnPropertyChanged("ithd");
                }
            }
        }

        public double LoadFactor
        {
            get
            {
                return loadFactor;
            }
            set
            {
                // Clamps into [0.25, 1] before the equality check. Assigning 1.4 stores 1 and
                // assigning 0.1 stores 0.25. Assigning 1.4 when the factor is already 1 changes
                // nothing and triggers no recalculation.
                if (value > 1)
                    value = 1;
                if (value < 0.25)
                    value = 0.25;

                if (loadFactor != value)
                {
                    loadFactor = value;
                    OnPropertyChanged("LoadFactor");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        #region ShowCommonProperties
        private bool _ShowCommonProperties = true;
        public bool ShowCommonProperties
        {
            get
            {
                return _ShowCommonProperties;
            }
            set
            {
                if (_ShowCommonProperties != value)
                {
                    _ShowCommonProperties = value;
                    OnPropertyChanged("ShowCommonProperties");
                };
            }
        }
        #endregion
        #endregion
        #region public methods

        /// <summary>
        /// Replaces CurrentHarmonics with one new entry per input value, with each index matching
        /// the array position; for example {4.0, 2.5} gives index 0 value 4.0 and index 1 value
        /// 2.5. An empty array yields an empty collection, and individual_current_harmonics is left
        /// as it was.
        /// </summary>
        public void SetCurrentHarmonics(double[] ichd)
        {
            CurrentHarmonics = new ObservableCollection<IndividualCurrentHarmonic>();
            for (int i = 0; i < ichd.Length; i++)
            {
                CurrentHarmonics.Add(new IndividualCurrentHarmonic(this) { value = ichd[i], index = i });
            }
        }

        /// <summary>
        /// Rebuilds both harmonic views as ten zero-valued entries with indexes 0 to 9. The same
        /// object goes into the array and the collection, so an edit through either is visible in
        /// the other.
        /// </summary>
        public void ResetCurrentHarmonics()
        {
            double[] ichd = new double[10];
            individual_current_harmonics = new IndividualCurrentHarmonic[ichd.Length];
            CurrentHarmonics = new ObservableCollection<IndividualCurrentHarmonic>();

            for (int i = 0; i < ichd.Length; i++)
            {
                IndividualCurrentHarmonic individualCurrentHarmonic = new IndividualCurrentHarmonic(this) { value = 0, index = i };
                individual_current_harmonics[i] = individualCurrentHarmonic;
                CurrentHarmonics.Add(individualCurrentHarmonic);
            }
        }


        #endregion
        #region "INotifyPropertyChanged Members"
        /// <summary>
        /// Explicit accessors over a private delegate field, so CloneHarmonics can drop a copy's
        /// inherited subscribers by assigning that field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChanged += value;
            }
            remove
            {
                propertyChanged -= value;
            }
        }

        private PropertyChangedEventHandler propertyChanged;
        public void OnPropertyChanged(string name)
        {
            // Reads the delegate into a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
        #region non-public properties

        /// <summary>
        /// Label affichant le nombre de charge + le kW de la charge
        /// </summary>
        public string PowerLabel
        {
            get
            {
                // The label is empty until a calculation result exists, and for the three types
                // matched by full type name below; subclasses of those types have different full
                // names and still get a label.
                if (calculation_result == null) { return ""; }
                if (
                    GetType().ToString() == "QuickSizeBO.ATSLoad"
                    || GetType().ToString() == "QuickSizeBO.TransformerLoad"
                    || GetType().ToString() == "QuickSizeBO.CircuitBreakerLoad"
                    )
                {
                    return "";
                }

                // Per-unit power: the running kW divided by quantity and rounded to two decimals.
                // For example, kW 30 with quantity 4 gives "4x7.5kW", while zero or negative kW
                // shows as "4x0kW".
                if (calculation_result.RunningLoadCalculation.kW <= 0 || calculation_result.RunningLoadCalculation.kW == null)
                {
                    return $"{quantity}x0kW";
                }

                return $"{quantity}x{Math.Round((double)calculation_result.RunningLoadCalculation.kW / quantity, 2)}kW";
            }

        }

        public string PowerLabelBis
        {
            get
            {
                // Only BaseMotorLoad and its subclasses get a label: the power, formatted with the
                // current culture, followed by a space and the unit's traduction. A motor without
                // a unit, or any other load, gets an empty string.
                BaseMotorLoad motorLoad = this as BaseMotorLoad;
                if (motorLoad != null)
                {
                    string label = motorLoad.power.ToString();
                    if (motorLoad.load_unit != null)
                    {
                        string unit = motorLoad.load_unit.traduction;
                        return label + " " + unit;
                    }
                }
                return "";
            }

        }
        public string ImageName
        {
            get
            {
                // Matches on the short runtime type name, without namespace; any name not listed
                // falls through to an empty string.
                string type = GetType().Name;
                switch (type)
                {
                    case "ATSLoad":
                        return "ATS.png";
                    case "MiscNonLinearLoad":
                        return "MiscNon-LinearLoad.png";
                    case "OfficeEquipmentLoad":
                        return "OfficeEquipment.png";
                    case "BatteryChargerLoad":
                        return "BatteryChargerLoads.png";
                    case "TransformerLoad":
                        return "Transformer.png";
                    case "CircuitBreakerLoad":
                        return "CircuitBreaker.png";
                    case "UPSLoad":
                        return "UPS.png";
                    case "WelderLoad":
                        return "Welder.png";
                    case "MedicalEquipmentLoad":
                        return "MedicalEquipment.png";

                    // These names map straight to a file of the same name plus ".png", for example
                    // MiscLinearLoad gives MiscLinearLoad.png.
                    case "ATS":
                    case "MiscLinearLoad":
                    case "MiscNon-LinearLoad":
                    case "OfficeEquipment":
                    case "BatteryChargerLoads":
                    case "Transformer":
                    case "UPS":
                    case "Welder":
                    case "MedicalEquipment":
                        return type + ".png";

                    case "LightingLoads":
                    case "LightingLoad":
                        LightingLoad light = this as LightingLoad;
                        // Falls back to the incandescent picture when the cast fails, when no
                        // lighting type is set, or when its name is not one of the four listed.
                        if (light == null || light.lighting_type == null) return "LightIncadescent.png";

                        switch (light.lighting_type.name)
                        {
                            case "INCADESCENT":
                                return "LightIncadescent.png";
                            case "FLOURESCENT":
                                return "LightFlourescent.png";
                            case "HID":
                                return "LightHID.png";
                            case "LED":
                                return "LightLED.png";
                            default:
                                return "LightIncadescent.png";
                        }

                    case "Motor":
                    case "MotorLoad":
                        MotorLoad motor = this as MotorLoad;
                        // Phase 1 selects the single-phase picture; 3, any other phase value or a
                        // failed cast selects the three-phase one. The air conditioner, fire pump
                        // and elevator cases below follow the same rule.
                        if (motor == null) return "3_Phase_motor.png";
                        switch (motor.phase)
                        {
                            case 1:
                                return "1_Phase_motor.png";
                            case 3:
                                return "3_Phase_motor.png";
                            default:
                                return "3_Phase_motor.png";
                        }

                    case "Airconditioner":
                    case "AirConditionerLoad":
                        AirConditionerLoad AC = this as AirConditionerLoad;
                        if (AC == null) return "3_Phase_AC.png";
                        switch (AC.phase)
                        {
                            case 1:
                                return "1_Phase_AC.png";
                            case 3:
                                return "3_Phase_AC.png";
                            default:
                                return "3_Phase_AC.png";
                        }

                    case "FirePump":
                    case "FirePumpLoad":
                        FirePumpLoad firePump = this as FirePumpLoad;
                        if (firePump == null) return "3_Phase_Fire_Pump.png";
                        switch (firePump.phase)
                        {
                            case 1:
                                return "1_Phase_Fire_pump.png";
                            case 3:
                                return "3_Phase_Fire_Pump.png";
                            default:
                                return "3_Phase_Fire_Pump.png";
                        }

                    case "Elevator":
                    case "ElevatorLoad":
                        ElevatorLoad elevator = this as ElevatorLoad;
                        if (elevator == null) return "3_Phase_Elevator.png";
                        switch (elevator.phase)
                        {
                            case 1:
                                return "1_Phase_Elevator.png";
                            case 3:
                                return "3_Phase_Elevator.png";
                            default:
                                return "3_Phase_Elevator.png";
                        }
                }

                return string.Empty;
            }
        }

        #endregion
        #region Other methods

        /// <summary>
        /// Clone virtual method.
        /// </summary>
        /// <returns></returns>
        public virtual ALoadInfos Clone()
        {
            // MemberwiseClone copies every field by reference, including the propertyChanged
            // delegate, so the connection and voltage lists are rebuilt below with cloned items.
            // Notifications raised on the copy here still reach the original's subscribers until
            // CloneHarmonics clears them.
            ALoadInfos result = (ALoadInfos)this.MemberwiseClone();
            if (_loadConnections != null)
            {
                result.LoadConnections = new ObservableCollection<LoadConnectionModel>();
                foreach (LoadConnectionModel connection in _loadConnections.ToList())
                {
                    result.LoadConnections.Add(connection.Clone());
                }
                // The selected connection is re-cloned only when a connection list exists.
                // Assigning the clone goes through the setter, which notifies and recalculates the
                // copy.
                result.load_connection = load_connection == null ? null : load_connection.Clone();
            }
            // An empty or null voltage list stays shared with the original. The selected voltage
            // is not re-cloned here, so the copy keeps the same VoltageModel object.
            if (_voltages != null && _voltages.Count > 0)
            {
                result.Voltages = new ObservableCollection<VoltageModel>();
                foreach (VoltageModel voltage in _voltages.ToList())
                {
                    result.Voltages.Add((VoltageModel)voltage.Clone());
                }
            }
            return result;
        }
        /// <summary>
        /// Called by subclasses on a copy made by Clone. Null entries in CurrentHarmonics are
        /// replaced by fresh entries owned by the copy, whereas null entries in
        /// individual_current_harmonics stay null. If either source is null, the copy keeps the
        /// reference that MemberwiseClone gave it.
        /// </summary>
        protected void CloneHarmonics(ALoadInfos newLoad)
        {
            // la copie a ses propres résultats et ses propres abonnés
            newLoad.propertyChanged = null;
            newLoad.calculation_result = new CalculationResult(newLoad, _projectSettings);
            if (CurrentHarmonics != null)
            {
                ObservableCollection<IndividualCurrentHarmonic> objs = new ObservableCollection<IndividualCurrentHarmonic>();
                foreach (IndividualCurrentHarmonic current in CurrentHarmonics)
                {
                    if (current == null)
                        objs.Add(new IndividualCurrentHarmonic(newLoad));
                    else
                        objs.Add(current.Clone());
                }
                newLoad.CurrentHarmonics = objs;
            }
            if (individual_current_harmonics != null)
                newLoad.individual_current_harmonics = individual_current_harmonics.Select(x => x == null ? null : x.Clone()).ToArray();

        }

        /// <summary>
        /// Does nothing by default; BaseMotorLoad overrides it to set its phase-related flags from
        /// a phase count.
        /// </summary>
        public virtual void InitializePhaseProperties(int phase) { }

        #endregion
    }
}
