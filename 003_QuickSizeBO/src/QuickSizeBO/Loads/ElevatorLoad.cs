namespace QuickSizeBO{
	/************************************** ELEVATOR LOAD ************************************************/

	public class ElevatorLoad:BaseMotorLoad {
		/// <summary>
		/// MemberwiseClone copies fields shallowly, so reference fields stay shared with the
		/// original; CloneHarmonics is then run on the copy for the harmonics.
		/// </summary>
		public override ALoadInfos Clone(){
			ElevatorLoad clone = (ElevatorLoad)this.MemberwiseClone();
			CloneHarmonics(clone);
			return clone;
		}

		/// <summary>
		/// Each load gets its own result holder, built from this load and the project settings.
		/// </summary>
		public ElevatorLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings) {
			this.calculation_result = new CalculationResult(this, _projectSettings);
		}

		bool _regenerative_drive;
		/// <summary>
		/// Every change of this flag reruns the load calculation.
		/// </summary>
		public bool regenerative_drive {
			get { return _regenerative_drive; }
			set {	if(this._regenerative_drive != value){
					this._regenerative_drive = value;
					OnPropertyChanged("regenerative_drive");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}

        /// <summary>
        /// KW moteur entrainant la cabine. Si l'élévateur descend, le moteur devient génératrice et le variateur traite ce KW récupéré
        /// </summary>
		double _regenerative_drive_kw;
		public double regenerative_drive_kw {
			get { return _regenerative_drive_kw; }
			set {	if(this._regenerative_drive_kw != value){
					this._regenerative_drive_kw = value;
					OnPropertyChanged("regenerative_drive_kw");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}
    /// <summary>
    /// Puissance effective qui sera envoyée vers la charge. Fonction de l'efficacité du variateur
    /// </summary>
		double _final_regenerative_drive_kw;
		/// <summary>
		/// Same value assigned again raises no PropertyChanged and does not rerun
		/// LoadCalculation.Calculate.
		/// </summary>
		public double final_regenerative_drive_kw {
			get { return _final_regenerative_drive_kw; }
			set {	if(this._final_regenerative_drive_kw != value){
					this._final_regenerative_drive_kw = value;
					OnPropertyChanged("final_regenerative_drive_kw");
					LoadCalculation.Calculate(this, _projectSettings);
				}
			 }
		}
	}
}
