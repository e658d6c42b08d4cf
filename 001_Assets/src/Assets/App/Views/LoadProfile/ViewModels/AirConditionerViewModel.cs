/*
 * View model for an air conditioner load, built on the motor view model, that names the load on
 * construction. Its string properties return translated labels for compressor count, heating kW
 * per ton and SEER.
 */
using Assets.App.Views.LoadProfile.ViewModels;
using Assets.App.Class;
using QuickSizeBO;
using System.Runtime.CompilerServices;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class AirConditionerViewModel : BaseMotorViewModel
    {

        /// <summary>
        /// Cast on each access; a LoadInfos of another type throws InvalidCastException here.
        /// </summary>
        AirConditionerLoad thisLoad => (AirConditionerLoad)LoadInfos;
        AirConditionerRenderer thisRenderer => (AirConditionerRenderer)Renderer;

        public AirConditionerViewModel(ALoadInfos infos):base(infos)
        {
            thisLoad.name = "Air Conditioning";
        }

        public string LOAD_PROPS_NB_COMPRESSORS { get => Traductions.GetTraduction("LOAD_PROPS_NB_COMPRESSORS"); }
        public string LOAD_PROPS_HEATING_KW_PER_TON { get => Traductions.GetTraduction("LOAD_PROPS_HEATING_KW_PER_TON"); }
        public string LOAD_PROPS_SEER { get => Traductions.GetTraduction("LOAD_PROPS_SEER"); }
    }
}
