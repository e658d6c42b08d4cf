/*
 * Backs the editor for an office-equipment load counted by device: computers, copiers, fax
 * machines and printers. New loads hide efficiency and start every count at zero, so a new load
 * with a renderer attached starts flagged as an error. Reopened loads re-bind their voltage by id
 * while keeping their harmonic values. Power-related property changes only refresh the renderer's
 * display, while changes to any of the four counts re-check the error flag. The remaining
 * properties return translated labels for the count fields.
 */
using System.Linq;
using System.ComponentModel;
using QuickSizeBO;
using Assets.App.Class;
using UniRx;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class OfficeEquipmentViewModel : GenericCalculationResultViewModel
    {
        private OfficeEquipmentLoad thisLoad => LoadInfos as OfficeEquipmentLoad;
        private OfficeEquipmentRenderer thisRenderer => Renderer as OfficeEquipmentRenderer;

        public OfficeEquipmentViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Office Equipment";
        }

        public override void InitNewLoad()
        {
            base.InitNewLoad();
            thisLoad.ShowEfficiency = false;
            thisLoad.nbComputers = 0;
            thisLoad.nbCopiers = 0;
            thisLoad.nbFaxMachines = 0;
            thisLoad.nbPrinters = 0;
            ValidateLoadStatus();
        }
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            // Harmonics are saved first and restored after the voltage reassignment, so the stored
            // values stay as loaded.
            var harmonics = thisLoad.CurrentHarmonics;
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            ValidateLoadStatus();
            thisLoad.CurrentHarmonics = harmonics;
        }

        /// <summary>
        /// The error shows only when all four counts are zero or less, and one device is enough to
        /// clear it; e.g. 0 computers, 0 copiers, 0 fax machines and 2 printers gives no error.
        /// </summary>
        protected void ValidateLoadStatus()
        {
            if (thisRenderer == null) return;
            if (thisLoad.nbComputers <= 0 &&
                thisLoad.nbCopiers <= 0 &&
                thisLoad.nbFaxMachines <= 0 &&
                thisLoad.nbPrinters <= 0)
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
            // These names refresh the display but do not re-validate, since validity depends only
            // on the four counts checked below.
            if (e.PropertyName == "quantity" || e.PropertyName == "kW" || e.PropertyName == "power")
            {
                thisRenderer.RefreshQuantityUnitsPower();
            }
            if (e.PropertyName == "nbComputers" || e.PropertyName == "nbCopiers" || e.PropertyName == "nbFaxMachines" || e.PropertyName == "nbPrinters")
            {
                ValidateLoadStatus();
            }
        }

        public string NUM_DESKTOP_COMPUTERS
        {
            get
            {
                return Traductions.GetTraduction("NUM_DESKTOP_COMPUTERS");
            }
        }
        public string NUM_PRINTERS
        {
            get
            {
                return Traductions.GetTraduction("NUM_PRINTERS");
            }
        }
        public string NUM_FAX
        {
            get
            {
                return Traductions.GetTraduction("NUM_FAX");
            }
        }
        public string NUM_COPIERS
        {
            get
            {
                return Traductions.GetTraduction("NUM_COPIERS");
            }
        }
    }
}
