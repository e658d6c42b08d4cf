using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QuickSizeBO{
	/************************************** LIGHTING LOAD ************************************************/
	public class LightingLoad : ALoadInfos {

		private ObservableCollection<LoadUnitModel> _load_units;
		private LoadUnitModel _load_unit; 
		private double _power;
		private double? rpf;
		private double? spf;
		private ObservableCollection<LightingTypeModel> _lighting_types;
		private LightingTypeModel _lighting_type;
		private string _lightingTypeSectionHeader;
		private LightingBallastModel _lighting_ballast;
		private bool _has_ballast;
		private bool? _input_filtering;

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
			set { if(rpf != value) {
					this.rpf = value;
					OnPropertyChanged("RPF");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

		public double? SPF {
			get { return spf; }
			set { if(spf != value) {
					this.spf = value;
					OnPropertyChanged("SPF");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

		public ObservableCollection<LightingTypeModel> LightingTypes {
			get { return _lighting_types; }
			set { if(this._lighting_types != value){
					this._lighting_types = value;
					OnPropertyChanged("LightingTypes");
				}
			 }
		}
		public LightingTypeModel lighting_type {
			get { return _lighting_type; }
			set {	if(this._lighting_type != value){
					this._lighting_type = value;
					OnPropertyChanged("lighting_type");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}
		public string LightingTypeSectionHeader {
			get { return _lightingTypeSectionHeader; }
			set {	if (_lightingTypeSectionHeader != value) {
					
					_lightingTypeSectionHeader = value;
					OnPropertyChanged("LightingTypeSectionHeader");
				}
			 }
		}

		public LightingBallastModel lighting_ballast {
			get { return _lighting_ballast; }
			set {	if(this._lighting_ballast != value){
#if READONLY
#else
					if(isInitialized){
						this.rpf = null;
						this.spf = null;
						this.ithd = null;
						if(value != null && value.ICHD!=null){
							SetCurrentHarmonics(value.ICHD);
						}
					}
#endif
					this._lighting_ballast = value;
					OnPropertyChanged("lighting_ballast");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}
		public bool HasBallast {
			get { return _has_ballast; }
			set {	if(this._has_ballast != value){
					this._has_ballast = value;
					OnPropertyChanged("HasBallast");
				}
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
						if(lighting_ballast != null)
							SetCurrentHarmonics(lighting_ballast.ICHD);
						LoadCalculation.Calculate(this, _projectSettings);
					}
					OnPropertyChanged("input_filtering");
				}
#endif
			}
		}
		
		// Returns false if the object wasn't finished being instantiated.
		public bool isInitialized {
			get {return (_lighting_type != null && _lighting_ballast != null);}
		}
		
		public void EndCreation() {
			input_filtering = false;
			LoadCalculation.Calculate(this, _projectSettings);
		}
		
		public new void SetCurrentHarmonics(double[] ichd) {
			base.SetCurrentHarmonics(ichd);
			RecalculateHarmonics(ichd);
		}
		
		// Réduit les kharmoniques quand un filtre d'entrée évite les abérrations (bruit source d'abberration)
		public void RecalculateHarmonics(double[] ichd) {
			if(input_filtering.HasValue && input_filtering.Value == true) {
				foreach(IndividualCurrentHarmonic item in this.CurrentHarmonics) {
					item.value = item.value * 0.6f; // Reduced harmonics takes only 60% of the harmonics. Rule.
				}
			}
		}
		
		public LightingLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings) {
			this.calculation_result = new CalculationResult(this, _projectSettings);
			this.individual_current_harmonics= new IndividualCurrentHarmonic[9];
		}
		
		public override ALoadInfos Clone() {
			LightingLoad clone = (LightingLoad)this.MemberwiseClone();
			CloneHarmonics(clone);
			return clone;
		}
	}

	/************************************** END LIGHTING LOAD ************************************************/
	
	
	public class LightingTypeModel : Translatable{
		public const int INCANDESCENT_TYPE_ID = 1;
		
		public int id{ get; set; }
		public String name{ get; set; }

		public LightingTypeModel() {
			_list_ballast = new List<LightingBallastModel>();
		}
		public LightingTypeModel Clone() {
			LightingTypeModel clone = (LightingTypeModel)this.MemberwiseClone();
			clone.list_ballast = new List<LightingBallastModel>();
			foreach(LightingBallastModel item in _list_ballast.ToList())
				clone.list_ballast.Add(item.Clone());
			return clone;
		}

		bool _is_selected = false;
		public bool IsSelected {
			get { return _is_selected; }
			set {	if(this._is_selected != value){
					this._is_selected = value;
					OnPropertyChanged("IsSelected");
				}
			 }
		}
		

		private List<LightingBallastModel> _list_ballast;
		public List<LightingBallastModel> list_ballast {
			get { return _list_ballast; }
			set {	if(this._list_ballast != value){
					this._list_ballast = value;
					OnPropertyChanged("list_ballast");
				}
			 }
		}
	}
}
