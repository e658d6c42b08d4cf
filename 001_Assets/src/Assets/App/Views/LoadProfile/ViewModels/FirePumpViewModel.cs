/*
 * Binds a fire pump load to the motor view model base and names it "Fire Pump". The typed
 * accessors cast LoadInfos and Renderer, which throw when read if those are not a FirePumpLoad and
 * a FirePumpRenderer.
 */
using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels {
    public class FirePumpViewModel : BaseMotorViewModel {
        public FirePumpViewModel(ALoadInfos infos) : base(infos) {
            thisLoad.name = "Fire Pump";
        }
        private FirePumpLoad thisLoad
        {
            get
            {
                return (FirePumpLoad)LoadInfos;
            }
        }

        private FirePumpRenderer thisRenderer
        {
            get
            {
                return (FirePumpRenderer)Renderer;
            }
        }
    }
}
