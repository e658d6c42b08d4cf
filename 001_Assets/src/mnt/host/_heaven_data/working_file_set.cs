using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels {
    public class BatteryChargerViewModel : GenericCalculationResultViewModel {
        private bool inputFilteringChecked;


        private BatteryChargerLoad thisLoad {
            get {
                return (BatteryChargerLoad)LoadInfos;
            }
        }

        private BatteryChargerRenderer thisRenderer {
            get {
                return (BatteryChargerRenderer)Renderer;
            }
        }

        public List<BatteryChargerTypeModel> BatteryChargerTypes {
            get {
                return dataController.Load.GetBatteryChargerTypes();
            }
        }


        public bool InputFilteringChecked {
            get {
                return inputFilteringChecked;
            }
            set {
                if (inputFilteringChecked != value) {
                    inputFilteringChecked = value;
                    thisLoad.input_filtering = value;
                    OnPropertyChanged("InputFilteringChecked");
                }
            }
        }

        public BatteryChargerViewModel(ALoadInfos infos) : base(infos) {
            thisLoad.name = "Battery Charger";

            SetViewModelValues();
        }

        public override void InitNewLoad() {
            base.InitNewLoad();
            thisLoad.load_unit = LoadUnits.FirstOrDefault();
            thisLoad.ShowChargeCurrent = (thisLoad.load_unit.name == "DC_VOLTAGE");

            thisLoad.battery_charger_type = BatteryChargerTypes.FirstOrDefault();
            thisLoad.battery_charger_rectifier = thisLoad.battery_charger_type.list_type_rectifiers.FirstOrDefault(x => x.traduction.Equals(Traductions.GetTraduction("LST_BATTERY_RECTIFIER_6_PULSE_SCR_TYPE")));

            thisLoad.ShowEfficiency = false;

            thisLoad.EndCreation();

            SetViewModelValues();

            ValidateLoadStatus();
        }

        public override void InitCreatedLoad() {
            base.InitCreatedLoad();
            var tmpH = thisLoad.CurrentHarmonics;

            thisLoad.load_unit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);

            thisLoad.ShowChargeCurrent = (thisLoad.load_unit.name == "DC_VOLTAGE");
            thisLoad.battery_charger_type = BatteryChargerTypes.FirstOrDefault(x => x.id == thisLoad.battery_charger_type.id);
            thisLoad.battery_charger_rectifier = thisLoad.battery_charger_type.list_type_rectifiers.FirstOrDefault(x => x.id == thisLoad.battery_charger_rectifier.id);

            thisLoad.CurrentHarmonics = tmpH;

            SetViewModelValues();
            ValidateLoadStatus();
        }

        protected void ValidateLoadStatus() {
            if (thisRenderer == null) {
                return;
            }

            if (thisLoad.power <= 0) {
                thisRenderer.SwitchError(true);
            } else {
                thisRenderer.SwitchError(false);
            }
        }

        protected override void LoadInfos_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            base.LoadInfos_PropertyChanged(sender, e);
            if (e.PropertyName == "quantity" || e.PropertyName == "kW" || e.PropertyName == "power") {
                thisRenderer.Power.text = thisRenderer.GetPowerString();
                ValidateLoadStatus();
            }

            if (e.PropertyName == "load_unit") {
                thisLoad.ShowChargeCurrent = (thisLoad.load_unit.name == "DC_VOLTAGE") ? true : false;
            }

            if (e.PropertyName == "battery_charger_type") {
                thisLoad.ShowRectifierType = ((thisLoad.battery_charger_type.list_type_rectifiers != null) && (thisLoad.battery_charger_type.list_type_rectifiers.Count > 1)) ? true : false;
            }
        }

        private void SetViewModelValues() {
            if (thisLoad.input_filtering != null) {
                InputFilteringChecked = (bool)thisLoad.input_filtering;
            }
        }

        public string CHARGE_CURRENT { get { return Traductions.GetTraduction("CHARGE_CURRENT"); } }
        public string APPLICATION { get { return Traductions.GetTraduction("APPLICATION"); } }
        public string TYPE { get { return Traductions.GetTraduction("TYPE"); } }
    }
    public class CircuitBreakerViewModel : GenericLoadViewModel {
        private double _kva_rating;
        private double? _amps;


        private CircuitBreakerLoad thisLoad {
            get {
                return (CircuitBreakerLoad)LoadInfos;
            }
        }

        private CircuitBreakerRenderer thisRenderer
        {
            get
            {
                return (CircuitBreakerRenderer)Renderer;
            }
        }

        public double[] DoubleArray { get { return new double[] { 80, 100 }; } }

        public double kva_ratingValue {
            get {
                return thisLoad.kva_rating ?? 0;
            }
            set {
                if (thisLoad.kva_rating != value) {
                    thisLoad.kva_rating = value;
                    _kva_rating = value;
                    thisRenderer.RefreshKvaRating();
                    OnPropertyChanged("kva_ratingValue");
                }
            }
        }

        public double? ampsValue {
            get {
                return thisLoad.amps;
            }
            set {
                if (thisLoad.amps != value) {
                    thisLoad.amps = value;
                    _amps = value;
                    thisRenderer.RefreshAmps();
                    OnPropertyChanged("ampsValue");
                }
            }
        }

        public CircuitBreakerViewModel(ALoadInfos infos) : base(infos) {
            thisLoad.name = "Circuit Breaker";
        }

        public override void InitNewLoad() {
            base.InitNewLoad();
            kva_ratingValue = 80;
        }

        public override void InitCreatedLoad() {
            base.InitCreatedLoad();
        }

        public string AMPS { get { return Traductions.GetTraduction("AMPS"); } }
        public string KVA_RATING { get { return Traductions.GetTraduction("KVA_RATING"); } }
    }
    public class ElevatorViewModel : BaseMotorViewModel {
        public ElevatorViewModel(ALoadInfos infos) : base(infos) {
            thisLoad.name = "Elevator";
        }
        private ElevatorLoad thisLoad
        {
            get
            {
                return (ElevatorLoad)LoadInfos;
            }
        }

        private ElevatorRenderer thisRenderer
        {
            get
            {
                return (ElevatorRenderer)Renderer;
            }
        }
        public string REGENERATIVE_DRIVE { get { return Traductions.GetTraduction("REGENERATIVE_DRIVE"); } }
        public string REGENERATIVE_DRIVE_KW { get { return Traductions.GetTraduction("REGENERATIVE_DRIVE_KW"); } }
    }
    public class FirePumpViewModel : BaseMotorViewModel {
        public FirePumpViewModel(ALoadInfos infos) : base(infos) {
            thisLoad.name = "Fire Pump";
        }
        private FirePumpLoad thisLoad
        {
            get
            {
                return (FirePumpLoad)LoadInfos;
            }
        }

        private FirePumpRenderer thisRenderer
        {
            get
            {
                return (FirePumpRenderer)Renderer;
            }
        }
    }
    public class GenericCalculationResultViewModel : GenericLoadViewModel {
        public GenericCalculationResultViewModel(ALoadInfos infos) : base(infos) { }

        private GenericPowerLoadRenderer thisRenderer
        {
            get
            {
                return (GenericPowerLoadRenderer)Renderer;
            }
        }

        public override void InitNewLoad() {
            base.InitNewLoad();

            LoadInfos.calculation_result.RunningLoadCalculation.PropertyChanged += RunningLoadCalculation_PropertyChanged;
        }

        public override void InitCreatedLoad() {
            base.InitCreatedLoad();

            LoadInfos.calculation_result.RunningLoadCalculation.PropertyChanged += RunningLoadCalculation_PropertyChanged;
        }

        public override void DestroyLoad() {
            base.DestroyLoad();
            LoadInfos.calculation_result.RunningLoadCalculation.PropertyChanged -= RunningLoadCalculation_PropertyChanged;
        }

        private void RunningLoadCalculation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            thisRenderer.RefreshQuantityUnitsPower();
        }
    }
}
