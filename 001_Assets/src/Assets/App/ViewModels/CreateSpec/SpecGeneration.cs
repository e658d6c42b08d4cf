/*
 * Builds the QSD_DonneesDeGeneration payload for spec generation. For a generator, GetGenSpecData
 * collects bookmark and document pairs from QuickspecDAO for the model and the chosen options into
 * data.documents, then fills data.variables with the generator's values and the user's translated
 * choices. The transfer switch and switchgear methods share GetOptionsSpecData, which builds the
 * payload from a list of OPTION entries. SetVariable skips empty names and values, so a choice
 * that yields null or an empty string leaves its variable out of the payload.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.App.Class;
using QuickSizeBO;
using QuickSizeBO.Quickspec;
using QuickSizeBO.QuickspecData;
using QuicksizeDAL;

namespace Assets.App.ViewModels.CreateSpec
{
    /// <summary>
    /// Données des specs pour le générateur de specs de l'API web : les choix de l'utilisateur, avec les signets et
    /// documents de la base genset (QuickspecDAO pour une génératrice ; OPTION, VARIABLE et GROUPED_BOOKMARK pour un
    /// commutateur de transfert ou un appareillage)
    /// </summary>
    public class SpecGeneration
    {
        private const string FILE = "FILE";

        #region Génératrice
        public QSD_DonneesDeGeneration GetGenSpecData(AltTempRiseDutyModel altTempRiseDuty, int? batteryId, List<LiteratureKitModel> literatureKits,
            WarrantyModel warranty, ControllerModel controller, CoolingSystemModel coolingSystem, FuelTankModel fuelTank, AirCleanerModel airCleaner,
            List<int> accessories, List<int> enclosureOptions, List<int> tankOptions, bool ul2200, bool seismic, int fuelTypeId,
            GeneratorModel generator, string language, string outputType,
            QuicksizeDAL.Tuple<double, string> maxTemp, QuicksizeDAL.Tuple<double, string> altitude,
            QuicksizeDAL.Tuple<CircuitBreakerRatingModel, int?> circuitBreaker1, QuicksizeDAL.Tuple<CircuitBreakerRatingModel, int?> circuitBreaker2,
            QuicksizeDAL.Tuple<CircuitBreakerRatingModel, int?> circuitBreaker3, QuicksizeDAL.Tuple<CircuitBreakerRatingModel, int?> circuitBreaker4,
            EnclosureMaterialModel enclosureMaterial, EnclosureModel enclosure, SilencerModel silencer, int startingVoltage)
        {
            // language and outputType are passed through unchanged. The method reads
            // generator.model and other generator fields directly, so generator must not be null.
            QSD_DonneesDeGeneration data = new QSD_DonneesDeGeneration { language = language, outputType = outputType };
            QuickspecDAO quickspecDAO = new QuickspecDAO();

            // Documents : celui du modèle pour son carburant, la batterie, les options de boîtier et de réservoir, les accessoires
            AddDocuments(data, quickspecDAO.GetBookmarkAndDocument(generator.model, fuelTypeId));
            // Each optional group is queried only when it has something, so a null or empty list
            // adds no documents.
            if (batteryId != null)
                AddDocuments(data, quickspecDAO.GetBookmarkAndDocument(null, null, batteryId));
            if (enclosureOptions != null && enclosureOptions.Count > 0)
                AddDocuments(data, quickspecDAO.GetBookmarkAndDocument(null, null, null, enclosureOptions));
            if (tankOptions != null && tankOptions.Count > 0)
                AddDocuments(data, quickspecDAO.GetBookmarkAndDocument(null, null, null, null, tankOptions));
            if (accessories != null && accessories.Count > 0)
            {
                // Only the dictionary's Values are used; each one adds its document under its own
                // bookmark.
                foreach (BookmarkDocumentModel document in quickspecDAO.GetAccessoriesBookmarkAndDocument(generator.model, accessories).Values)
                    AddDocument(data, document.bookmark, document.document);
            }

            // Variables : le groupe électrogène et ses conditions
            SetVariable(data, "MODEL", generator.model);
            SetVariable(data, "ALTERNATOR", generator.alternator);
            // Numbers use InvariantCulture so the text does not depend on the machine's locale:
            // 250.5 stays 250.5, not 250,5.
            SetVariable(data, "RATED_KW", generator.rated_kw.ToString(CultureInfo.InvariantCulture));
            SetVariable(data, "DUTY", altTempRiseDuty == null ? null : Traductions.GetTraduction(altTempRiseDuty.name));
            SetVariable(data, "VOLTAGE", generator.voltage == null ? null : generator.voltage.name);
            SetVariable(data, "FREQUENCY", generator.frequency == null ? null : generator.frequency.name);
            SetVariable(data, "PHASE", generator.phase.ToString(CultureInfo.InvariantCulture));
            SetVariable(data, "FUEL_TYPE", generator.fuel_type == null ? null : Traductions.GetTraduction(generator.fuel_type.name));
            // UL 2200 and seismic are written as the translated REQUIRED or NOT_REQUIRED text
            // rather than as booleans.
            SetVariable(data, "UL_2200", Traductions.GetTraduction(ul2200 ? "REQUIRED" : "NOT_REQUIRED"));
            SetVariable(data, "SEISMIC", Traductions.GetTraduction(seismic ? "REQUIRED" : "NOT_REQUIRED"));
            SetVariable(data, "MAX_AMBIENT_TEMP", Measure(maxTemp));
            SetVariable(data, "ALTITUDE", Measure(altitude));
            // A starting voltage of 0 counts as not given and leaves the variable out.
            SetVariable(data, "STARTING_VOLTAGE", startingVoltage == 0 ? null : startingVoltage.ToString(CultureInfo.InvariantCulture));

            // Variables : les choix (les entrées « - » ne choisissent rien)
            SetVariable(data, "CONTROLLER", Label(controller));
            SetVariable(data, "COOLING_SYSTEM", Label(coolingSystem));
            SetVariable(data, "AIR_CLEANER", Label(airCleaner));
            SetVariable(data, "LITERATURE_KITS", literatureKits == null ? null : string.Join(", ", literatureKits.Select(x => x.traduction)));
            SetVariable(data, "WARRANTY", Label(warranty));
            // A fuel tank with id 0, or a material or silencer with an empty name, counts as no
            // choice and is left out.
            SetVariable(data, "FUEL_TANK", fuelTank == null || fuelTank.id == 0 ? null : Label(fuelTank));
            SetVariable(data, "ENCLOSURE_MATERIAL", enclosureMaterial == null || string.IsNullOrEmpty(enclosureMaterial.name) ? null : Label(enclosureMaterial));
            SetVariable(data, "ENCLOSURE", Label(enclosure));
            // The sound level text comes from enclosure.dba and is left out when soundLevel is 0.
            SetVariable(data, "SOUND_LEVEL", enclosure == null || enclosure.soundLevel == 0 ? null : enclosure.dba);
            SetVariable(data, "SILENCER", silencer == null || string.IsNullOrEmpty(silencer.name) ? null : Label(silencer));
            // Breakers are numbered 1 to 4 in the variable names; a null tuple adds nothing for
            // that number.
            SetCircuitBreaker(data, 1, circuitBreaker1);
            SetCircuitBreaker(data, 2, circuitBreaker2);
            SetCircuitBreaker(data, 3, circuitBreaker3);
            SetCircuitBreaker(data, 4, circuitBreaker4);

            return data;
        }

        private static void SetCircuitBreaker(QSD_DonneesDeGeneration data, int number, QuicksizeDAL.Tuple<CircuitBreakerRatingModel, int?> circuitBreaker)
        {
            if (circuitBreaker == null)
                return;

            // For breaker 2, this gives CIRCUIT_BREAKER_2_RATING with the rating's translated
            // label and CIRCUIT_BREAKER_2_AMPS with the amps. The amps variable is left out when
            // Item2 is null.
            SetVariable(data, "CIRCUIT_BREAKER_" + number + "_RATING", Label(circuitBreaker.Item1));
            SetVariable(data, "CIRCUIT_BREAKER_" + number + "_AMPS", circuitBreaker.Item2 == null ? null : circuitBreaker.Item2.Value.ToString(CultureInfo.InvariantCulture));
        }

        private static string Measure(QuicksizeDAL.Tuple<double, string> measure)
        {
            // Gives the value, then the unit, separated by a space: a tuple (1500, "m") gives
            // "1500 m".
            return measure == null ? null : measure.Item1.ToString(CultureInfo.InvariantCulture) + " " + measure.Item2;
        }

        private static string Label(Translatable choice)
        {
            // Uses the translation already stored on the item rather than looking it up again.
            return choice == null ? null : choice.traduction;
        }
        #endregion

        #region Commutateur de transfert et appareillage
        public QSD_DonneesDeGeneration GetATSSpecData(string language, List<OPTION> options, Dictionary<string, string> otherData)
        {
            return GetOptionsSpecData(language, options, otherData);
        }

        public QSD_DonneesDeGeneration GetSWSpecData(string language, List<OPTION> options, Dictionary<string, string> otherData)
        {
            return GetOptionsSpecData(language, options, otherData);
        }

        /// <summary>
        /// Le modèle des options, le libellé de chaque option à son signet, les variables des options et les autres
        /// données, et les signets groupés dont toutes les options sont choisies
        /// </summary>
        private static QSD_DonneesDeGeneration GetOptionsSpecData(string language, List<OPTION> options, Dictionary<string, string> otherData)
        {
            // The output type is fixed to FILE here, while for the generator the caller chooses
            // outputType.
            QSD_DonneesDeGeneration data = new QSD_DonneesDeGeneration { language = language, outputType = FILE };
            // Labels come from the OPTION table's translator for the requested language, which
            // need not be the interface language.
            TranslationDAO translations = TranslationDAO.getTranslator(GensetDataDAO.tab_OPTION, language);

            // Options are read in list order; the first one with a non-empty templateName sets the
            // template, and the template is null if none has one.
            data.template = options.Select(x => x.templateName).FirstOrDefault(x => !string.IsNullOrEmpty(x));
            foreach (OPTION option in options)
            {
                // Later writes win. SetVariable assigns by key, so an option variable or an
                // otherData entry with the same name replaces an earlier bookmark value.
                SetVariable(data, option.BOOKMARK, translations.Get(option.VALUE_CODE));
                foreach (KeyValuePair<string, string> variable in option.VARIABLES)
                    SetVariable(data, variable.Key, variable.Value);
            }
            foreach (KeyValuePair<string, string> variable in otherData)
                SetVariable(data, variable.Key, variable.Value);

            // Only the names of the grouped bookmarks are kept.
            data.groupedBookmarks = GROUPED_BOOKMARK.getGroupedBookmarks(options).Select(x => x.BOOKMARK_NAME).ToList();

            return data;
        }
        #endregion

        private static void AddDocuments(QSD_DonneesDeGeneration data, List<QuicksizeDAL.Tuple<string, string>> documents)
        {
            foreach (QuicksizeDAL.Tuple<string, string> document in documents)
                AddDocument(data, document.Item1, document.Item2);
        }

        private static void AddDocument(QSD_DonneesDeGeneration data, string bookmark, string document)
        {
            // Documents accumulate per bookmark, so two sources sharing a bookmark give one list
            // holding both documents in order.
            if (!data.documents.ContainsKey(bookmark))
                data.documents.Add(bookmark, new List<string>());
            data.documents[bookmark].Add(document);
        }

        private static void SetVariable(QSD_DonneesDeGeneration data, string name, string value)
        {
            // A null or empty value never removes or blanks an earlier value for the same name; it
            // is just skipped.
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
                data.variables[name] = value;
        }
    }
}
