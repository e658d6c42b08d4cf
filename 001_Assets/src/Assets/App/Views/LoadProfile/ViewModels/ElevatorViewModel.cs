/*
 * Binds an elevator load to the motor view model base, names it "Elevator" on construction and
 * adds the translated labels for its regenerative drive fields.
 */
using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels {
    public class ElevatorViewModel : BaseMotorViewModel {
        public ElevatorViewModel(ALoadInfos infos) : base(infos) {
            // The base constructor has already run at this point, so this name replaces any name
            // the base gave the load.
            thisLoad.name = "Elevator";
        }
        private ElevatorLoad thisLoad
        {
            get
            {
                return (ElevatorLoad)LoadInfos;
            }
        }

        private ElevatorRenderer thisRenderer
        {
            get
            {
                return (ElevatorRenderer)Renderer;
            }
        }
        public string REGENERATIVE_DRIVE { get { return Traductions.GetTraduction("REGENERATIVE_DRIVE"); } }
        public string REGENERATIVE_DRIVE_KW { get { return Traductions.GetTraduction("REGENERATIVE_DRIVE_KW"); } }
    }
}
