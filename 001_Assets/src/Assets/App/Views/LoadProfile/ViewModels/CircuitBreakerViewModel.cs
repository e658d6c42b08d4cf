/*
 * Backs the circuit breaker's view by reading and writing its kVA rating and amps on the
 * CircuitBreakerLoad held as LoadInfos. Each real change makes the CircuitBreakerRenderer redraw
 * that value and raises PropertyChanged. A new load starts at 80 kVA, which is one of the two
 * values DoubleArray offers.
 */
using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels {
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

        /// <summary>
        /// Builds a fresh array on every read, and its 80 is the same value InitNewLoad sets on a
        /// new load.
        /// </summary>
        public double[] DoubleArray { get { return new double[] { 80, 100 }; } }

        public double kva_ratingValue {
            get {
                // A load with no rating yet reads as 0 here, though the load itself still holds
                // null.
                return thisLoad.kva_rating ?? 0;
            }
            set {
                // Compares against the load rather than _kva_rating, so writing the stored value
                // again triggers no redraw or notification.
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
            // Goes through the setter, so the load, the renderer and bindings all get the 80; a
            // new load's null rating differs from 80, so the setter acts.
            kva_ratingValue = 80;
        }

        public override void InitCreatedLoad() {
            base.InitCreatedLoad();
        }

        public string AMPS { get { return Traductions.GetTraduction("AMPS"); } }
        public string KVA_RATING { get { return Traductions.GetTraduction("KVA_RATING"); } }
    }
}
