/*
 * Wraps one load record (an ALoadInfos) for the diagram editor: bindable properties read and write
 * that record, raise change notifications and ask the attached Renderer to redraw. A new load goes
 * through InitNewLoad, which sets defaults and picks a voltage. A load dropped by drag and drop
 * goes through InitCreatedLoad. Both paths run initBoth, which rebuilds the allowed load
 * connections, subscribes to the LineChartManager drag events and re-syncs the step. DestroyLoad
 * undoes the event subscriptions. The voltage default comes from a group or transformer found two
 * levels up the Renderer's Unity transform hierarchy, or else from the project's electrical
 * profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO;
using UnityEngine;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class GenericLoadViewModel : BaseViewModel
    {
        /// <summary>
        /// Unity-side view of this load. The quantity, step, name and description setters refresh
        /// it only when it is non-null, but the drag handlers and the parent-voltage lookup use it
        /// unchecked, so it must be assigned before InitNewLoad or any drag starts.
        /// </summary>
        public GenericLoadRenderer Renderer;

        #region Bindable attributes
        private List<VoltageModel> _voltages;
        private List<LoadUnitModel> _loadUnits;
        private List<DisplayStep> steps;
        private bool _showCurrentHarmonics;
        private int _quantity;
        private DisplayStep _step;
        private string _name;
        private string _description;
        #endregion

        /// <summary>
        /// The business object behind the view model. The constructor accepts null, but the CAD
        /// properties, InitNewLoad and GetLoadConnections dereference it, so it must be non-null
        /// before they are used.
        /// </summary>
        public ALoadInfos LoadInfos { get; private set; }

        public List<VoltageModel> Voltages
        {
            get
            {
                if (_voltages == null)
                {
                    // Fetched once and cached; later reads return the same list even if the data
                    // controller's list is replaced.
                    _voltages = dataController.Load.Voltages;
                }

                return _voltages;
            }
        }

        public List<LoadUnitModel> LoadUnits
        {
            get
            {
                if (_loadUnits == null)
                {
                    // Depends on LoadInfos, so it is fetched lazily on first read rather than in
                    // the constructor.
                    _loadUnits = dataController.Load.GetLoadUnits(this.LoadInfos);
                }

                return _loadUnits;
            }
            protected set
            {
                // Compares through the getter, so a first assignment may fetch the list just to
                // compare it; notification fires only when the reference changes.
                if (this.LoadUnits != value)
                {
                    _loadUnits = value;
                    OnPropertyChanged("LoadUnits");
                }
            }
        }

        public List<DisplayStep> Steps
        {
            get
            {
                if (steps == null)
                {
                    // Built once with 51 entries, IDs 0 to 50. ID 0 gets the translated "not
                    // powered by generator" label and every other ID its number, e.g. ID 7 is
                    // labelled "7". Labels are translated only at first build.
                    steps = new List<DisplayStep>();
                    //Creation of stepValues
                    for (int i = 0; i <= 50; i++)
                    {
                        DisplayStep item = new DisplayStep();
                        item.ID = i;
                        item.Label = i == 0 ? Traductions.GetTraduction("NOT_POWERED_BY_GENERATOR") : i.ToString();
                            steps.Add(item);
                    }
                }
                return steps;
            }
        }

        public bool ShowCurrentHarmonics
        {
            get { return _showCurrentHarmonics; }
            set
            {
                if (_showCurrentHarmonics != value)
                {
                    _showCurrentHarmonics = value;
                    OnPropertyChanged("ShowCurrentHarmonics");
                }
            }
        }

        #region CAD Properties
        /// <summary>
        /// Reads and writes LoadInfos directly. Only a renderer whose exact type is MotorRenderer
        /// gets its unit power and HP refreshed, because GetType() equality does not match
        /// subclasses.
        /// </summary>
        public int quantity
        {
            get { return this.LoadInfos.quantity; }
            set
            {
                if (this.LoadInfos.quantity != value)
                {
                    this.LoadInfos.quantity = value;
                    _quantity = value;
                    OnPropertyChanged("quantity");
                    if (Renderer != null && this.Renderer.GetType() == typeof(MotorRenderer))
                    {
                        ((MotorRenderer)this.Renderer).RefreshQuantityUnitsPower();
                        ((MotorRenderer)this.Renderer).RefreshHP();
                    }
                }
            }
        }
        public DisplayStep step
        {
            // Looks the entry up from LoadInfos.step on every read instead of returning _step, so
            // it yields null when the stored step lies outside 0 to 50.
            get
            {
                return Steps.FirstOrDefault(x => x.ID == this.LoadInfos.step);
            }
            set
            {
                // Compares against the last assigned value in _step, not the getter. A null value
                // updates _step and still refreshes and notifies, but leaves LoadInfos.step
                // unchanged.
                if (_step != value)
                {
                    _step = value;
                    if (_step != null)
                    {
                        this.LoadInfos.step = value.ID;
                    }
                    if (Renderer != null)
                    {
                        this.Renderer.RefreshSteps();
                    }
                    OnPropertyChanged("step");
                }
            }
        }
        public string name
        {
            get { return this.LoadInfos.name; }
            set
            {
                if (this.LoadInfos.name != value)
                {
                    // The record is updated before the renderer refresh, so the renderer reads the
                    // new name; the same order holds for description below.
                    this.LoadInfos.name = value;
                    _name = value;
                    if (Renderer != null)
                    {
                        this.Renderer.RefreshName();
                    }
                    OnPropertyChanged("name");
                }
            }
        }
        
        public string description
        {
            get { return this.LoadInfos.description; }
            set
            {
                if (this.LoadInfos.description != value)
                {
                    this.LoadInfos.description = value;
                    _description = value;
                    if (Renderer != null)
                    {
                        this.Renderer.RefreshDescription();
                    }
                    OnPropertyChanged("description");
                }
            }
        }
        #endregion

        #region Constructors
        public GenericLoadViewModel(ALoadInfos load)
        {
            // Set before LoadInfos is assigned, so this notification cannot touch the record.
            this.ShowCurrentHarmonics = true;
            this.LoadInfos = load;
            if (this.LoadInfos != null)
            {
                // Lets subclasses react to record changes through the LoadInfos_PropertyChanged
                // override; DestroyLoad removes the subscription.
                this.LoadInfos.PropertyChanged += LoadInfos_PropertyChanged;
            }
        }
        #endregion

        #region Public methods
        public virtual void InitNewLoad()
        {
            // The defaults are written straight to LoadInfos, bypassing the properties, so no
            // notification or renderer refresh happens here. LoadInfos.step is set to 1 before
            // initBoth so that InitStep selects the Steps entry with ID 1. threePhase is true only
            // when the project phase is 3.
            this.LoadInfos.threePhase = dataController.Project.CurrentProject.profile_electrical.phase == 3;
            this.LoadInfos.step = 1;
            this.LoadInfos.quantity = 1;
            this.LoadInfos.LoadFactor = 1.0;
            initBoth();

            // Needs Renderer already set. The parent's voltage is matched by id against Voltages
            // so the load references an entry from that list. If no entry shares the id, the
            // voltage becomes null.
            VoltageModel ParentVoltage = GetFirstParentTransformerSecondaryVoltage(this);
            if (ParentVoltage != null)
            {
                this.LoadInfos.voltage = Voltages.FirstOrDefault(x => x.id == ParentVoltage.id);
            }
            else
            {
                this.LoadInfos.voltage = Voltages.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.voltage.id);
            }
        }

        /// <summary>
        /// Get the Voltage of the first parent Transformer.
        /// Parent can be a Panel, a Transformer or even a ATS or CircuitBreaker.
        /// </summary>
        /// <param name="Load"></param>
        /// <returns>Transformer Voltage or null if no Transformer parent found</returns>
        protected VoltageModel GetFirstParentTransformerSecondaryVoltage(GenericLoadViewModel Load)
        {
            if(Load == null) { return null; }
            if (Load.Renderer.transform.parent == null) { return null; }
            if (Load.Renderer.transform.parent.parent == null) { return null; }
            //We cast the parent in LineChartLoad because each parent has this Component
            LineChartLoad ParentPanel = Load.Renderer.transform.parent.parent.GetComponent<LineChartLoad>();
            //If the parent is a Transformer or a Direct parent
            if (ParentPanel != null)
            {
                //In case is a Group, return its Voltage
                if(ParentPanel.LoadVM != null && ParentPanel.LoadVM as GroupViewModel != null)
                {
                    return (ParentPanel.LoadVM as GroupViewModel).Voltage;
                }
                //In case is a Transformer, return it Voltage (to avoid a conditional bloc)
                if (ParentPanel.LoadVM != null && ParentPanel.LoadVM.LoadInfos != null &&
                    ParentPanel.LoadVM.LoadInfos.GetType().ToString() == "QuickSizeBO.TransformerLoad")
                {
                    return (ParentPanel.LoadVM.LoadInfos as TransformerLoad).secondary_voltage;
                }
            }
            return null;
        }

        /// <summary>
        /// Init the load when it is created with drag and drop
        /// </summary>
        public virtual void InitCreatedLoad()
        {
            initBoth();
        }

        /// <summary>
        /// Init stuffs for both cases (InitNewLoad() + InitCreatedLoad())
        /// </summary>
        private void initBoth()
        {
            // Connections are rebuilt first, then drag events are subscribed, then the step is
            // synced. Each call adds the drag handlers again, so it should be paired with a single
            // DestroyLoad; two calls make each drag event toggle the renderer twice.
            InitLoadConnectionContext();

            LineChartManager.Instance.DraggingLoad += Instance_DraggingLoad;
            LineChartManager.Instance.DraggingFinished += Instance_DraggingFinished;

            InitStep();
        }

        private void Instance_DraggingLoad()
        {
            // Puts the renderer in its forbidden state while any load is being dragged; the
            // finished handler below clears it.
            Renderer.SwitchForbidden(true);
        }

        private void Instance_DraggingFinished()
        {
            Renderer.SwitchForbidden(false);
        }

        public virtual void DestroyLoad()
        {
            if (this.LoadInfos != null)
            {
                this.LoadInfos.PropertyChanged -= LoadInfos_PropertyChanged;
            }

            // LineChartManager.Instance holds delegates to this view model, so without these
            // removals the view model stays reachable and keeps reacting to drags.
            LineChartManager.Instance.DraggingLoad -= Instance_DraggingLoad;
            LineChartManager.Instance.DraggingFinished -= Instance_DraggingFinished;
        }

        public void InitStep()
        {
            // Goes through the step setter, so the renderer refresh and notification also run. An
            // ID outside 0 to 50 passes null and leaves LoadInfos.step unchanged.
            step = Steps.FirstOrDefault(x => x.ID == this.LoadInfos.step);
        }

        /// <summary>
        /// Initialize the Load Context regarding the project phases
        /// </summary>
        public void InitLoadConnectionContext()
        {
            if (this.LoadInfos == null)
            {
                return;
            }

            // Any phase value other than 1, including 3, counts as not one-phase.
            bool isOnePhase = (dataController.Project.CurrentProject.profile_electrical.phase == 1);

            GetLoadConnections();
            if (this.LoadInfos.load_connection != null)
            {
                // GetLoadConnections built a fresh collection, so the selected connection is
                // re-pointed to the element with the same id in it. Example: a lighting load saved
                // with id 2 gets the new list's id 2 object, or null if id 2 is no longer offered.
                this.LoadInfos.load_connection = this.LoadInfos.LoadConnections.FirstOrDefault(x => x.id == this.LoadInfos.load_connection.id);

                if (this.LoadInfos.load_connection == null)
                {
                    InitLoadConnection(isOnePhase);
                }

                if (!this.LoadInfos.LoadConnections.Select(x => x.id).Contains(this.LoadInfos.load_connection.id))
                {
                    InitLoadConnection(isOnePhase);
                }
            }
            else
            {
                InitLoadConnection(isOnePhase);
            }
        }

        private void InitLoadConnection(bool IsOnePhase)
        {
            // Returns early when no list exists. GetLoadConnections does not build one for ATS,
            // transformer and circuit-breaker loads.
            if (this.LoadInfos.LoadConnections == null)
            {
                return;
            }
            if (IsOnePhase)
            {
                // A one-phase project takes the first offered connection; otherwise the connection
                // with id 1 is chosen. Either branch gives null when nothing matches.
                this.LoadInfos.load_connection = this.LoadInfos.LoadConnections.FirstOrDefault();
            }
            else
            {
                this.LoadInfos.load_connection = this.LoadInfos.LoadConnections.FirstOrDefault(x => x.id == 1);
            }
        }

        private void GetLoadConnections()
        {
            // This local shadows the inherited dataController and is fetched from the
            // MainController singleton.
            DataController dataController = (DataController)Singleton<MainController>.Instance.GetController("DataController");
            LoadConnectionModel lc = null;
            bool isOnePhase = (dataController.Project.CurrentProject.profile_electrical.phase == 1);
            // Type checks compare full type-name strings, so subclasses of these types are not
            // excluded.
            if (!this.LoadInfos.GetType().ToString().Equals("QuickSizeBO.ATSLoad") && !this.LoadInfos.GetType().ToString().Equals("QuickSizeBO.TransformerLoad") 
                && !this.LoadInfos.GetType().ToString().Equals("QuickSizeBO.CircuitBreakerLoad"))
            {
                new QuicksizeDAL.LoadConnectionDAO();
                this.LoadInfos.LoadConnections = new System.Collections.ObjectModel.ObservableCollection<LoadConnectionModel>();
                var lcs = dataController.Load.GetLoadConnections(isOnePhase);
                foreach (LoadConnectionModel lcItem in lcs)
                {
                    // Builds the translation key from the connection name, e.g. name "3_PHASES"
                    // gives "LST_LOAD_CONNECTION_3_PHASES".
                    string langKey = "LST_" + "load_connection".ToUpper() + "_" + lcItem.name;
                    lcItem.traduction = Traductions.GetTraduction(langKey);
                    this.LoadInfos.LoadConnections.Add(lcItem);
                }
                if (this.LoadInfos.GetType().ToString() == "QuickSizeBO.MotorLoad" || this.LoadInfos.GetType().ToString() == "QuickSizeBO.AirConditionerLoad" ||
                    this.LoadInfos.GetType().ToString() == "QuickSizeBO.FirePumpLoad" || this.LoadInfos.GetType().ToString() == "QuickSizeBO.ElevatorLoad")
                {
                    // In a multi-phase project, a single-phase machine loses connection id 1, and
                    // a three-phase machine keeps only id 1. In a one-phase project the list stays
                    // as fetched.
                    if (this.LoadInfos.threePhase == false && isOnePhase == false)
                    {
                        this.LoadInfos.LoadConnections.Remove(this.LoadInfos.LoadConnections.FirstOrDefault(x => x.id == 1)); //Need to Remove even if Unused               
                    }
                    else if ((this.LoadInfos.threePhase == true) && (isOnePhase == false))
                    {
                        var lcRemove = this.LoadInfos.LoadConnections.Where(x => x.id != 1).ToList();
                        foreach (var l in lcRemove)
                        {
                            this.LoadInfos.LoadConnections.Remove(l);
                        }
                    }
                    // Resets the selection to the first remaining entry when it is missing or was
                    // just removed, e.g. a three-phase motor holding id 2 falls back to id 1.
                    if (this.LoadInfos.load_connection == null || !this.LoadInfos.LoadConnections.Select(x => x.id).Contains(this.LoadInfos.load_connection.id))
                    {
                        this.LoadInfos.load_connection = this.LoadInfos.LoadConnections.FirstOrDefault();
                    }
                }
                if (dataController.Project.CurrentProject.profile_electrical.phase == 3)
                {
                    // Finds the entry named "3_PHASES" so the switch below can relabel it; lc
                    // stays null in other projects or when no entry has that name.
                    lc = this.LoadInfos.LoadConnections.Where(c => c.name == "3_PHASES").FirstOrDefault();
                }

                if (this.LoadInfos != null && dataController.Project.CurrentProject.profile_electrical.phase == 3)
                {
                    switch (this.LoadInfos.GetType().ToString())
                    {
                        // Lighting and office equipment show the "evenly distributed" wording for
                        // the three-phase connection; the equipment types below show the "three
                        // phase" wording, and other types keep the list translation.
                        case "QuickSizeBO.LightingLoad":
                        case "QuickSizeBO.OfficeEquipmentLoad":
                            lc.traduction = Traductions.GetTraduction("LOADCONNECTION_LOAD_CONNECTION_EVENLY_DISTRIBUTED");
                            break;
                        case "QuickSizeBO.MotorLoad":
                        case "QuickSizeBO.WelderLoad":
                        case "QuickSizeBO.MiscLinearLoad":
                        case "QuickSizeBO.MiscNonLinearLoad":
                        case "QuickSizeBO.MedicalEquipmentLoad":
                        case "QuickSizeBO.UPSLoad":
                        case "QuickSizeBO.BatteryChargerLoad":
                        case "QuickSizeBO.AirConditionerLoad":
                        case "QuickSizeBO.FirePumpLoad":
                        case "QuickSizeBO.ElevatorLoad":
                            if (lc != null)
                            {
                                lc.traduction = Traductions.GetTraduction("LOADCONNECTION_LOAD_CONNECTION_THREE_PHASE");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Called for each change on LoadInfos while subscribed; empty here so that subclasses can
        /// override it.
        /// </summary>
        protected virtual void LoadInfos_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Traduction
        /// <summary>
        /// Each label is translated on every read, so rereading it picks up the current language.
        /// </summary>
        public string DIAGRAMRIGHTPANEL_LOAD_NAME { get { return Traductions.GetTraduction("DIAGRAMRIGHTPANEL_LOAD_NAME"); } }
        public string DIAGRAMRIGHTPANEL_LOAD_DESCRIPTION { get { return Traductions.GetTraduction("DIAGRAMRIGHTPANEL_LOAD_DESCRIPTION"); } }
        public string DIAGRAMRIGHTPANEL_LOAD_STEP { get { return Traductions.GetTraduction("DIAGRAMRIGHTPANEL_LOAD_STEP"); } }
        public string DIAGRAMRIGHTPANEL_LOAD_QUANTITY { get { return Traductions.GetTraduction("DIAGRAMRIGHTPANEL_LOAD_QUANTITY"); } }
        public string LOADCONNECTION_LOAD_CONNECTION { get { return Traductions.GetTraduction("LOADCONNECTION_LOAD_CONNECTION"); } }
        public string VOLTAGE { get { return Traductions.GetTraduction("VOLTAGE"); } }
        public string POWER_UNIT { get { return Traductions.GetTraduction("POWER_UNIT"); } }
        public string POWER { get { return Traductions.GetTraduction("POWER"); } }
        public string RUNNING_PF { get { return Traductions.GetTraduction("RUNNING_PF"); } }
        public string STARTING_PF { get { return Traductions.GetTraduction("STARTING_PF"); } }
        public string ITHD_PCT { get { return Traductions.GetTraduction("ITHD_PCT"); } }
        public string USER { get { return Traductions.GetTraduction("USER"); } }
        public string EFFICIENCY { get { return Traductions.GetTraduction("EFFICIENCY"); } }
        public string INDIVIDUAL_CURRENT_HARMONICS { get { return Traductions.GetTraduction("INDIVIDUAL_CURRENT_HARMONICS"); } }
        public string RUNNING_POWER { get { return Traductions.GetTraduction("RUNNING_POWER"); } }
        public string TURN_LOAD_ON_OFF { get { return Traductions.GetTraduction("TURN_LOAD_ON_OFF"); } }
        public string INPUT_FILTERING_INSTALLED { get { return Traductions.GetTraduction("INPUT_FILTERING_INSTALLED"); } }
        public string LOAD_FACTOR { get { return Traductions.GetTraduction("LOAD_FACTOR"); } }
        #endregion
    }
}
