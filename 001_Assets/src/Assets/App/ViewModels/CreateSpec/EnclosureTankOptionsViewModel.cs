/*
 * Loads the enclosure and fuel tank option lists for a model, stores each option's translated name
 * on the option, and exposes both lists sorted by that translated text for binding. Initialize
 * fills each list only when its matching argument has a value, so either list can stay null or
 * keep an earlier result.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO.Quickspec;
using QuicksizeDAL;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.App.ViewModels.CreateSpec
{
    public class EnclosureTankOptionsViewModel : BaseViewModel
    {
        #region Translate

        public string ENCLOSURE_TANK_OPTIONS { get { return Traductions.GetTraduction("ENCLOSURE_OPTIONS"); } }
        public string FUEL_TANK_OPTIONS { get { return Traductions.GetTraduction("FUEL_TANK_OPTIONS"); } }

        #endregion

        #region Properties

        /// <summary>
        /// Stays null until Initialize runs with an enclosure type id. The setter compares
        /// references, so each new list built by Initialize raises a change notification.
        /// </summary>
        private List<OptionModel> enclosureOptions = null;
        public List<OptionModel> EnclosureOptions
        {
            get { return enclosureOptions; }
            set
            {
                if (enclosureOptions != value)
                {
                    enclosureOptions = value;
                    OnPropertyChanged("EnclosureOptions");
                }
            }
        }

        private List<OptionModel> tankOptions = null;
        public List<OptionModel> TankOptions
        {
            get { return tankOptions; }
            set
            {
                if (tankOptions != value)
                {
                    tankOptions = value;
                    OnPropertyChanged("TankOptions");
                }
            }
        }       

        #endregion

        #region Initialize

        public EnclosureTankOptionsViewModel()
        {

        }

        /// <summary>
        /// The two lookups are independent. A null enclosureTypeId leaves EnclosureOptions
        /// untouched, and a null stateTank leaves TankOptions untouched.
        /// </summary>
        public void Initialize(string model, int? enclosureTypeId, bool? stateTank)
        {
            if (enclosureTypeId.HasValue)
            {
                var options = new QuickspecDAO().GetModelEnclosureOptions(model, enclosureTypeId.Value);

                foreach (var option in options)
                {
                    // The translation is written onto the option itself, so the sort below and the
                    // bound view use the same text.
                    option.traduction = Traductions.GetTraduction(option.name);
                }

                EnclosureOptions = options.OrderBy(x => x.traduction).ToList();
            }

            if (stateTank.HasValue)
            {
                var options = new QuickspecDAO().GetModelFuelTankOptions(model, stateTank.Value);

                foreach (var option in options)
                {
                    option.traduction = Traductions.GetTraduction(option.name);
                }

                // The tank options come back in the same form as the enclosure options and get the
                // same translate-then-sort treatment.
                TankOptions = options.OrderBy(x => x.traduction).ToList();
            }
        }

        #endregion
    }
}
