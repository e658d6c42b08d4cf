/*
 * Reads the lookup lists for the load, profile and tool screens through the DAOs at construction
 * and stores them translated into the current language. Translate writes
 * Traductions.GetTraduction(name) into each item's traduction field and returns the same list, so
 * items change in place. Nested lists, the ballasts of lighting types and the rectifiers of
 * battery charger types, are translated the same way. An instance keeps the language it was built
 * in, which is why DataController builds a new one on a language change. The Get methods query the
 * DAO and translate the result on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.App.Class;
using QuickSizeBO;
using QuicksizeDAL;

namespace Assets.App.Controllers.DataController.SubController
{
    /// <summary>
    /// Listes des écrans (profils, charges, outils), lues par les DAO et traduites dans la langue courante
    /// </summary>
    public class Load
    {
        public List<VoltageModel> Voltages { get; private set; }
        public List<int> Phases { get; private set; }
        public List<FrequencyModel> Frequencies { get; private set; }
        public List<AltTempRiseDutyModel> AltTempRiseDuties { get; private set; }
        public List<int> Qtes { get; private set; }
        public List<FuelTypeModel> FuelTypes { get; private set; }
        public List<GensetApplicationModel> GensetApplications { get; private set; }
        public List<ApplicationModel> Applications { get; private set; }
        public List<Iso8528Model> Isos8528 { get; private set; }
        public List<GenericTranslatableString> RequiredOrNot { get; private set; }
        public List<GenericTranslatableString> DesignChoices { get; private set; }
        public List<GenericTranslatableString> LoadedChoices { get; private set; }
        public List<GasType> GasTypes { get; private set; }
        public List<LightingTypeModel> LightingTypes { get; private set; }
        public List<MotorDataModel> MotorData { get; private set; }
        public List<MotorCodeLetterModel> MotorCodeLetters { get; private set; }
        public List<MotorStartingMethodModel> MotorStartingMethods { get; private set; }
        public List<MotorVFDTypeModel> MotorVFDTypes { get; private set; }
        public List<MotorSinglePhaseTypeModel> MotorSinglePhaseSpecs { get; private set; }

        public Load()
        {
            SiteLookupDAO siteLookups = new SiteLookupDAO();
            // Voltages, Frequencies, Isos8528, MotorData and MotorCodeLetters are stored as read,
            // without translation.
            Voltages = siteLookups.GetVoltages();
            Phases = new List<int> { 1, 3 };
            Frequencies = new FrequencyDAO(null).GetFrenquencies();
            AltTempRiseDuties = Translate(siteLookups.GetAltTempRiseDuties(), x => x.name);
            // Range(1, 8) gives the quantities 1 through 8.
            Qtes = Enumerable.Range(1, 8).ToList();
            FuelTypes = Translate(new FuelTypeDAO(null).GetFuelTypes(), x => x.name);
            GensetApplications = Translate(new GensetApplicationDAO(null).GetEmissionLevels(), x => x.name);
            Applications = Translate(siteLookups.GetApplications(), x => x.name);
            Isos8528 = new Iso8528DAO(null).GetIsos();
            // Choices pairs each key with its current translation, so REQUIRED and NOT_REQUIRED
            // come with their texts in the current language.
            RequiredOrNot = Choices("REQUIRED", "NOT_REQUIRED");
            DesignChoices = Choices("nema", "iec");
            LoadedChoices = Choices("loaded", "unloaded");
            GasTypes = Translate(new GasTypeDAO().GetGasTypes(), x => x.name);
            LightingTypes = Translate(LightingTypeDAO.GetLightingTypes(), x => x.name);
            // The return value of Translate is ignored here because it changes each ballast in
            // place.
            foreach (LightingTypeModel type in LightingTypes)
                Translate(type.list_ballast, x => x.name);
            MotorData = new MotorDataDAO().GetMotorDatas();
            MotorCodeLetters = new MotorCodeLetterDAO().GetMotorCodeLetters();
            MotorStartingMethods = Translate(new MotorStartingMethodsDAO().GetMotorStartingMethods(), x => x.name);
            MotorVFDTypes = Translate(new MotorVFDTypeDAO().GetMotorVFDTypes(), x => x.name);
            MotorSinglePhaseSpecs = Translate(new MotorSinglePhaseTypeDAO().GetMotorSinglePhaseTypes(), x => x.name);
        }

        /// <summary>
        /// The defaults, phase 0 and nonLinear false, are passed to the DAO unchanged. Each call
        /// reads and translates a new list.
        /// </summary>
        public List<UPSTypeModel> GetUPSTypes(int phase = 0, bool nonLinear = false)
        {
            return Translate(new UPSTypeDAO().GetUPSTypes(phase, nonLinear), x => x.name);
        }

        public List<BatteryChargerTypeModel> GetBatteryChargerTypes(int phase = 0)
        {
            // Each charger type's rectifier list is translated in place before the list is
            // returned.
            List<BatteryChargerTypeModel> types = Translate(new BatteryChargerTypeDAO().GetBatteryChargerTypes(phase), x => x.name);
            foreach (BatteryChargerTypeModel type in types)
                Translate(type.list_type_rectifiers, x => x.name);
            return types;
        }

        public List<LoadUnitModel> GetLoadUnits(ALoadInfos load)
        {
            return Translate(new LoadUnitDAO(null).GetLoadUnitsByLoadType(load), x => x.name);
        }

        public List<LoadConnectionModel> GetLoadConnections(bool onePhase)
        {
            // Returned untranslated, unlike the other getters.
            return new LoadConnectionDAO().GetLoadConnections(onePhase);
        }

        private static List<GenericTranslatableString> Choices(params string[] keys)
        {
            // Key keeps the untranslated string next to its text.
            return keys.Select(key => new GenericTranslatableString { Key = key, traduction = Traductions.GetTraduction(key) }).ToList();
        }

        private static List<T> Translate<T>(List<T> items, System.Func<T, string> name) where T : Translatable
        {
            // The selector supplies the translation key for each item, usually its name. The same
            // list is returned with its items modified.
            foreach (T item in items)
                item.traduction = Traductions.GetTraduction(name(item));
            return items;
        }
    }
}
