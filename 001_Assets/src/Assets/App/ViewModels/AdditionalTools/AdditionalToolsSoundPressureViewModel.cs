/*
 * Computes sound pressure figures for the selected generator set at a distance the user enters,
 * and mails a report of them. Choosing a genset or a distance leads to Calculation. It loads the
 * model's sound level data, converts a metric distance to feet, runs the sound level calculator
 * and publishes eight results, converting the two result distances back to meters for metric
 * users. Each numeric result has a string twin that its setter refreshes, showing N/A for null.
 * The calculator output is kept so GenerateReport can post it, along with the genset, user and
 * project details, to the report web API.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickSizeBO;
using QuickSizeCalculation;
using QuicksizeDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.App.ViewModels.AdditionalTools
{
    /// <summary>
    /// View model behind the sound pressure step of the additional tools; it reads its genset list
    /// and the report header fields from the parent view model passed to the constructor.
    /// </summary>
    public class AdditionalToolsSoundPressureViewModel : BaseViewModel
    {
        //===================================================================================================
        //============================= ATTRIBUTES ==========================================================
        //===================================================================================================

        #region Attributes

        private AdditionalToolsViewModel parentVM;
        /// <summary>
        /// Copied from the parent's Gensets on each ResetAndLoadDefaultGenset, so it follows the
        /// parent's filtered list rather than holding its own.
        /// </summary>
        private List<GeneratorModel> listGensets;
        private GeneratorModel currentGenset;

        /// <summary>
        /// Translated unit label for the displayed distances; it is only written when sound level
        /// data is found, so after a reset it keeps its previous text.
        /// </summary>
        private string lenghtUnit;

        /// <summary>
        /// Last calculator output, with distances in feet; kept for GenerateReport and set to null
        /// by ResetValues, in which case the report sends a null model.
        /// </summary>
        private SoundLevelCalculatorModel result;

        /// <summary>
        /// Distance entered by the user, held in the current unit category (meters or feet), not
        /// always in feet.
        /// </summary>
        private decimal? distance;

        /// <summary>
        /// Displayed outputs; null means no result and shows as N/A through the matching string
        /// field.
        /// </summary>
        private decimal? gensetDistance;
        private decimal? gensetWeather;
        private decimal? gensetSoundLevel1;
        private decimal? gensetSoundLevel2;
        private decimal? userDistance;
        private decimal? userWeather;
        private decimal? userSoundLevel1;
        private decimal? userSoundLevel2;

        /// <summary>
        /// Display strings, written only by the callbacks of the numeric setters so they stay in
        /// step with the values above.
        /// </summary>
        private string gensetDistanceStr;
        private string gensetWeatherStr;
        private string gensetSoundLevel1Str;
        private string gensetSoundLevel2Str;
        private string userDistanceStr;
        private string userWeatherStr;
        private string userSoundLevel1Str;
        private string userSoundLevel2Str;

        #endregion

        //===================================================================================================
        //============================= PROPRIETIES =========================================================
        //===================================================================================================

        #region Proprieties

        #region Data Translation

        public string FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS"); } }
        public string FRM_ADDITIONAL_TOOLS_GENSET_MODEL { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENSET_MODEL"); } }

        public string SOUND_PRESSURE_LVL { get { return Traductions.GetTraduction("SOUND_PRESSURE_LVL"); } }
        public string ENTER_IN_DISTANCE { get { return Traductions.GetTraduction("ENTER_IN_DISTANCE"); } }
        public string WEATHER_ENCLOSURE { get { return Traductions.GetTraduction("WEATHER_ENCLOSURE"); } }
        public string SOUND_ENCLOSURE_LVL1 { get { return Traductions.GetTraduction("SOUND_ENCLOSURE_LVL1"); } }
        public string SOUND_ENCLOSURE_LVL2 { get { return Traductions.GetTraduction("SOUND_ENCLOSURE_LVL2"); } }
        public string SOUND_LEVEL_PRESSURE_INFO1 { get { return Traductions.GetTraduction("SOUND_LEVEL_PRESSURE_INFO1"); } }

        public string FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT"); } }

        #endregion

        public List<GeneratorModel> ListGensets { get { return listGensets; } set { SetValue(ref listGensets, value, "ListGensets"); } }
        /// <summary>
        /// Calculation is handed to SetValue as the follow-up action, so selecting another genset
        /// can recompute every output.
        /// </summary>
        public GeneratorModel CurrentGenset { get { return currentGenset; } set { SetValue(ref currentGenset, value, "CurrentGenset", Calculation); } }

        public string LenghtUnit { get { return lenghtUnit; } set { SetValue(ref lenghtUnit, value, "LenghtUnit"); } }

        /// <summary>
        /// Same pattern as CurrentGenset: a new distance leads to Calculation, and the value is in
        /// the unit the user currently works in.
        /// </summary>
        public decimal? Distance { get { return distance; } set { SetValue(ref distance, value, "Distance", Calculation); } }

        /// <summary>
        /// Each numeric setter pushes its formatted text into the matching Str property, e.g. 0
        /// becomes "0" and null becomes N/A.
        /// </summary>
        public decimal? GensetDistance { get { return gensetDistance; } set { SetValue(ref gensetDistance, value, "GensetDistance", () => { GensetDistanceStr = ToStringOrNAIfNull(value); }); } }
        public decimal? GensetWeather { get { return gensetWeather; } set { SetValue(ref gensetWeather, value, "GensetWeather", () => { GensetWeatherStr = ToStringOrNAIfNull(value); }); } }
        public decimal? GensetSoundLevel1 { get { return gensetSoundLevel1; } set { SetValue(ref gensetSoundLevel1, value, "GensetSoundLevel1", () => { GensetSoundLevel1Str = ToStringOrNAIfNull(value); }); } }
        public decimal? GensetSoundLevel2 { get { return gensetSoundLevel2; } set { SetValue(ref gensetSoundLevel2, value, "GensetSoundLevel2", () => { GensetSoundLevel2Str = ToStringOrNAIfNull(value); }); } }
        public decimal? UserDistance { get { return userDistance; } set { SetValue(ref userDistance, value, "UserDistance", () => { UserDistanceStr = ToStringOrNAIfNull(value); }); } }
        public decimal? UserWeather { get { return userWeather; } set { SetValue(ref userWeather, value, "UserWeather", () => { UserWeatherStr = ToStringOrNAIfNull(value); }); } }
        public decimal? UserSoundLevel1 { get { return userSoundLevel1; } set { SetValue(ref userSoundLevel1, value, "UserSoundLevel1", () => { UserSoundLevel1Str = ToStringOrNAIfNull(value); }); } }
        public decimal? UserSoundLevel2 { get { return userSoundLevel2; } set { SetValue(ref userSoundLevel2, value, "UserSoundLevel2", () => { UserSoundLevel2Str = ToStringOrNAIfNull(value); }); } }

        public string GensetDistanceStr { get { return gensetDistanceStr; } set { SetValue(ref gensetDistanceStr, value, "GensetDistanceStr"); } }
        public string GensetWeatherStr { get { return gensetWeatherStr; } set { SetValue(ref gensetWeatherStr, value, "GensetWeatherStr"); } }
        public string GensetSoundLevel1Str { get { return gensetSoundLevel1Str; } set { SetValue(ref gensetSoundLevel1Str, value, "GensetSoundLevel1Str"); } }
        public string GensetSoundLevel2Str { get { return gensetSoundLevel2Str; } set { SetValue(ref gensetSoundLevel2Str, value, "GensetSoundLevel2Str"); } }
        public string UserDistanceStr { get { return userDistanceStr; } set { SetValue(ref userDistanceStr, value, "UserDistanceStr"); } }
        public string UserWeatherStr { get { return userWeatherStr; } set { SetValue(ref userWeatherStr, value, "UserWeatherStr"); } }
        public string UserSoundLevel1Str { get { return userSoundLevel1Str; } set { SetValue(ref userSoundLevel1Str, value, "UserSoundLevel1Str"); } }
        public string UserSoundLevel2Str { get { return userSoundLevel2Str; } set { SetValue(ref userSoundLevel2Str, value, "UserSoundLevel2Str"); } }

        #endregion

        //===================================================================================================
        //============================= CONSTRUCTOR =========================================================
        //===================================================================================================

        #region Constructor


        public AdditionalToolsSoundPressureViewModel(AdditionalToolsViewModel parentVM)
        {
            // Kept for the genset list and for the project and customer fields read when the
            // report is built.
            this.parentVM = parentVM;

            // The subscription keeps the entered distance and the outputs in step when the user
            // switches between metric and imperial.
            appEventController.UpdateUnitCategoryEvent += UpdateUnitCat;// update unit category

            // Loads the parent's genset list and preselects the project's genset if one is set.
            ResetAndLoadDefaultGenset();
        }


        #endregion

        //===================================================================================================
        //============================= EVENT METHODS =======================================================
        //===================================================================================================

        #region Event Methods

        private void UpdateUnitCat(object sender, EventArgs e)
        {
            // La distance saisie passe dans la nouvelle unité
            if (Distance != null)
            {
                UnitConverter converter = new UnitConverter();
                // The test is made against the new unit: if it is now metric, the old feet value
                // is converted to meters, otherwise meters are converted to feet.
                Distance = (decimal)(dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? converter.GetLenghtMeter((double)Distance.Value) : converter.GetLenghtFeet((double)Distance.Value));
            }
            // Also called directly so the outputs and the unit label are refreshed even when no
            // distance was entered.
            Calculation();
        }

        #endregion

        /// <summary>
        /// Recomputes all outputs from CurrentGenset and Distance; with no genset, or no sound
        /// level data for its model, every output goes to null instead.
        /// </summary>
        private void Calculation()
        {
            // Check
            if(CurrentGenset != null)
            {
                // Reset values
                this.GensetDistance = 0;
                this.GensetWeather = 0;
                this.GensetSoundLevel1 = 0;
                this.GensetSoundLevel2 = 0;
                this.UserDistance = 0;
                this.UserWeather = 0;
                this.UserSoundLevel1 = 0;
                this.UserSoundLevel2 = 0;

                // Get the sound level info
                ModelSoundLevel modelSoundLevel = new ModelSoundLevelDAO().GetSoundLevelsByModel(CurrentGenset.model);

                // Check
                if(modelSoundLevel != null)
                {
                    // Calcul
                    decimal? distanceFeet = Distance != null && dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? (decimal)new UnitConverter().GetLenghtFeet((double)Distance.Value) : Distance;
                    // The calculator is fed feet: a metric Distance is converted first (e.g. 10
                    // meters goes through GetLenghtFeet), while an imperial or null Distance is
                    // passed unchanged; model_kw supplies the genset rating.
                    result = new SoundLevelCalculation().Calculation(modelSoundLevel, distanceFeet, CurrentGenset.model_kw);

                    // Check whether to use meters or feet
                    if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
                    {
                        // Only the two distances are converted back to meters; the weather and
                        // sound level figures are copied as the calculator returns them.
                        LenghtUnit = Traductions.GetTraduction("METERS");

                        // ConvertToMeter rounds to one decimal for display, while result keeps the
                        // unrounded feet values that go into the report.
                        GensetDistance = ConvertToMeter(result.GensetDistance);
                        GensetWeather = result.GensetWeather;
                        GensetSoundLevel1 = result.GensetSoundLevel1;
                        GensetSoundLevel2 = result.GensetSoundLevel2;
                        UserDistance = ConvertToMeter(result.UserDistance);
                        UserWeather = result.UserWeather;
                        UserSoundLevel1 = result.UserSoundLevel1;
                        UserSoundLevel2 = result.UserSoundLevel2;
                    }
                    else
                    {
                        // Imperial users see the calculator's feet values directly.
                        LenghtUnit = Traductions.GetTraduction("FEET");

                        GensetDistance = result.GensetDistance;
                        GensetWeather = result.GensetWeather;
                        GensetSoundLevel1 = result.GensetSoundLevel1;
                        GensetSoundLevel2 = result.GensetSoundLevel2;
                        UserDistance = result.UserDistance;
                        UserWeather = result.UserWeather;
                        UserSoundLevel1 = result.UserSoundLevel1;
                        UserSoundLevel2 = result.UserSoundLevel2;
                    }
                }
                else
                {
                    // No sound level data for this model: clear the outputs and drop result, so a
                    // report carries no figures from an earlier genset.
                    ResetValues();
                }
            }
            else
            {
                // No genset selected, so every output shows N/A.
                ResetValues();
            }
        }

        /// <summary>
        /// Called from the constructor and from the parent when the fuel type changes; it refreshes
        /// the list and tries to reselect the project's genset.
        /// </summary>
        public void ResetAndLoadDefaultGenset()
        {
            // Get first the default gensets
            this.ListGensets = parentVM.Gensets;

            // if the curent genset is not null, then select the default genset
            if (dataController.Project.CurrentGenset != null)
            {
                // Either the id or the model name may match, and the parent list holds one entry
                // per model; FirstOrDefault gives null when nothing matches, which clears the
                // outputs. When the project has no genset, the current selection is left
                // unchanged.
                this.CurrentGenset = this.ListGensets.Where(x => x.id == dataController.Project.CurrentGenset.id || x.model.Equals(dataController.Project.CurrentGenset.model)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Posts the current results to the report web API, which mails the document to the
        /// signed-in user; nothing is sent while no genset is selected.
        /// </summary>
        public void GenerateReport()
        {
            if (CurrentGenset == null)
            {
                return;
            }

            JsonSerializer serializer = new JsonSerializer();
            // Objects handling writes .NET type names into the model and dictionnaries tokens; the
            // generator token below is built with the default settings instead.
            serializer.TypeNameHandling = TypeNameHandling.Objects;

            // The genset's tables come back as a list of two-dimensional nullable double arrays
            // and are serialized into the dictionnaries field.
            List<double?[,]> dictionnaries = CurrentGenset.ReplaceDictionnaries();

            // Do the post
            JObject reportJObject = new JObject();

            reportJObject["email"] = dataController.User.CurrentUser.email;
            // result can be null after a reset, and the report then carries a null model.
            reportJObject["model"] = result == null ? null : JToken.FromObject(result, serializer);
            reportJObject["generator"] = JToken.FromObject(CurrentGenset);
            reportJObject["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters;
            reportJObject["userFirstName"] = dataController.User.CurrentUser.first_name;
            reportJObject["userLastName"] = dataController.User.CurrentUser.last_name;
            reportJObject["reportName"] = Traductions.GetTraduction("SOUND_PRESSURE_REPORT");
            reportJObject["projectName"] = parentVM.BaseAdditionalTools.ProjectName;
            reportJObject["customerName"] = parentVM.BaseAdditionalTools.CustomerName;
            reportJObject["customerContact"] = parentVM.BaseAdditionalTools.CustomerContact;
            reportJObject["applicationVersion"] = dataController.GetApplicationVersion();
            // englishMetrics follows the unit category chosen in the tools settings, while
            // dataInEnglishMetrics follows the application's current unit, so the two flags can
            // differ.
            reportJObject["englishMetrics"] = parentVM.BaseAdditionalTools.UnitCat.id == UnitCategoryModel.IMPERIAL_ID;
            reportJObject["dataInEnglishMetrics"] = dataController.CurrentUnit.id == UnitCategoryModel.IMPERIAL_ID;
            reportJObject["dictionnaries"] = JToken.FromObject(dictionnaries, serializer);

            //Loading animation
            DisplayLoadingAnimation();

            // The JSON body is posted as UTF-8; Timeout turns a reply slower than 45 seconds into
            // an error, which then goes to onError.
            ObservableWWW.Post(WebController.WEBAPIURL + "ReportGenerator/envoyerSoundPressureReport",
                               Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reportJObject)),
                               WwwUtility.GetWwwHeaders())
                               .Timeout(TimeSpan.FromSeconds(45))
                               .Subscribe(
                                   onNext:
                                   (string x) =>
                                   {
                                        Debug.Log("1");
                                       StopDisplayLoadingAnimation();
                                       // The success message names the address the report was
                                       // mailed to.
                                       DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email)); // Envoyé par courriel
                                   },
                                   onError: (Exception ex) =>
                                   {
                                        Debug.Log("2");
                                        Debug.Log(ex.ToString());
                                       StopDisplayLoadingAnimation();
                                       // Any failure, the timeout included, is shown as a
                                       // no-internet message once the loading animation stops.
                                       DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                                   });
        }

        /// <summary>
        /// Converts a feet value to meters rounded to one decimal, e.g. a converter output of 7.62
        /// shows as 7.6; null stays null.
        /// </summary>
        private decimal? ConvertToMeter(decimal? feet)
        {
            UnitConverter converter = new UnitConverter();
            
            if(feet != null)
            {
                return (decimal)Math.Round(converter.GetLenghtMeter((double)feet.Value), 1);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets every output to null, so each string twin shows N/A, and drops result so the report
        /// sends no stale model.
        /// </summary>
        private void ResetValues()
        {
            this.result = null;
            this.GensetDistance = null;
            this.GensetWeather = null;
            this.GensetSoundLevel1 = null;
            this.GensetSoundLevel2 = null;
            this.UserDistance = null;
            this.UserWeather = null;
            this.UserSoundLevel1 = null;
            this.UserSoundLevel2 = null;
        }

        /// <summary>
        /// Nullable decimal formatting uses the current culture, so the decimal separator follows
        /// the device settings.
        /// </summary>
        private string ToStringOrNAIfNull(decimal? value)
        {
            return value != null ? value.ToString() : "N/A";
        }
    }
}
