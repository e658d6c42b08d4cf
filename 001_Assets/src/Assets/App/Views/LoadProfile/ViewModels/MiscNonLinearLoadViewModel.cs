/*
 * Backs the editor for a miscellaneous non-linear load, adding a rectifier-type choice and an
 * input-filtering switch to the shared load fields. UpsTypeModel and InputFilteringChecked write
 * straight through to the load's type_rectifier and input_filtering and raise their own change
 * notifications. SetViewModelValues copies the load's values back into them after construction and
 * after each init path. New loads start with nine zero harmonic values and the first rectifier
 * type and unit. Reopened loads re-bind unit, voltage and rectifier type to list entries by id
 * while keeping their harmonics. Power-related changes refresh the renderer and re-check the error
 * flag.
 */
using System.Linq;
using System.ComponentModel;
using QuickSizeBO;
using Assets.App.Class;
using UniRx;
using System.Collections.Generic;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class MiscNonLinearLoadViewModel : GenericCalculationResultViewModel
    {
        private MiscNonLinearLoad thisLoad => LoadInfos as MiscNonLinearLoad;
        private MiscNonLinearLoadRenderer thisRenderer => Renderer as MiscNonLinearLoadRenderer;

        /// <summary>
        /// Last rectifier type pushed through UpsTypeModel; it only serves to skip repeated sets,
        /// because the getter reads the load directly.
        /// </summary>
        private UPSTypeModel upsTypeModel;
        private bool inputFilteringChecked;

        public List<UPSTypeModel> UpsTypeModels
        {
            get
            {
                // Fetched from the data controller on every read with the fixed arguments 0 and
                // true; the current project's phase is not passed.
                return dataController.Load.GetUPSTypes(0, true);
            }
        }
        public UPSTypeModel UpsTypeModel
        {
            get
            {
                return thisLoad.type_rectifier;
            }

            set
            {
                // Compares against the cached field, not the load, so a value equal to the cache
                // is ignored even if the load's type_rectifier holds something else.
                if (upsTypeModel != value)
                {
                    upsTypeModel = value;
                    thisLoad.type_rectifier = value;
                    OnPropertyChanged("UpsTypeModel");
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

        public MiscNonLinearLoadViewModel(ALoadInfos infos) : base(infos)
        {
            thisLoad.name = "Misc. Non-Linear Load";

            SetViewModelValues();
        }

        public override void InitNewLoad()
        {
            base.InitNewLoad();
            // Starts the harmonic values as a nine-element array of zeros.
            thisLoad.SetCurrentHarmonics(new double[9]);
            thisLoad.type_rectifier = UpsTypeModels.FirstOrDefault();
            thisLoad.load_unit = LoadUnits.FirstOrDefault();

            SetViewModelValues();
            ValidateLoadStatus();
            // EndCreation is called only after type, unit and view-model values are set and the
            // status is checked.
            thisLoad.EndCreation();
        }
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            // Harmonics are saved before the re-binding and written back at the end, so whatever
            // the reassignments in between do to them, the load keeps the values it was opened
            // with.
            var harmonics = thisLoad.CurrentHarmonics;
            thisLoad.load_unit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            thisLoad.type_rectifier = UpsTypeModels.FirstOrDefault(x => x.id == thisLoad.type_rectifier.id);

            SetViewModelValues();
            ValidateLoadStatus();
            thisLoad.CurrentHarmonics = harmonics;
        }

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

        /// <summary>
        /// Only non-null load values are copied, so a missing rectifier type or unset
        /// input_filtering leaves the view model's current values in place.
        /// </summary>
        private void SetViewModelValues()
        {
            if (thisLoad.type_rectifier != null)
            {
                UpsTypeModel = thisLoad.type_rectifier;
            }
            if (thisLoad.input_filtering != null)
            {
                InputFilteringChecked = thisLoad.input_filtering.Value;
            }
        }

        public string RECTIFIER_TYPE
        {
            get
            {
                return Traductions.GetTraduction("RECTIFIER_TYPE");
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
