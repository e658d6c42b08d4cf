/*
 * Backs the editor for a UPS load with a rectifier-type choice and an input-filtering switch.
 * RectifierTypes is queried with the current project's electrical phase, so the types offered
 * follow that setting. RectifierType and InputFilteringChecked cache their value, write it through
 * to ups_type and input_filtering, and raise change notifications. SetViewModelValues pulls the
 * load's values into those properties after construction and after each init path. The renderer's
 * error flag depends on rating alone and is re-checked when rating changes.
 */
using System.Linq;
using System.ComponentModel;
using QuickSizeBO;
using Assets.App.Class;
using UniRx;
using System.Collections.Generic;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class UPSLoadViewModel : GenericCalculationResultViewModel
    {
        private UPSLoad thisLoad => LoadInfos as UPSLoad;
        private UPSRenderer thisRenderer => Renderer as UPSRenderer;


        /// <summary>
        /// Cached selection; the RectifierType getter returns this field, not the load's ups_type.
        /// </summary>
        private UPSTypeModel rectifierType;
        private bool inputFilteringChecked;

        public List<UPSTypeModel> RectifierTypes
        {
            get
            {
                // Re-queried on every access, passing the phase from the current project's
                // electrical profile and false as the second argument.
                return dataController.Load.GetUPSTypes(dataController.Project.CurrentProject.profile_electrical.phase, false);
            }
        }
        public UPSTypeModel RectifierType
        {
            get
            {
                return rectifierType;
            }

            set
            {
                // Reference comparison against the cache; setting the same object again neither
                // touches the load nor notifies.
                if (rectifierType != value)
                {
                    rectifierType = value;
                    thisLoad.ups_type = value;
                    OnPropertyChanged("RectifierType");
                }
            }
        }
        public bool InputFilteringChecked
        {
            get
            {
                return inputFilteringChecked;
            }

            set
            {
                if (inputFilteringChecked != value)
                {
                    inputFilteringChecked = value;
                    thisLoad.input_filtering = value;
                    OnPropertyChanged("InputFilteringChecked");
                }
            }
        }

        public UPSLoadViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "UPS";

            SetViewModelValues();
        }

        public override void InitNewLoad()
        {
            base.InitNewLoad();
            // First type offered for the project's phase, or null if there is none.
            thisLoad.ups_type = RectifierTypes.FirstOrDefault();

            SetViewModelValues();
            thisLoad.EndCreation();
            ValidateLoadStatus();
        }
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            // Re-binds the saved type to the entry with the same id in the phase-based list. If
            // that id is no longer offered, ups_type becomes null and SetViewModelValues leaves
            // RectifierType unchanged.
            thisLoad.ups_type = RectifierTypes.FirstOrDefault(x => x.id == thisLoad.ups_type.id);
            SetViewModelValues();
            ValidateLoadStatus();
        }

        protected void ValidateLoadStatus()
        {
            if (thisRenderer == null) return;
            // E.g. rating 0 shows the error and rating 10 clears it.
            if (thisLoad.rating <= 0)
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
            if (e.PropertyName == "rating")
            {
                thisRenderer.RefreshQuantityUnitsPower();
                ValidateLoadStatus();
            }
        }

        /// <summary>
        /// input_filtering is nullable; when it is unset, the checkbox keeps its current value,
        /// which is false for a fresh view model.
        /// </summary>
        private void SetViewModelValues()
        {
            if (thisLoad.ups_type != null)
            {
                RectifierType = thisLoad.ups_type;
            }
            if (thisLoad.input_filtering != null)
            {
                InputFilteringChecked = thisLoad.input_filtering.Value;
            }
        }

        public string OUTPUT_RATING
        {
            get
            {
                return Traductions.GetTraduction("OUTPUT_RATING");
            }
        }
        public string LOADING_PCT
        {
            get
            {
                return Traductions.GetTraduction("LOADING_PCT");
            }
        }
        public string BATTERY_CHARGER_PCT
        {
            get
            {
                return Traductions.GetTraduction("BATTERY_CHARGER_PCT");
            }
        }
        public string RECTIFIER_TYPE
        {
            get
            {
                return Traductions.GetTraduction("RECTIFIER_TYPE");
            }
        }

    }
}
