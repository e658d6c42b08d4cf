/*
 * Binds a lighting load's type, ballast and input-filtering option to the LightingLoad behind the
 * base view model, and ties its renderer's error state to the load's power. Selections cascade:
 * choosing a type replaces the ballast list with that type's list, which then selects the list's
 * first ballast, and each step writes into the load. InitNewLoad seeds defaults, while
 * InitCreatedLoad resolves the stored selections against the choice lists by id.
 */
using Assets.App.Class;
using QuickSizeBO;
using QuickSizeCalculation;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class LightingLoadViewModel : GenericCalculationResultViewModel
    {
        #region Fields

        private QuickSizeBO.LightingTypeModel lighting_type;
        private List<QuickSizeBO.LightingBallastModel> lightingBallasts = null;
        private QuickSizeBO.LightingBallastModel lightingBallast = null;
        private bool inputFilteringChecked = false;

        #endregion
        #region View Accessors
        /// <summary>
        /// Casts LoadInfos on every read, so the infos passed to the constructor must be a
        /// LightingLoad.
        /// </summary>
        public LightingLoad thisLoad { get { return (LightingLoad)LoadInfos; } }

        private LightRenderer thisRenderer { get { return (LightRenderer)this.Renderer; } }
        #endregion

        public List<LightingTypeModel> LightingTypes { get { return dataController.Load.LightingTypes; } }
        public LightingTypeModel Lighting_Type
        {
            get
            {
                return lighting_type;
            }
            set
            {
                if (lighting_type != value)
                {
                    lighting_type = value;
                    thisLoad.lighting_type = value;
                    OnPropertyChanged("Lighting_Type");

                    // A null type leaves the previous ballast list and ballast in place.
                    if(value!=null)
                    {
                        LightingBallasts = value.list_ballast;
                    }
                }
            }
        }
     
        public List<LightingBallastModel> LightingBallasts
        {
            get
            {
                return lightingBallasts;
            }
            set
            {
                if(lightingBallasts != value)
                {
                    lightingBallasts = value;
                    OnPropertyChanged("LightingBallasts");

                    if(value != null)
                    {
                        // Picks the first ballast of the new list; an empty list yields null,
                        // which the LightingBallast setter ignores, so the old ballast stays.
                        LightingBallast = value.FirstOrDefault();
                    }
                }
            }
        }

        public LightingBallastModel LightingBallast
        {
            get
            {
                return lightingBallast;
            }
            set
            {
                // Null is never stored, so once a ballast is set it can only be replaced by
                // another ballast.
                if(lightingBallast != value && value != null)
                {
                    lightingBallast = value;
                    thisLoad.lighting_ballast = value;
                    OnPropertyChanged("LightingBallast");
                }
            }
        }

        public bool InputFilteringChecked
        {
            get {
                return inputFilteringChecked;
            }
            set {
                if (inputFilteringChecked != value)
                {
                    inputFilteringChecked = value;
                    thisLoad.input_filtering = value;
                    OnPropertyChanged("InputFilteringChecked");
                }
            }
        }

        #region Constructor
        public LightingLoadViewModel(ALoadInfos infos) : base(infos)
        {
            // Sets the display name before copying the stored filtering flag into the checkbox.
            thisLoad.name = "Lighting";

            SetViewModelValues();
        }
        #endregion

        #region Methods

        public override void InitNewLoad()
        {
            base.InitNewLoad();

            // A new load starts with nine harmonic values, all zero.
            thisLoad.SetCurrentHarmonics(new double[9]);

            thisLoad.load_unit = LoadUnits.FirstOrDefault();

            // Setting the type also selects that type's first ballast through the cascade.
            Lighting_Type = LightingTypes.FirstOrDefault();

            thisLoad.ShowEfficiency = false;

            SetViewModelValues();

            // The status check runs last, after all the defaults above are in place.
            thisLoad.EndCreation();
            ValidateLoadStatus();
        }

        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();

            var harmonics = thisLoad.CurrentHarmonics;

            thisLoad.load_unit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);

            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);

            // The stored ballast id is read before the type is set, because the type's cascade
            // overwrites thisLoad.lighting_ballast with the first ballast in the type's list.
            int idBallast = thisLoad.lighting_ballast.id;

            Lighting_Type = LightingTypes.FirstOrDefault(x => x.id == thisLoad.lighting_type.id);

            // Looks up the saved id in the list the type has just supplied; if that list lacks it,
            // the setter ignores the null and the first ballast remains.
            LightingBallast = LightingBallasts.FirstOrDefault(x => x.id == idBallast);

            SetViewModelValues();

            ValidateLoadStatus();

            // Restores the harmonics captured on entry, so the load ends with them whatever the
            // reassignments above did.
            thisLoad.CurrentHarmonics = harmonics;
        }

        protected void ValidateLoadStatus()
        {
            // With no renderer attached there is nothing to show, so the check is skipped.
            if (thisRenderer == null)
                return;

            // A power of 0 or less turns the error display on; any positive power turns it off.
            if(thisLoad.power <= 0)
            {
                thisRenderer.SwitchError(true);

                return;
            }

            thisRenderer.SwitchError(false);
        }

        protected override void LoadInfos_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.LoadInfos_PropertyChanged(sender, e);

            // Quantity, kW and power changes all refresh the power display and rerun the status
            // check, because power decides the error state.
            if(e.PropertyName == "quantity" || e.PropertyName == "kW" || e.PropertyName == "power")
            {
                thisRenderer.RefreshQuantityUnitsPower();
                ValidateLoadStatus();
            }

            if (e.PropertyName == "lighting_type")
            {
                thisRenderer.RefreshLightingType();
            }
        }

        void SetViewModelValues()
        {
            // A null flag leaves the checkbox at its current value; only a stored true or false is
            // copied in.
            if(thisLoad.input_filtering.HasValue)
            {
                InputFilteringChecked = thisLoad.input_filtering.Value;
            }
        }
        #endregion

        #region Traductions
        public string LIGHTINGLOAD_LIGHTING_TYPE { get { return Traductions.GetTraduction("LIGHTINGLOAD_LIGHTING_TYPE"); } }

        public string LIGHTINGLOAD_LIGHTING_BALLAST { get { return Traductions.GetTraduction("LIGHTINGLOAD_LIGHTING_BALLAST"); } }

        #endregion
    }
}
