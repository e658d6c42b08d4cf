/*
 * Backs the editor for a miscellaneous linear load. It names the load, picks or restores its load
 * unit and voltage from the base class's lists, and ties the renderer's error flag to the power
 * value. New loads get the first available unit; reopened loads get the list entries whose ids
 * match the saved ones. Changes to quantity, kW or power refresh the renderer's power display and
 * re-check the error.
 */
using System.Linq;
using System.ComponentModel;
using QuickSizeBO;
using Assets.App.Class;
using UniRx;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class MiscLinearLoadViewModel : GenericCalculationResultViewModel
    {
        private MiscLinearLoad thisLoad => LoadInfos as MiscLinearLoad;
        private MiscLinearLoadRenderer thisRenderer => Renderer as MiscLinearLoadRenderer;

        public MiscLinearLoadViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Misc. Linear Load";
        }

        public override void InitNewLoad()
        {
            base.InitNewLoad();
            // First unit in LoadUnits, or null if the list is empty.
            thisLoad.load_unit = LoadUnits.FirstOrDefault();
            ValidateLoadStatus();
        }
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            // Swaps in the LoadUnits and Voltages entries with the saved ids; an unmatched id
            // leaves that field null.
            thisLoad.load_unit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            ValidateLoadStatus();
        }

        /// <summary>
        /// The error shows while power is zero or negative, e.g. power 0 gives the error and 5
        /// clears it; this is skipped when no renderer is attached.
        /// </summary>
        protected void ValidateLoadStatus()
        {
            if (thisRenderer == null) return;
            if (thisLoad.power <= 0)
            {
                thisRenderer.SwitchError(true);
            }
            else
            {
                thisRenderer.SwitchError(false);
            }
        }

        protected override void LoadInfos_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.LoadInfos_PropertyChanged(sender, e);
            if (e.PropertyName == "quantity" || e.PropertyName == "kW" || e.PropertyName == "power")
            {
                thisRenderer.RefreshQuantityUnitsPower();
                ValidateLoadStatus();
            }
        }

        public string STARTING_POWER
        {
            get
            {
                return Traductions.GetTraduction("STARTING_POWER");
            }
        }
    }
}
