using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuickSizeBO{
	/************************************** BATTERY CHARGER LOAD ************************************************/
	public class BatteryChargerLoad : ALoadInfos{

		private bool _showChargeCurrent = false;
		private bool _showType = true; // Permet l'affichage de l'onglet Type charger dans l'interface graphique (continue, discontinue)

		private double _power;
		private double? rpf;
		private double? spf;
		private ObservableCollection<LoadUnitModel> _load_units;
		private LoadUnitModel _load_unit; 
		private double? _charge_current;
		private double? _efficiency;
		private ObservableCollection<BatteryChargerTypeModel> _batteryChargerTypes;
		private BatteryChargerTypeModel _battery_charger_type;
		private List<BatteryChargerTypeRectifierModel> _batteryChargerRectifiers;
		private BatteryChargerTypeRectifierModel _battery_charger_rectifier;
        private bool? _input_filtering;


        public override ALoadInfos Clone(){
			BatteryChargerLoad clone = (BatteryChargerLoad)this.MemberwiseClone();
			CloneHarmonics(clone);
			return clone;
		}

		public BatteryChargerLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings) {
			this.calculation_result = new CalculationResult(this, _projectSettings);
    this.individual_current_harmonics = new IndividualCurrentHarmonic[9]; // from 2 to 10, according to Quick 5.1, always 9
        }

		public double power {
			get { return _power; }
			set {	if(this._power != value){
					this._power = value;
					OnPropertyChanged("power");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

        public double? RPF {
            get { return rpf; }
            set
            {
                if (this.rpf != value)
                {
                    this.rpf = value;
                    OnPropertyChanged("RPF");
                    LoadCalculation.Calculate(this, _projectSettings);
    }
            }
        }

        public double? SPF
        {
            get { return spf; }
            set
            {
                if (this.spf != value)
                {
                    this.spf = value;
                    OnPropertyChanged("SPF");
                    LoadCalculation.Calculate(this, _projectSettings);
    }
            }
        }

        public ObservableCollection<LoadUnitModel> LoadUnits {
			get { return _load_units; }
			set { if(this._load_units != value){
					this._load_units = value;
					OnPropertyChanged("LoadUnits");
				}
			 }
		}

		public LoadUnitModel load_unit {
			get { return _load_unit; }
			set {	if(this._load_unit != value){
					this._load_unit = value;
					OnPropertyChanged("load_unit");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

		public bool ShowChargeCurrent {
			get { return _showChargeCurrent; }
			set {	
				if(this._showChargeCurrent != value){
					this._showChargeCurrent = value;
					OnPropertyChanged("ShowChargeCurrent");
				}
			 }
		}

		public bool ShowRectifierType {
			get { return _showType; }
			set {	
				if(this._showType != value){
					this._showType = value;
					OnPropertyChanged("ShowRectifierType");
				}
			 }
		}

		public double? charge_current {
			get { return _charge_current; }
			set {	if(this._charge_current != value){
					this._charge_current = value;
					OnPropertyChanged("charge_current");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

		public double? efficiency {
			get { return _efficiency; }
			set {	if(this._efficiency != value){
					this._efficiency = value;
					OnPropertyChanged("efficiency");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

		public ObservableCollection<BatteryChargerTypeModel> BatteryChargerTypes {
			get { return _batteryChargerTypes; }
			set { if(this._batteryChargerTypes != value){
					this._batteryChargerTypes = value;
					OnPropertyChanged("BatteryChargerTypes");
				}
			 }
		}

		public BatteryChargerTypeModel battery_charger_type {
			get { return _battery_charger_type; }
			set {	if(this._battery_charger_type != value){
					this._battery_charger_type = value;
					OnPropertyChanged("battery_charger_type");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

		public List<BatteryChargerTypeRectifierModel> BatteryChargerRectifiers {
			get { return _batteryChargerRectifiers; }
			set { if(this._batteryChargerRectifiers != value){
					this._batteryChargerRectifiers = value;
					OnPropertyChanged("BatteryChargerRectifiers");
				}
			 }
		}

		public BatteryChargerTypeRectifierModel battery_charger_rectifier {
			get { return _battery_charger_rectifier; }
			set {
#if READONLY
#else
				//verifier si la valeur est diferente ou si null (pas encore initialise
				if(this._battery_charger_rectifier != value) {
					//execution du code uniquement si la fenétre a fini de s'initialiser, sinon l'ichd ne sera peut etre pas créé
					if(value!=null){
						if(isInitialized){
							this.rpf = null;
							this.spf = null;
							this._efficiency = null;
							this.ithd = null;
							if(value.ICHD!=null){
								SetCurrentHarmonics( value.ICHD);
							}
						}
						this._battery_charger_rectifier = value;
						OnPropertyChanged("battery_charger_rectifier");
						LoadCalculation.Calculate(this, _projectSettings);
					}
                }
#endif
            }
        }
			
		public bool? input_filtering {
			get { return _input_filtering; }
			set {
#if READONLY
#else
				if(this._input_filtering != value) {
					this._input_filtering = value;
					//execution du code uniquement si la fenétre a fini de s'initialiser, sinon l'ichd ne sera peut etre pas créé
					if(isInitialized) {
						if(battery_charger_rectifier != null)
							SetCurrentHarmonics(battery_charger_rectifier.ICHD);
						LoadCalculation.Calculate(this, _projectSettings);
					}
					OnPropertyChanged("input_filtering");
				}
#endif
			}
		}
				
		// Returns false if the object wasn't finished being instantiated.
		public bool isInitialized {
			get {return (_battery_charger_type != null && _load_unit != null && this.battery_charger_rectifier != null);}
		}
		
		public void EndCreation(){
			input_filtering = false;
			LoadCalculation.Calculate(this, _projectSettings);
		}
				
		public new void SetCurrentHarmonics(double[] ichd){
			base.SetCurrentHarmonics(ichd);
			RecalculateHarmonics(ichd);
		}
		
		// Filtration, réduit les harmoniques
		public void RecalculateHarmonics(double[] ichd){
			if(input_filtering!=null && input_filtering.Value == true){
				foreach(IndividualCurrentHarmonic item in this.CurrentHarmonics){
					item.value = item.value * 0.6f;
				}
			}
		}
	}
}
