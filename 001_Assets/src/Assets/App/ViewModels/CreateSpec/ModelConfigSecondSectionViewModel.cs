/*
 * Backs a model-configuration screen section with option lists and selections for cooling system,
 * air cleaner, controller, literature kits and up to four line circuit breakers, raising
 * OnPropertyChanged as values change. Initialize must run first: it stores the model that the
 * breaker-rating setters later pass to QuickspecDAO, loads every list, and fills each item's
 * traduction from its name. It then reads the generator's breaker count to decide how many breaker
 * slots are shown and gives each shown slot the first rating. Assigning a rating fetches that
 * slot's amperage list and selects its first entry, so each slot's rating and amperage stay
 * paired.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO.Quickspec;
using QuicksizeDAL;
using System.Collections.Generic;
using System.Linq;

namespace Assets.App.ViewModels.CreateSpec
{
    public class ModelConfigSecondSectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Option lists for the view, filled by Initialize and replaced as whole lists rather than
        /// edited in place.
        /// </summary>
        private List<AirCleanerModel> airCleaners;
        private List<CircuitBreakerRatingModel> circuitBreakerRatings;
        /// <summary>
        /// One amperage list per breaker slot, refilled by the matching rating setter whenever that
        /// slot gets a different non-null rating.
        /// </summary>
        private List<int> circuitBreakerAmps1;
        private List<int> circuitBreakerAmps2;
        private List<int> circuitBreakerAmps3;
        private List<int> circuitBreakerAmps4;
        private List<ControllerModel> controllerModels;
        private List<CoolingSystemModel> coolingSystems;
        private List<LiteratureKitModel> literatureKits;
        private AirCleanerModel airCleaner;
        private ControllerModel controllerModel;
        private CoolingSystemModel coolingSystem;
        /// <summary>
        /// Selected rating per slot; slot n works with circuitBreakerAmpsn, circuitBreakerAmpn and
        /// visibilityBreakern.
        /// </summary>
        private CircuitBreakerRatingModel circuitBreakerRating1;
        private CircuitBreakerRatingModel circuitBreakerRating2;
        private CircuitBreakerRatingModel circuitBreakerRating3;
        private CircuitBreakerRatingModel circuitBreakerRating4;
        /// <summary>
        /// Selected amperage per slot; 0 when the slot has not been given any available amperage.
        /// </summary>
        private int circuitBreakerAmp1;
        private int circuitBreakerAmp2;
        private int circuitBreakerAmp3;
        private int circuitBreakerAmp4;
        /// <summary>
        /// Which breaker slots are shown; only Initialize sets these, from the generator's breaker
        /// count.
        /// </summary>
        private bool visibilityBreaker1;
        private bool visibilityBreaker2;
        private bool visibilityBreaker3;
        private bool visibilityBreaker4;
        /// <summary>
        /// Model given to Initialize and read by the rating setters when they fetch amperages, so
        /// it has to be set before any rating is assigned.
        /// </summary>
        private string model;
        /// <summary>
        /// Localized labels; each read calls Traductions.GetTraduction again, so nothing is cached
        /// here.
        /// </summary>
        public string GENERATOR_COMPONENTS { get => Traductions.GetTraduction("GENERATOR_COMPONENTS"); }
        public string COOLING_SYSTEMS { get => Traductions.GetTraduction("COOLING_SYSTEMS"); }
        public string AIR_CLEANER { get => Traductions.GetTraduction("AIR_CLEANER"); }
        public string CONTROLLERS { get => Traductions.GetTraduction("CONTROLLERS"); }
        public string LITERATURE_KITS { get => Traductions.GetTraduction("LITERATURE_KITS"); }
        public string CIRCUIT_BREAKERS { get => Traductions.GetTraduction("CIRCUIT_BREAKERS"); }
        public string LINE_CIRCUIT_BREAKER_RATING { get => Traductions.GetTraduction("LINE_CIRCUIT_BREAKER_RATING"); }
        public string LINE_CIRCUIT_BREAKER_AMPERAGE { get => Traductions.GetTraduction("LINE_CIRCUIT_BREAKER_AMPERAGE"); }

        /// <summary>
        /// List&lt;T&gt; does not overload !=, so this compares references: assigning a different
        /// list raises the change, while assigning the same instance again after editing it raises
        /// nothing and the view is not told.
        /// </summary>
        public List<AirCleanerModel> AirCleaners
        {
            get => airCleaners;
            set
            {
                if (airCleaners != value)
                {
                    airCleaners = value;
                    OnPropertyChanged(nameof(AirCleaners));
                }
            }
        }
        public List<CircuitBreakerRatingModel> CircuitBreakerRatings
        {
            get => circuitBreakerRatings;
            set
            {
                if (circuitBreakerRatings != value)
                {
                    circuitBreakerRatings = value;
                    OnPropertyChanged(nameof(CircuitBreakerRatings));
                }
            }
        }
        public List<int> CircuitBreakerAmps1
        {
            get => circuitBreakerAmps1;
            set
            {
                if (circuitBreakerAmps1 != value)
                {
                    circuitBreakerAmps1 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmps1));
                }
            }
        }
        public List<int> CircuitBreakerAmps2
        {
            get => circuitBreakerAmps2;
            set
            {
                if (circuitBreakerAmps2 != value)
                {
                    circuitBreakerAmps2 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmps2));
                }
            }
        }
        public List<int> CircuitBreakerAmps3
        {
            get => circuitBreakerAmps3;
            set
            {
                if (circuitBreakerAmps3 != value)
                {
                    circuitBreakerAmps3 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmps3));
                }
            }
        }
        public List<int> CircuitBreakerAmps4
        {
            get => circuitBreakerAmps4;
            set
            {
                if (circuitBreakerAmps4 != value)
                {
                    circuitBreakerAmps4 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmps4));
                }
            }
        }
        public List<ControllerModel> ControllerModels
        {
            get => controllerModels;
            set
            {
                if (controllerModels != value)
                {
                    controllerModels = value;
                    OnPropertyChanged(nameof(ControllerModels));
                }
            }
        }
        public List<CoolingSystemModel> CoolingSystems
        {
            get => coolingSystems;
            set
            {
                if (coolingSystems != value)
                {
                    coolingSystems = value;
                    OnPropertyChanged(nameof(CoolingSystems));
                }
            }
        }
        public List<LiteratureKitModel> LiteratureKits
        {
           get => literatureKits;
            set
            {
                if (literatureKits != value)
                {
                    literatureKits = value;
                    OnPropertyChanged(nameof(LiteratureKits));
                }
            }
        }
        /// <summary>
        /// Single selections for air cleaner, controller and cooling system; Initialize loads their
        /// option lists but does not set these.
        /// </summary>
        public AirCleanerModel AirCleaner
        {
            get => airCleaner;
            set
            {
                if (airCleaner != value)
                {
                    airCleaner = value;
                    OnPropertyChanged(nameof(AirCleaner));
                }
            }
        }
        public ControllerModel ControllerModel
        {
            get => controllerModel;
            set
            {
                if (controllerModel != value)
                {
                    controllerModel = value;
                    OnPropertyChanged(nameof(ControllerModel));
                }
            }
        }
        public CoolingSystemModel CoolingSystem
        {
            get => coolingSystem;
            set
            {
                if (coolingSystem != value)
                {
                    coolingSystem = value;
                    OnPropertyChanged(nameof(CoolingSystem));
                }
            }
        }
        /// <summary>
        /// Besides notifying, a different non-null rating triggers a QuickspecDAO lookup of the
        /// amperages for the stored model and this rating's id, then selects the first one through
        /// CircuitBreakerAmp1 so its own notification fires too.
        /// </summary>
        public CircuitBreakerRatingModel CircuitBreakerRating1
        {
            get => circuitBreakerRating1;
            set
            {
                if (circuitBreakerRating1 != value)
                {
                    circuitBreakerRating1 = value;
                    OnPropertyChanged(nameof(CircuitBreakerRating1));
                    // A null rating, for example from FirstOrDefault on an empty rating list,
                    // skips the lookup and leaves the previous amperage list and amp as they were.
                    if(value != null)
                    {
                        CircuitBreakerAmps1 = new QuickspecDAO().GetModelAvailableCircuitBreakerAmps(model, value.id);
                        // FirstOrDefault on an empty List<int> yields 0, so a rating with no
                        // available amperages leaves the slot at amp 0.
                        CircuitBreakerAmp1 = CircuitBreakerAmps1.FirstOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// Works like slot 1, but fills CircuitBreakerAmps2 and CircuitBreakerAmp2.
        /// </summary>
        public CircuitBreakerRatingModel CircuitBreakerRating2
        {
            get => circuitBreakerRating2;
            set
            {
                if (circuitBreakerRating2 != value)
                {
                    circuitBreakerRating2 = value;
                    OnPropertyChanged(nameof(CircuitBreakerRating2));
                    if (value != null)
                    {
                        CircuitBreakerAmps2 = new QuickspecDAO().GetModelAvailableCircuitBreakerAmps(model, value.id);
                        CircuitBreakerAmp2 = CircuitBreakerAmps2.FirstOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// Works like slot 1, but fills CircuitBreakerAmps3 and CircuitBreakerAmp3.
        /// </summary>
        public CircuitBreakerRatingModel CircuitBreakerRating3
        {
            get => circuitBreakerRating3;
            set
            {
                if (circuitBreakerRating3 != value)
                {
                    circuitBreakerRating3 = value;
                    OnPropertyChanged(nameof(CircuitBreakerRating3));
                    if (value != null)
                    {
                        CircuitBreakerAmps3 = new QuickspecDAO().GetModelAvailableCircuitBreakerAmps(model, value.id);
                        CircuitBreakerAmp3 = CircuitBreakerAmps3.FirstOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// Works like slot 1, but fills CircuitBreakerAmps4 and CircuitBreakerAmp4.
        /// </summary>
        public CircuitBreakerRatingModel CircuitBreakerRating4
        {
            get => circuitBreakerRating4;
            set
            {
                if (circuitBreakerRating4 != value)
                {
                    circuitBreakerRating4 = value;
                    OnPropertyChanged(nameof(CircuitBreakerRating4));
                    if (value != null)
                    {
                        CircuitBreakerAmps4 = new QuickspecDAO().GetModelAvailableCircuitBreakerAmps(model, value.id);
                        CircuitBreakerAmp4 = CircuitBreakerAmps4.FirstOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// Plain notifying value; nothing here checks that it is one of CircuitBreakerAmps1.
        /// </summary>
        public int CircuitBreakerAmp1
        {
            get => circuitBreakerAmp1;
            set
            {
                if (circuitBreakerAmp1 != value)
                {
                    circuitBreakerAmp1 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmp1));
                }
            }
        }
        public int CircuitBreakerAmp2
        {
            get => circuitBreakerAmp2;
            set
            {
                if (circuitBreakerAmp2 != value)
                {
                    circuitBreakerAmp2 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmp2));
                }
            }
        }
        public int CircuitBreakerAmp3
        {
            get => circuitBreakerAmp3;
            set
            {
                if (circuitBreakerAmp3 != value)
                {
                    circuitBreakerAmp3 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmp3));
                }
            }
        }
        public int CircuitBreakerAmp4
        {
            get => circuitBreakerAmp4;
            set
            {
                if (circuitBreakerAmp4 != value)
                {
                    circuitBreakerAmp4 = value;
                    OnPropertyChanged(nameof(CircuitBreakerAmp4));
                }
            }
        }
        /// <summary>
        /// Only Initialize sets these flags; hiding a slot does not clear its rating or amperage.
        /// </summary>
        public bool VisibilityBreaker1
        {
            get => visibilityBreaker1;
            set
            {
                if (visibilityBreaker1 != value)
                {
                    visibilityBreaker1 = value;
                    OnPropertyChanged(nameof(VisibilityBreaker1));
                }
            }
        }
        public bool VisibilityBreaker2
        {
            get => visibilityBreaker2;
            set
            {
                if (visibilityBreaker2 != value)
                {
                    visibilityBreaker2 = value;
                    OnPropertyChanged(nameof(VisibilityBreaker2));
                }
            }
        }
        public bool VisibilityBreaker3
        {
            get => visibilityBreaker3;
            set
            {
                if (visibilityBreaker3 != value)
                {
                    visibilityBreaker3 = value;
                    OnPropertyChanged(nameof(VisibilityBreaker3));
                }
            }
        }
        public bool VisibilityBreaker4
        {
            get => visibilityBreaker4;
            set
            {
                if (visibilityBreaker4 != value)
                {
                    visibilityBreaker4 = value;
                    OnPropertyChanged(nameof(VisibilityBreaker4));
                }
            }
        }

        /// <summary>
        /// Loads every option list for the model, translates the items, publishes them, and then
        /// sets up breaker slots from the generator's breaker count; the steps rely on this order.
        /// </summary>
        public void Initialize(string model, int frequencyId, bool ul2200Required)
        {
            // Stored first because the rating assignments in the switch below call setters that
            // read this field.
            this.model = model;
            // Each lookup creates its own QuickspecDAO; air cleaners depend on the model and the
            // ul2200Required flag.
            List<AirCleanerModel> airCleaners = new QuickspecDAO().GetModelAirCleaners(model, ul2200Required);
            // Called with no arguments, so the ratings offered are the same for every model; only
            // the amperages fetched later depend on the model.
            List<CircuitBreakerRatingModel> availableCircuitBreakersRatings = new QuickspecDAO().GetModelAvailableCircuitBreakerRating();
            // Controllers and cooling systems are filtered by both model and frequencyId.
            List<ControllerModel> controllers = new QuickspecDAO().GetControllers(model, frequencyId);
            List<CoolingSystemModel> coolingSystems = new QuickspecDAO().GetCoolingSystems(model, frequencyId);
            List<LiteratureKitModel> literatureKits = new QuickspecDAO().GetLiteratureKits();

            // An empty air-cleaner result still gives the user one choice: a placeholder with id 1
            // whose name is a translation key.
            if (airCleaners.Count == 0)
                airCleaners.Add(new AirCleanerModel() { id = 1, name = "STANDARD_AIR_CLEANER" });
            // Runs after the fallback is added so the placeholder's traduction is filled like the
            // loaded items; each item's name is used as its translation key.
            foreach (var item in airCleaners)
                item.traduction = Traductions.GetTraduction(item.name);
            foreach (var item in availableCircuitBreakersRatings)
                item.traduction = Traductions.GetTraduction(item.name);
            foreach (var item in controllers)
                item.traduction = Traductions.GetTraduction(item.name);
            foreach (var item in coolingSystems)
                item.traduction = Traductions.GetTraduction(item.name);
            foreach (var item in literatureKits)
                item.traduction = Traductions.GetTraduction(item.name);
            // Published before the switch because the switch reads CircuitBreakerRatings rather
            // than the local list.
            AirCleaners = airCleaners;
            CircuitBreakerRatings = availableCircuitBreakersRatings;
            ControllerModels = controllers;
            CoolingSystems = coolingSystems;
            LiteratureKits = literatureKits;

            // The breaker count decides how many of the four slots are shown and pre-filled.
            int generatorNumberOfBreakers = new QuickspecDAO().GetGeneratorNumberOfCircuitBreakers(model);
            switch (generatorNumberOfBreakers)
            {
                // With no breakers every slot is hidden, but ratings and amps from an earlier
                // Initialize call stay set.
                case 0:
                    VisibilityBreaker1 = false;
                    VisibilityBreaker2 = false;
                    VisibilityBreaker3 = false;
                    VisibilityBreaker4 = false;
                    break;
                case 1:
                    // If slot 1 already holds this same rating object, the setter sees no change
                    // and the amperage list is not fetched again for the new model.
                    CircuitBreakerRating1 = CircuitBreakerRatings.FirstOrDefault();
                    VisibilityBreaker1 = true;
                    VisibilityBreaker2 = false;
                    VisibilityBreaker3 = false;
                    VisibilityBreaker4 = false;
                    break;
                case 2:
                    // A chained assignment runs right to left and passes the same rating to each
                    // setter, so slot 2 is set first, then slot 1, and each makes its own amperage
                    // lookup: two slots mean two DAO calls.
                    CircuitBreakerRating1 = CircuitBreakerRating2 = CircuitBreakerRatings.FirstOrDefault();
                    VisibilityBreaker1 = true;
                    VisibilityBreaker2 = true;
                    VisibilityBreaker3 = false;
                    VisibilityBreaker4 = false;
                    break;
                case 3:
                    // Three slots get the first rating and three separate amperage lookups; slot 4
                    // is hidden.
                    CircuitBreakerRating1 = CircuitBreakerRating2 = CircuitBreakerRating3 = CircuitBreakerRatings.FirstOrDefault();
                    VisibilityBreaker1 = true;
                    VisibilityBreaker2 = true;
                    VisibilityBreaker3 = true;
                    VisibilityBreaker4 = false;
                    break;
                // Covers every count not matched above: 4 or more, and also negative counts. A
                // count of 6, for example, still shows only the four slots this class has.
                default:
                    CircuitBreakerRating1 = CircuitBreakerRating2 = CircuitBreakerRating3 = CircuitBreakerRating4 = CircuitBreakerRatings.FirstOrDefault();
                    VisibilityBreaker1 = true;
                    VisibilityBreaker2 = true;
                    VisibilityBreaker3 = true;
                    VisibilityBreaker4 = true;
                    break;
            }
        }
    }
}
