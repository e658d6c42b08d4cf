/*
 * Edits a welder load by wrapping the base class's LoadInfos as a WelderLoad and its Renderer as a
 * WelderRenderer. The AC/DC choice rewrites the load's AC flag and fetches welder_specs from
 * WelderSpecsDAO, keyed by phase count (3 or 1) and "AC" or "DC". New loads start with nine zero
 * harmonics and AC. Existing loads keep their harmonics and have their voltage re-pointed into
 * Voltages. Any load whose running_kva is at or below zero puts the renderer into its error state.
 */
using Assets.App.Class;
using QuickSizeBO;
using QuicksizeDAL;
using System.Collections.Generic;
using System.Linq;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class WelderLoadViewModel : GenericCalculationResultViewModel
    {
        private string currentACDC;
        private bool inputFilteringChecked;

        /// <summary>
        /// Load
        /// </summary>
        private WelderLoad thisLoad
        {
            // Cast on every read, so a LoadInfos of another type throws InvalidCastException.
            get
            {
                return (WelderLoad)LoadInfos;
            }
        }
        /// <summary>
        /// Renderer
        /// </summary>
        private WelderRenderer thisRenderer
        {
            get
            {
                return (WelderRenderer)Renderer;
            }
        }

        /// <summary>
        /// AC/DC list
        /// </summary>
        public List<string> ACDC
        {
            get
            {
                // Builds a new list on each read.
                return new List<string> { "AC", "DC" };
            }
        }
        /// <summary>
        /// Current AC/DC
        /// </summary>
        public string CurrentACDC
        {
            get { return currentACDC; }
            set
            {
                // Any value other than "AC" sets AC to false, so welder specs are then fetched
                // with "DC". For example, "DC" with threePhase true calls GetWelderType(3, "DC").
                if (currentACDC != value)
                {
                    currentACDC = value;
                    thisLoad.AC = value == "AC";
                    thisLoad.welder_specs = new WelderSpecsDAO().GetWelderType(thisLoad.threePhase ? 3 : 1, thisLoad.AC ? "AC" : "DC");
                    OnPropertyChanged("CurrentACDC");
                }
            }
        }
        /// <summary>
        /// InputFiltering checked
        /// </summary>
        public bool InputFilteringChecked
        {
            get { return inputFilteringChecked; }
            set
            {
                if (inputFilteringChecked != value)
                {
                    inputFilteringChecked = value;
                    // Stores a non-null value, so a load with no filter value gains one once the
                    // checkbox changes.
                    thisLoad.input_filtering = value;
                    OnPropertyChanged("InputFilteringChecked");
                }
            }
        }

        /// <summary>
        /// currentACDC starts as null, so the setter call in SetViewModelValues always runs and
        /// fetches welder_specs.
        /// </summary>
        public WelderLoadViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Welder";
            SetViewModelValues();
        }

        /// <summary>
        /// Initialize New data
        /// </summary>
        public override void InitNewLoad()
        {
            base.InitNewLoad();
            // Nine zero harmonic values for a new load.
            thisLoad.SetCurrentHarmonics(new double[9]);
            thisLoad.welder_specs = new WelderSpecsDAO().GetWelderType(thisLoad.threePhase ? 3 : 1, thisLoad.AC ? "AC" : "DC");
            // Written to the field, bypassing the setter, so no fetch or notification happens
            // here. SetViewModelValues then calls the setter, and that does work only if AC
            // differs from "AC".
            currentACDC = "AC";

            SetViewModelValues();

            // The load is finished before its status is checked.
            thisLoad.EndCreation();
            ValidateLoadStatus();
        }

        /// <summary>
        /// Initialize created data
        /// </summary>
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            // Harmonics are captured here and written back at the end, so the load keeps them
            // whatever the steps in between do.
            var harmonics = thisLoad.CurrentHarmonics;
            // Replaces the load's voltage with the matching instance from Voltages, or null if no
            // id matches.
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            SetViewModelValues();
            ValidateLoadStatus();
            thisLoad.CurrentHarmonics = harmonics;
        }

        #region Others methods
        /// <summary>
        /// Checker of the Load status (In error or not)
        /// </summary>
        protected void ValidateLoadStatus()
        {
            // Without a renderer, no status is shown.
            if (thisRenderer == null)
                return;

            // For example, running_kva 0 or -3 turns the error on, and 5 turns it off.
            if (thisLoad.running_kva <= 0)
            {
                thisRenderer.SwitchError(true);
                return;
            }
            thisRenderer.SwitchError(false);
        }
        #region Events
        protected override void LoadInfos_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.LoadInfos_PropertyChanged(sender, e);
            // Only a running_kva change refreshes the renderer's power units and re-checks the
            // status.
            if (e.PropertyName == "running_kva")
            {
                thisRenderer.RefreshQuantityUnitsPower();
                ValidateLoadStatus();
            }
        }
        #endregion

        /// <summary>
        /// Initialize private datas according to Load 
        /// </summary>
        private void SetViewModelValues()
        {
            CurrentACDC = thisLoad.AC ? "AC" : "DC";
            // A null input_filtering leaves the checkbox state unchanged.
            if (thisLoad.input_filtering != null)
            {
                InputFilteringChecked = thisLoad.input_filtering.Value;
            }
        }
        #endregion

        #region Traductions
        /// <summary>
        /// Labels looked up through Traductions on every read.
        /// </summary>
        public string RUNNING_KVA => Traductions.GetTraduction("RUNNING_KVA");
        public string PEAK_KVA => Traductions.GetTraduction("PEAK_KVA");
        #endregion
    }
}
