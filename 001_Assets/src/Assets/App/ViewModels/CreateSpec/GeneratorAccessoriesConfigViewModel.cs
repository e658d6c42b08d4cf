/*
 * Loads the generator accessories for a model and the ul2200 flag, translates each one, appends
 * one battery entry found by kW rating, and publishes the list sorted by translated text. When the
 * lookup returns no accessories, only a translated "no accessories" label is set, and the list
 * keeps its previous value.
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
    public class GeneratorAccessoriesConfigViewModel : BaseViewModel
    {
        private string accessoriesLbl;
        public string AccessoriesLbl
        {
            get { return accessoriesLbl; }
            set
            {
                if (accessoriesLbl != value)
                {
                    accessoriesLbl = value;
                    OnPropertyChanged("AccessoriesLbl");
                }
            }
        }

        private List<OptionModel> accessories = null;
        public List<OptionModel> Accessories
        {
            get { return accessories; }
            set
            {
                if (accessories != value)
                {
                    accessories = value;
                    OnPropertyChanged("Accessories");
                }
            }
        }

        #region Initialize

        public GeneratorAccessoriesConfigViewModel()
        {

        }

        public void Initialize(string model, bool ul2200, double model_kw, int fuelType)
        {
            // Cleared first so that a label from an earlier call does not remain once accessories
            // are found.
            AccessoriesLbl = "";

            var accessories = new QuickspecDAO().GetGeneratorAccessories(model, ul2200);

            // cas où il n'y a pas d'accessoires
            if (accessories.Count == 0)
            {
                AccessoriesLbl = Traductions.GetTraduction("NO_ACCESSORIES");
                // Returning here also skips the battery lookup, so a model with no accessories
                // never gets a battery entry.
                return;
            }

            

            foreach (var option in accessories)
            {
                option.traduction = Traductions.GetTraduction(option.name);
                option.is_accessory = true;
            }


            //Insert the battery option
            var modelbattery = new QuickspecDAO().GetModelBattery(model_kw, fuelType);
            // The battery matching both the kW rating and the fuel type is tried first. When none
            // matches, the lookup falls back to the kW rating alone.
            if (modelbattery == null)
                modelbattery = new QuickspecDAO().GetModelBattery(model_kw);
            if (modelbattery != null)
            {
                // The battery entry has is_accessory set to false and is labelled with the BATTERY
                // translation rather than its own name. It therefore sorts under that label among
                // the accessories.
                accessories.Add(new OptionModel() { id = modelbattery.Item1, is_accessory = false, name = modelbattery.Item2, traduction = Traductions.GetTraduction("BATTERY") });
            }

            Accessories = accessories.OrderBy(x => x.traduction).ToList();
        }

        #endregion
    }
}
