/*
 * Backs the editor for a transformer node in the load chart. A new transformer uses the voltage
 * returned by GetFirstParentTransformerSecondaryVoltage for both its primary and secondary
 * voltage. If there is none, it falls back to the first entry in the Voltages list. Property
 * changes to kva_rating, primary_voltage or secondary_voltage each refresh only the matching part
 * of the renderer. Unlike the other load view models here, it derives from GenericLoadViewModel
 * and keeps no error flag.
 */
using System.Linq;
using System.ComponentModel;
using QuickSizeBO;
using Assets.App.Class;
using UniRx;
using UnityEngine;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class TransformerViewModel : GenericLoadViewModel
    {
        private TransformerLoad thisLoad => LoadInfos as TransformerLoad;
        private TransformerRenderer thisRenderer => Renderer as TransformerRenderer;

        public TransformerViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Transformer";
        }

        public override void InitNewLoad()
        {
            base.InitNewLoad();
            // Null when there is no parent voltage to inherit, in which case the else branch uses
            // the list's first entry for both sides.
            VoltageModel ParentVoltage = GetFirstParentTransformerSecondaryVoltage(this);
            if (ParentVoltage != null)
            {
                // Both sides take the Voltages entry with the parent's id, so a new transformer
                // starts with equal primary and secondary voltage; an id that is not in the list
                // gives null.
                thisLoad.primary_voltage = Voltages.FirstOrDefault(x => x.id == ParentVoltage.id);
                thisLoad.secondary_voltage = Voltages.FirstOrDefault(x => x.id == ParentVoltage.id);
            }
            else
            {
                thisLoad.primary_voltage = Voltages.FirstOrDefault();
                thisLoad.secondary_voltage = Voltages.FirstOrDefault();
            }
        }
        /// <summary>
        /// Adds nothing to the base initialisation; saved voltages are not re-bound here.
        /// </summary>
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
        }

        protected override void LoadInfos_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.LoadInfos_PropertyChanged(sender, e);
            // Independent checks, each routing one property name to its own renderer refresh.
            if (e.PropertyName == "kva_rating")
            {
                thisRenderer.RefreshKvaRating();
            }
            if (e.PropertyName == "primary_voltage")
            {
                thisRenderer.RefreshPri_Voltage();
            }
            if (e.PropertyName == "secondary_voltage")
            {
                thisRenderer.RefreshSec_Voltage();
            }
        }

        public string KVA_RATING
        {
            get
            {
                return Traductions.GetTraduction("KVA_RATING");
            }
        }
        public string PRIMARY_VOLTAGE
        {
            get
            {
                return Traductions.GetTraduction("PRIMARY_VOLTAGE");
            }
        }
        public string SECONDARY_VOLTAGE
        {
            get
            {
                return Traductions.GetTraduction("SECONDARY_VOLTAGE");
            }
        }
        public string HELP_TRANSFORMER
        {
            get
            {
                return Traductions.GetTraduction("HELP_TRANSFORMER");
            }
        }
    }
}
