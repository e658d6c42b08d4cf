/*
 * Motor-load editor that only names the load "Motor"; all other behaviour comes from
 * BaseMotorViewModel.
 */
using QuickSizeBO;
using Assets.App.Class;
using UniRx;
using UnityEngine;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class MotorViewModel : BaseMotorViewModel
    {
        private MotorLoad thisLoad => LoadInfos as MotorLoad;

        public MotorViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Motor";
        }
    }
}
