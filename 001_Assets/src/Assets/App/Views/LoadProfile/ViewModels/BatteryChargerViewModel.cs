/*
 * Adapts a battery charger load for its editing view, keeping the view model, the load's fields
 * and the renderer's error display in step. For a new load it picks the first load unit and
 * charger type and the rectifier whose translated label matches the 6-pulse SCR entry, then ends
 * creation. For an existing load it swaps unit, voltage, type and rectifier for the matching
 * instances in the current lists by id. Property changes on the load refresh the power text, the
 * error flag and whether the charge current and rectifier type fields are shown.
 */
using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels {
    public class BatteryChargerViewModel : GenericCalculationResultViewModel {
        /// <summary>
        /// Mirrors the load's nullable input_filtering and is written back to it through
        /// InputFilteringChecked.
        /// </summary>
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
                // Only a real change writes to the load and raises the notification, so
                // SetViewModelValues copying an equal value causes no event.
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
            // Charge current is shown only when the unit is named DC_VOLTAGE.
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
            // The harmonics are captured before the lookups and written back at the end, so the
            // stored values are kept across the reassignments below.
            var harmonics = thisLoad.CurrentHarmonics;

            // An id with no match in the list gives null here.
            thisLoad.load_unit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);

            thisLoad.ShowChargeCurrent = (thisLoad.load_unit.name == "DC_VOLTAGE");
            thisLoad.battery_charger_type = BatteryChargerTypes.FirstOrDefault(x => x.id == thisLoad.battery_charger_type.id);
            thisLoad.battery_charger_rectifier = thisLoad.battery_charger_type.list_type_rectifiers.FirstOrDefault(x => x.id == thisLoad.battery_charger_rectifier.id);

            thisLoad.CurrentHarmonics = harmonics;

            SetViewModelValues();
            ValidateLoadStatus();
        }

        protected void ValidateLoadStatus() {
            // With no renderer there is no error display to update.
            if (thisRenderer == null) {
                return;
            }

            // Zero or negative power counts as an error, so power 0 gives SwitchError(true).
            if (thisLoad.power <= 0) {
                thisRenderer.SwitchError(true);
            } else {
                thisRenderer.SwitchError(false);
            }
        }

        protected override void LoadInfos_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            base.LoadInfos_PropertyChanged(sender, e);
            // Any of these three changes rewrites the shown power string and then checks the error
            // state again.
            if (e.PropertyName == "quantity" || e.PropertyName == "kW" || e.PropertyName == "power") {
                thisRenderer.Power.text = thisRenderer.GetPowerString();
                ValidateLoadStatus();
            }

            if (e.PropertyName == "load_unit") {
                thisLoad.ShowChargeCurrent = (thisLoad.load_unit.name == "DC_VOLTAGE") ? true : false;
            }

            if (e.PropertyName == "battery_charger_type") {
                // The rectifier choice is shown only when the type lists more than one rectifier;
                // a null list or a single entry hides it.
                thisLoad.ShowRectifierType = ((thisLoad.battery_charger_type.list_type_rectifiers != null) && (thisLoad.battery_charger_type.list_type_rectifiers.Count > 1)) ? true : false;
            }
        }

        private void SetViewModelValues() {
            // A null input_filtering leaves the checkbox as it was.
            if (thisLoad.input_filtering != null) {
                InputFilteringChecked = (bool)thisLoad.input_filtering;
            }
        }

        /// <summary>
        /// Translated labels for the view.
        /// </summary>
        public string CHARGE_CURRENT { get { return Traductions.GetTraduction("CHARGE_CURRENT"); } }
        public string APPLICATION { get { return Traductions.GetTraduction("APPLICATION"); } }
        public string TYPE { get { return Traductions.GetTraduction("TYPE"); } }
    }
}
