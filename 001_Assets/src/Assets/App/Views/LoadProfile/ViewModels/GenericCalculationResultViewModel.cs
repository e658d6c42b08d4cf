/*
 * Keeps a load's renderer in step with its running-load calculation. Once a new or existing load
 * is set up, each PropertyChanged from calculation_result.RunningLoadCalculation calls
 * RefreshQuantityUnitsPower on the GenericPowerLoadRenderer. DestroyLoad unhooks that handler.
 */
using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels {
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

            // Each init path subscribes once, so running both on one instance would subscribe
            // twice and refresh twice per change.
            LoadInfos.calculation_result.RunningLoadCalculation.PropertyChanged += RunningLoadCalculation_PropertyChanged;
        }

        public override void DestroyLoad() {
            base.DestroyLoad();
            // Without this unsubscribe, the event would keep a reference to this view model and
            // keep calling its renderer after the load is destroyed.
            LoadInfos.calculation_result.RunningLoadCalculation.PropertyChanged -= RunningLoadCalculation_PropertyChanged;
        }

        private void RunningLoadCalculation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            thisRenderer.RefreshQuantityUnitsPower();
        }
    }
}
