/*
 * Backs the editor for a medical-equipment load. It names the load and, when an existing load is
 * reopened, re-binds its saved voltage to the matching entry of the base class's Voltages list. It
 * keeps the renderer's error flag in step with the two kVA fields. After either init path, and
 * whenever max_peak_kva or continuous_kva changes on the load, the error state is re-checked; a
 * kVA change also refreshes the renderer's power display. The remaining properties return
 * translated labels for the view.
 */
using System.Linq;
using System.ComponentModel;
using QuickSizeBO;
using Assets.App.Class;
using UniRx;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class MedicalEquipmentLoadViewModel : GenericCalculationResultViewModel
    {
        /// <summary>
        /// Typed view of the base LoadInfos; it is null if the load passed in is of another type,
        /// so every use below relies on it being a MedicalEquipmentLoad.
        /// </summary>
        private MedicalEquipmentLoad thisLoad => LoadInfos as MedicalEquipmentLoad;
        private MedicalEquipmentRenderer thisRenderer => Renderer as MedicalEquipmentRenderer;

        public MedicalEquipmentLoadViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Medical Equipment";
        }

        public override void InitNewLoad()
        {
            base.InitNewLoad();
            ValidateLoadStatus();
        }
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            // Replaces the stored voltage with the Voltages entry that has the same id, so the
            // load holds the list's own object; if no id matches, voltage becomes null.
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            ValidateLoadStatus();
        }

        /// <summary>
        /// Flags an error when either kVA value is zero or negative, e.g. max_peak_kva 50 with
        /// continuous_kva 0 shows the error, and both positive clears it; does nothing before a
        /// renderer is attached.
        /// </summary>
        protected void ValidateLoadStatus()
        {
            if (thisRenderer == null) return;
            if (thisLoad.max_peak_kva <= 0 || thisLoad.continuous_kva <= 0)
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
            // Base handling runs first; only the two kVA property names trigger the refresh and
            // re-validation.
            if (e.PropertyName == "max_peak_kva" || e.PropertyName == "continuous_kva")
            {
                thisRenderer.RefreshQuantityUnitsPower();
                ValidateLoadStatus();
            }
        }

        public string MAX_VOLTAGE_DIP_PCT
        {
            get
            {
                return Traductions.GetTraduction("MAX_VOLTAGE_DIP_PCT");
            }
        }
        public string MAX_PEAK_KVA
        {
            get
            {
                return Traductions.GetTraduction("MAX_PEAK_KVA");
            }
        }
        public string PF_AT_MAX_PEAK_KVA
        {
            get
            {
                return Traductions.GetTraduction("PF_AT_MAX_PEAK_KVA");
            }
        }
        public string CONTINUOUS_KVA
        {
            get
            {
                return Traductions.GetTraduction("CONTINUOUS_KVA");
            }
        }
        public string CONTINUOUS_PF
        {
            get
            {
                return Traductions.GetTraduction("CONTINUOUS_PF");
            }
        }
    }
}
