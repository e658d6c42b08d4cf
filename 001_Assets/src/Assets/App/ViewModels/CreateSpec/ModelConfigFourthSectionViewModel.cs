/*
 * View model for the fourth section of a model configuration screen. It loads per-model option
 * lists (enclosure materials, sound levels, fuel tanks, silencers, warranties) from QuickspecDAO
 * and fills each item's traduction display text. It exposes each list alongside a selected-item
 * property, and both kinds raise property-changed notifications. Initialize must run first,
 * because it stores the model that GetEnclosureTypes later queries with. Selecting an enclosure
 * material starts a second query for enclosure types. The first of those types becomes selected,
 * which in turn sets SoundVisible.
 */
using System.Collections.Generic;
using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuicksizeDAL;
using QuickSizeBO;
using QuickSizeBO.Quickspec;
using System.Linq;


namespace Assets.App.ViewModels.CreateSpec
{
    public class ModelConfigFourthSectionViewModel : BaseViewModel
    {
        /// <summary>
        /// The label properties below look up translated text for their key on every read; nothing
        /// is cached.
        /// </summary>
        public string SYSTEM_WARRANTY
        {
            get
            {
                return Traductions.GetTraduction("SYSTEM_WARRANTY");
            }
        }

        public string WARRANTY_LBL
        {
            get
            {
                return Traductions.GetTraduction("WARRANTY");
            }
        }

        public string SILENCERS_LBL
        {
            get
            {
                return Traductions.GetTraduction("SILENCERS");
            }
        }

        public string SUBBASE_FUEL_TANKS
        {
            get
            {
                return Traductions.GetTraduction("SUBBASE_FUEL_TANKS");
            }
        }

        public string SOUND_LEVEL
        {
            get
            {
                return Traductions.GetTraduction("SOUND_LEVEL");
            }
        }

        public string ENCLOSURE
        {
            get
            {
                return Traductions.GetTraduction("ENCLOSURE");
            }
        }

        public string ENCL_TANKS_SIL
        {
            get
            {
                return Traductions.GetTraduction("ENCL_TANKS_SIL");
            }
        }

        /// <summary>
        /// The list setters compare by reference. Mutating the same list instance in place and
        /// assigning it again raises no notification.
        /// </summary>
        private List<EnclosureMaterialModel> enclosureMaterials;
        public List<EnclosureMaterialModel> EnclosureMaterials
        {
            get
            {
                return this.enclosureMaterials;
            }

            set
            {
                if (this.enclosureMaterials != value)
                {
                    this.enclosureMaterials = value;
                    this.OnPropertyChanged("EnclosureMaterials");
                }
            }
        }

        private List<EnclosureModel> enclosureTypes;
        public List<EnclosureModel> EnclosureTypes
        {
            get
            {
                return this.enclosureTypes;
            }

            set
            {
                if (this.enclosureTypes != value)
                {
                    this.enclosureTypes = value;
                    this.OnPropertyChanged("EnclosureTypes");
                }
            }
        }

        private List<int> soundLevels;
        public List<int> SoundLevels
        {
            get
            {
                return this.soundLevels;
            }

            set
            {
                if (this.soundLevels != value)
                {
                    this.soundLevels = value;
                    this.OnPropertyChanged("SoundLevels");
                    // Setting a new list also selects its first level, so an empty list sets
                    // SoundLevel to 0. FirstOrDefault throws on a null source, so value must not
                    // be null here.
                    this.SoundLevel = value.FirstOrDefault();
                }
            }
        }

        private List<FuelTankModel> fuelTankModels;
        public List<FuelTankModel> FuelTankModels
        {
            get
            {
                return this.fuelTankModels;
            }

            set
            {
                if (this.fuelTankModels != value)
                {
                    this.fuelTankModels = value;
                    this.OnPropertyChanged("FuelTankModels");
                }
            }
        }

        private List<SilencerModel> silencers;
        public List<SilencerModel> Silencers
        {
            get
            {
                return this.silencers;
            }

            set
            {
                if (this.silencers != value)
                {
                    this.silencers = value;
                    this.OnPropertyChanged("Silencers");
                }
            }
        }

        private List<WarrantyModel> warranties;
        public List<WarrantyModel> Warranties
        {
            get
            {
                return this.warranties;
            }

            set
            {
                if (this.warranties != value)
                {
                    this.warranties = value;
                    this.OnPropertyChanged("Warranties");
                }
            }
        }

        private EnclosureMaterialModel enclosureMaterial;
        public EnclosureMaterialModel EnclosureMaterial
        {
            get
            {
                return this.enclosureMaterial;
            }

            set
            {
                if (this.enclosureMaterial != value)
                {
                    this.enclosureMaterial = value;
                    this.OnPropertyChanged("EnclosureMaterial");

                    // The notification for the new material goes out before the type list is
                    // reloaded. The reload then replaces EnclosureTypes and selects its first
                    // entry.
                    this.GetEnclosureTypes();
                }
            }
        }

        private EnclosureModel enclosureType;
        public EnclosureModel EnclosureType
        {
            get
            {
                return this.enclosureType;
            }

            set
            {
                if (this.enclosureType != value)
                {
                    this.enclosureType = value;
                    this.OnPropertyChanged("EnclosureType");

                    // Sound options are shown only when the selected enclosure type has id 1. A
                    // null selection, such as from an empty type list, hides them.
                    this.SoundVisible = value != null && value.id == 1;
                }
            }
        }

        /// <summary>
        /// Starts at 0 and stays 0 until SoundLevels is assigned a non-empty list or the view sets
        /// it.
        /// </summary>
        private int soundLevel;
        public int SoundLevel
        {
            get
            {
                return this.soundLevel;
            }

            set
            {
                if (this.soundLevel != value)
                {
                    this.soundLevel = value;
                    this.OnPropertyChanged("SoundLevel");
                }
            }
        }

        private FuelTankModel fuelTankModel;
        public FuelTankModel FuelTankModel
        {
            get
            {
                return this.fuelTankModel;
            }

            set
            {
                if (this.fuelTankModel != value)
                {
                    this.fuelTankModel = value;
                    this.OnPropertyChanged("FuelTankModel");
                }
            }
        }

        private SilencerModel silencer;
        public SilencerModel Silencer
        {
            get
            {
                return this.silencer;
            }

            set
            {
                if (this.silencer != value)
                {
                    this.silencer = value;
                    this.OnPropertyChanged("Silencer");
                }
            }
        }

        private WarrantyModel warranty;
        public WarrantyModel Warranty
        {
            get
            {
                return this.warranty;
            }

            set
            {
                if (this.warranty != value)
                {
                    this.warranty = value;
                    this.OnPropertyChanged("Warranty");
                }
            }
        }

        private bool soundVisible;
        public bool SoundVisible
        {
            get
            {
                return this.soundVisible;
            }

            set
            {
                if (this.soundVisible != value)
                {
                    this.soundVisible = value;
                    this.OnPropertyChanged("SoundVisible");
                }
            }
        }

        /// <summary>
        /// Set by Initialize and read by GetEnclosureTypes; it is null until Initialize has run.
        /// </summary>
        private string model;

        public ModelConfigFourthSectionViewModel()
        {
        }

        public void Initialize(string model, bool csaCertifiedEngine, bool ul2200, AltTempRiseDutyModel altTempRise)
        {
            // Stored first so that any enclosure material selection made afterwards queries types
            // for this model.
            this.model = model;

            var enclosureMaterials = new QuickspecDAO(null).GetModelEnclosureMaterials(model);

            foreach (var enclosureMaterial in enclosureMaterials)
            {
                // Each material's display text is the translation looked up by its name.
                enclosureMaterial.traduction = Traductions.GetTraduction(enclosureMaterial.name);
            }

            // A placeholder at index 0 shows "-" with an empty name and its id left at the type's
            // default. Selecting it is not null, so it still triggers an enclosure type query
            // using that default id.
            enclosureMaterials.Insert(0, new EnclosureMaterialModel { name = string.Empty, traduction = "-" });

            this.EnclosureMaterials = enclosureMaterials;
            // Assigning through the property also sets SoundLevel to the first level returned.
            this.SoundLevels = new QuickspecDAO(null).GetModelSoundLevels(model);

            var fuelTankModels = new QuickspecDAO(null).GetModelFuelTanks(model, csaCertifiedEngine);

            foreach (var fuelTank in fuelTankModels)
            {
                // Tanks with no gallon count keep whatever traduction the DAO returned.
                if (fuelTank.numberOfGallons.HasValue)
                {
                    var state = fuelTank.stateTank ? Traductions.GetTraduction("STATE_TANK") : string.Empty;
                    // With stateTank true and 500 gallons this gives the STATE_TANK text, then
                    // "500", then the GALLONS text. With stateTank false, state is empty and the
                    // format yields " 500"; Trim drops the leading space, so the result is "500"
                    // followed by the GALLONS text.
                    var qty = string.Format("{0} {1}", state, fuelTank.numberOfGallons).Trim();
                    fuelTank.traduction = string.Format("{0} {1}", qty, Traductions.GetTraduction("GALLONS"));
                }
            }

            // Placeholder entry showing "-", with every other field left at its default.
            fuelTankModels.Insert(0, new FuelTankModel { traduction = "-" });

            this.FuelTankModels = fuelTankModels;

            var silencers = new QuickspecDAO(null).GetModelSilencers(model, ul2200);

            foreach (var silencer in silencers)
            {
                silencer.traduction = Traductions.GetTraduction(silencer.name);
            }

            // Same "-" placeholder with an empty name as for enclosure materials.
            silencers.Insert(0, new SilencerModel { name = string.Empty, traduction = "-" });
            this.Silencers = silencers;

            var warranties = new QuickspecDAO(null).GetModelWarranties(model);

            // 0 means no default warranty was found, so a real warranty with id 0 could never
            // become the default.
            var selectedID = 0;

            foreach (var warranty in warranties)
            {
                // Warranty labels depend on the duty rating's name. STANDBY is tested before
                // PRIME, so a name containing both takes the standby labels. In either branch only
                // STANDARD_ONE_YEAR is chosen as the default selection. Names not matched here
                // keep their existing traduction until the fallback below.
                if (altTempRise != null)
                {
                    if (altTempRise.name.Contains("STANDBY"))
                    {
                        if (warranty.name.Equals("STANDARD_ONE_YEAR"))
                        {
                            warranty.traduction = Traductions.GetTraduction("STATIONARY_STANDBY_ONE_YEAR");
                            selectedID = warranty.id;
                        }
                        else if (warranty.name.Equals("TWO_YEAR_BASIC_EXTENDED"))
                        {
                            warranty.traduction = Traductions.GetTraduction("EXTENDED_STATIONARY_STANDBY_TWO_YEAR");
                        }
                        else if (warranty.name.Equals("FIVE_YEAR_BASIC_EXTENDED"))
                        {
                            warranty.traduction = Traductions.GetTraduction("EXTENDED_STATIONARY_STANDBY_FIVE_YEAR");
                        }
                        else if (warranty.name.Equals("FIVE_YEAR_COMPREHENSIVE"))
                        {
                            warranty.traduction = Traductions.GetTraduction("EXTENDED_COMPREHENSIVE_STATIONARY_STANDBY_FIVE_YEAR");
                        }
                        else if (warranty.name.Equals("TEN_YEAR_MAJOR_COMP"))
                        {
                            warranty.traduction = Traductions.GetTraduction("EXTENDED_COMP_STATIONARY_STANDBY_TEN_YEAR");
                        }
                    }
                    else if (altTempRise.name.Contains("PRIME"))
                    {
                        if (warranty.name.Equals("STANDARD_ONE_YEAR"))
                        {
                            warranty.traduction = Traductions.GetTraduction("ONE_YEAR_PRIME_POWER");
                            selectedID = warranty.id;
                        }
                        else if (warranty.name.Equals("TWO_YEAR_PRIME_EXTENDED"))
                        {
                            warranty.traduction = Traductions.GetTraduction("EXTENDED_PRIME_STATIONARY_STANDBY_TWO_YEAR");
                        }
                    }
                }

                // Any warranty still without display text falls back to the translation of its own
                // name. This covers altTempRise being null, a rating matching neither branch, or
                // an unmatched warranty name. Text already set by the DAO or the branches above is
                // kept.
                if (string.IsNullOrEmpty(warranty.traduction))
                {
                    warranty.traduction = Traductions.GetTraduction(warranty.name);
                }
            }

            this.Warranties = warranties;

            // Warranty is assigned only when a default was found; otherwise it keeps its previous
            // value.
            if (selectedID != 0)
            {
                // The lookup runs against the list just assigned, so the selected object is the
                // same instance the view binds to.
                this.Warranty = Warranties.FirstOrDefault(x => x.id == selectedID);
            }
        }

        private void GetEnclosureTypes()
        {
            // A null material skips the reload, leaving the previous EnclosureTypes and
            // EnclosureType unchanged. The "-" placeholder is not null, so it does not take this
            // early return.
            if (this.EnclosureMaterial == null)
            {
                return;
            }

            // Types are filtered by both the stored model and the selected material's id.
            var enclosureTypes = new QuickspecDAO(null).GetModelEnclosureTypes(this.model, EnclosureMaterial.id);

            foreach (var enclosureType in enclosureTypes)
            {
                enclosureType.traduction = Traductions.GetTraduction(enclosureType.name);
            }

            this.EnclosureTypes = enclosureTypes;
            // The first type becomes selected, which updates SoundVisible through the
            // EnclosureType setter. An empty list selects null and hides the sound options.
            this.EnclosureType = this.EnclosureTypes.FirstOrDefault();
        }
    }
}
