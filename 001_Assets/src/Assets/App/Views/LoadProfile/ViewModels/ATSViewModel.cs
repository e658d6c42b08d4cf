/*
 * View model for an ATS load that exposes its kVA rating for binding. Setting the rating writes it
 * to the underlying load, asks the renderer to recompute amps, then raises a change notification.
 * The constructor names the load, InitNewLoad hides efficiency and common properties, and AMPS
 * supplies a translated label.
 */
using Assets.App.Views.LoadProfile.ViewModels;
using Assets.App.Class;
using QuickSizeBO;
using Noesis;
using System.Runtime.CompilerServices;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class ATSViewModel : GenericLoadViewModel
    {
        /// <summary>
        /// Cast on each access; throws InvalidCastException if the base holds another load type.
        /// </summary>
        ATSLoad thisLoad => (ATSLoad)LoadInfos;
        ATSRenderer thisRenderer => (ATSRenderer)Renderer;

        double? _kva_rating;
        public double? kva_rating
        {
            get => thisLoad.kva_rating;
            set
            {
                // Equal values are ignored, so re-assigning the same rating triggers no amps
                // refresh or notification.
                if (thisLoad.kva_rating != value)
                {
                    thisLoad.kva_rating = value;
                    _kva_rating = value;
                    thisRenderer.RefreshAMPS();
                    OnPropertyChanged("kva_rating");
                }
            }
        }

        public ATSViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Brivetia ATS";
        }

        public override void InitNewLoad()
        {
            thisLoad.ShowEfficiency = false;
            thisLoad.ShowCommonProperties = false;
        }

        public string AMPS { get => Traductions.GetTraduction("AMPS"); }
    }
}
