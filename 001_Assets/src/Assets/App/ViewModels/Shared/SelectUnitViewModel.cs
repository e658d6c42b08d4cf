/*
 * Lets the user choose a report kind and a unit system, then posts the matching report request as
 * JSON to the web API. Both option lists are built lazily from translation keys, and the
 * constructor preselects the first entry of each. Submit sends the GetCurrentViewBack message and
 * then calls Report. Report checks that a genset and a calculation result exist, then dispatches
 * on ReportType.Key to one of three senders. Each sender builds a JObject from user, language,
 * project and calculation or chart data, shows a loading animation, and ends with either an info
 * message naming the user's email or a generic network error.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;

namespace Assets.App.ViewModels.Shared
{
    /// <summary>
    /// Vue modèle de Sélection de l'unité
    /// </summary>
    public class SelectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Clé pour le type de rapport : sommaire
        /// </summary>
        private const string summary_report = "summary_report";

        /// <summary>
        /// Clé pour le type de rapport : détaillée
        /// </summary>
        private const string detailed_report = "detailed_report";

        /// <summary>
        /// Clé pour le type de rapport : diagramme de charge
        /// </summary>
        private const string diagram_title = "diagram_title";

        /// <summary>
        /// Clé pour l'unité : anglais
        /// </summary>
        private const string DUTY_ENGLISH = "DUTY_ENGLISH";

        /// <summary>
        /// Clé pour l'unité : international
        /// </summary>
        private const string DUTY_INTERNATIONAL = "DUTY_INTERNATIONAL";

        /// <summary>
        /// Traduction pour le type de bouton
        /// </summary>
        public string SUBMIT { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_SUBMIT"); } }

        /// <summary>
        /// Traduction pour le type de bouton
        /// </summary>
        public string CANCEL { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); } }

        /// <summary>
        /// Traduction pour la liste des types de rapport
        /// </summary>
        public string REPORT {  get { return Traductions.GetTraduction("report"); } }

        /// <summary>
        /// Traduction pour la liste des types d'unité
        /// </summary>
        public string UNIT {  get { return Traductions.GetTraduction("MW_UNIT"); } }

        /// <summary>
        /// Traduction pour la certaines dialogues à afficher
        /// </summary>
        public string TITLE { get { return Traductions.GetTraduction("report_options"); } }

        /// <summary>
        /// Option du type de rapport possible
        /// </summary>
        private List<DictionnaryRedifined> reportTypes;
        
        /// <summary>
        /// Option du type de rapport possible
        /// </summary>
        public List<DictionnaryRedifined> ReportTypes
        {
            // The list is created on the first read and then reused, so its translated texts are
            // fixed in the language active at that moment.
            get
            {
                // The order here decides the default, because the constructor takes the first
                // entry, which is summary_report. Each Key must match one of the comparisons in
                // Report, or submitting that choice sends nothing.
                if(reportTypes == null) reportTypes = new List<DictionnaryRedifined> { 
                    new DictionnaryRedifined{ Key = summary_report , Traduction = Traductions.GetTraduction(summary_report) }, 
                    new DictionnaryRedifined{ Key = detailed_report , Traduction = Traductions.GetTraduction(detailed_report) }, 
                    new DictionnaryRedifined{ Key = diagram_title , Traduction = Traductions.GetTraduction(diagram_title) } 
                };

                return reportTypes; 
            }
        }

        /// <summary>
        /// Option du type d'unité possible
        /// </summary>
        private List<DictionnaryRedifined> unitTypes;

        /// <summary>
        /// Option du type d'unité possible
        /// </summary>
        public List<DictionnaryRedifined> UnitTypes
        {
            get
            {
                // Built once, like ReportTypes; DUTY_ENGLISH comes first, so it is the default
                // unit, and the senders compare UnitType.Key against it.
                if (unitTypes == null) unitTypes = new List<DictionnaryRedifined> {
                    new DictionnaryRedifined{ Key = DUTY_ENGLISH , Traduction = Traductions.GetTraduction(DUTY_ENGLISH) },
                    new DictionnaryRedifined{ Key = DUTY_INTERNATIONAL , Traduction = Traductions.GetTraduction(DUTY_INTERNATIONAL) }
                };

                return unitTypes;
            }
        }

        /// <summary>
        /// Option du type de rapport selectionné
        /// </summary>
        private DictionnaryRedifined reportType;

        /// <summary>
        /// Accesseur de l'option du type de rapport selectionné
        /// </summary>
        public DictionnaryRedifined ReportType
        {
            get { return reportType; }
            set
            {
                // Notification is raised only when the value changes, so assigning the current
                // selection again does not refresh the binding.
                if (reportType != value)
                {
                    reportType = value;
                    OnPropertyChanged("ReportType");
                }
            }
        }

        /// <summary>
        /// Option du type d'unité selectionné
        /// </summary>
        private DictionnaryRedifined unitType;

        /// <summary>
        /// Accesseur de l'option du type d'unité selectionné
        /// </summary>
        public DictionnaryRedifined UnitType
        {
            get { return unitType; }
            set
            {
                // Same rule as ReportType: reassigning the same selection raises no notification.
                if (unitType != value)
                {
                    unitType = value;
                    OnPropertyChanged("UnitType");
                }
            }
        }

        /// <summary>
        /// Evènement qui permet d'executer le rapport
        /// </summary>
        public DelegateCommand SubmitCommand { get; protected set; }

        /// <summary>
        /// Evènement qui permet d'annuler le rapport
        /// </summary>
        public DelegateCommand CancelCommand { get; protected set; }

        /// <summary>
        /// Constructeur par defaut
        /// </summary>
        public SelectUnitViewModel()
            : base()
        {
            // The commands are wired before the defaults are set. Submit and Cancel receive the
            // command parameter but ignore it.
            this.SubmitCommand = new DelegateCommand(Submit);
            this.CancelCommand = new DelegateCommand(Cancel);

            // Reading ReportTypes and UnitTypes here builds both lists. Report and every sender
            // read .Key from these selections, so they depend on a selection being present.
            this.ReportType = ReportTypes.FirstOrDefault();
            this.UnitType = UnitTypes.FirstOrDefault();
        }

        /// <summary>
        /// Evènement qui permet d'executer le rapport
        /// </summary>
        /// <param name="param">Parametre</param>
        public void Submit(object param)
        {
            // The view message goes out before Report runs, so the view change is requested even
            // when Report returns early without sending anything.
            SendMessageToRendererController("GetCurrentViewBack", null);
            Report();
        }

        /// <summary>
        /// Evènement qui permet d'annuler le rapport
        /// </summary>
        /// <param name="param">Parametre</param>
        public void Cancel(object param)
        {
            // Only the view message is sent here. The selections stay as they are, so they are
            // still set if the dialog is opened again on this instance.
            SendMessageToRendererController("GetCurrentViewBack", null);
        }

        /// <summary>
        /// Envoi le diagramme de charge au client
        /// </summary>
        public void LineReport()
        {
            string reportName = Traductions.GetTraduction(diagram_title);
            // TypeNameHandling.Objects makes Newtonsoft write a $type entry for each serialized
            // object. Only tokens built with this serializer, here the chart, carry those type
            // names.
            JsonSerializer jsonSerializer = new JsonSerializer { TypeNameHandling = TypeNameHandling.Objects };

            JObject jobj = new JObject();
            {
                jobj["email"] = dataController.User.CurrentUser.email;
                jobj["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters;
                jobj["userFirstName"] = dataController.User.CurrentUser.first_name;
                jobj["userLastName"] = dataController.User.CurrentUser.last_name;
                jobj["reportName"] = reportName;
                jobj["projectName"] = dataController.Project.CurrentProject.name;
                jobj["customerName"] = dataController.Project.CurrentProject.customer_name;
                jobj["customerContact"] = dataController.Project.CurrentProject.customer_contact;
                jobj["applicationVersion"] = dataController.GetApplicationVersion();
                // This is true only when the chosen unit key is DUTY_ENGLISH. For example,
                // choosing DUTY_INTERNATIONAL sends false.
                jobj["reportInEnglishMetrics"] = UnitType.Key == DUTY_ENGLISH;
                {
                    // The chart series is the only calculation data in this payload. There is no
                    // generator, projectData or calculationResult entry.
                    QuicksizeBO.Serialization.SerialisationObject seriesObj = dataController.Project.GetFullChartData();
                    jobj["chart"] = JToken.FromObject(seriesObj, jsonSerializer);
                }
            }

            // The loading animation starts before the request is sent. Both the success and the
            // error callbacks stop it, so it ends on either outcome.
            this.DisplayLoadingAnimation();
            // The body is the JObject serialized to JSON and encoded as UTF-8, with headers from
            // WwwUtility. If there is no response within 45 seconds, Timeout raises an error and
            // the error callback runs.
            ObservableWWW.Post(WebController.WEBAPIURL + "ReportGenerator/envoyerOneLineReport", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jobj)), WwwUtility.GetWwwHeaders())
                .Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                (string onSuccess) =>
                {
                    this.StopDisplayLoadingAnimation();

                    // The message is the translated text, a space, then the current user's email.
                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT") + " " + dataController.User.CurrentUser.email));
                },
                (Exception onError) =>
                {
                    this.StopDisplayLoadingAnimation();
                    // Of the three senders, only this one writes the exception to the debug log
                    // before showing the generic error.
                    this.DebugLog(onError.ToString());
                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
        }

        /// <summary>
        /// Envoi le rapport sommaire au client
        /// </summary>
        public void SummaryReport()
        {
            // The report title uses the key summary_sizing_report, which is different from the
            // summary_report option key.
            string reportName = Traductions.GetTraduction("summary_sizing_report");
            JsonSerializer jsonSerializer = new JsonSerializer { TypeNameHandling = TypeNameHandling.Objects };

            // The genset is read once here and reused, so the generator and dictionnaries entries
            // describe the same instance.
            QuickSizeBO.GeneratorModel genset = dataController.Project.CurrentGenset;

            List<double?[,]> dict = null;
            // If there is no genset, dict stays null and both entries below become JSON null.
            // Report already returns when CurrentGenset is null, so this case only arises when the
            // method is called directly.
            if (genset != null) dict = genset.ReplaceDictionnaries();

            JObject jObj = new JObject();
            {
                jObj["email"] = dataController.User.CurrentUser.email;

                // This token is serialized without the type-name serializer, so the generator is
                // written without $type entries, unlike projectData and calculationResult.
                jObj["generator"] = genset != null ? JToken.FromObject(genset) : null;
                jObj["projectData"] = JToken.FromObject(dataController.Project.CurrentProject, jsonSerializer);
                jObj["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters;
                jObj["userFirstName"] = dataController.User.CurrentUser.first_name;
                jObj["userLastName"] = dataController.User.CurrentUser.last_name;
                jObj["reportName"] = reportName;
                jObj["calculationResult"] = JToken.FromObject(dataController.Project.CalculationResult, jsonSerializer);
                jObj["projectName"] = dataController.Project.CurrentProject.name;
                jObj["customerName"] = dataController.Project.CurrentProject.customer_name;
                jObj["customerContact"] = dataController.Project.CurrentProject.customer_contact;
                jObj["applicationVersion"] = dataController.GetApplicationVersion();
                // This payload names the report-unit flag englishMetrics, while LineReport and
                // GetDetailedReport name it reportInEnglishMetrics.
                jObj["englishMetrics"] = UnitType.Key == DUTY_ENGLISH;
                // This flag follows the application's current unit category, not the choice made
                // in this dialog. For example, with metric data and an English report, this is
                // false while englishMetrics is true.
                jObj["dataInEnglishMetrics"] = dataController.CurrentUnit.id == QuickSizeBO.UnitCategoryModel.IMPERIAL_ID;
                jObj["dictionnaries"] = dict != null ? JToken.FromObject(dict) : null;
            }

            this.DisplayLoadingAnimation();
            // Uses the same 45-second timeout as LineReport. This payload carries no chart entry.
            ObservableWWW.Post(WebController.WEBAPIURL + "ReportGenerator/envoyerSummarySizingReport", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jObj)), WwwUtility.GetWwwHeaders())
                .Timeout(TimeSpan.FromSeconds(45)).Subscribe(
                (string onSuccess) =>
                {
                    this.StopDisplayLoadingAnimation();

                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT") + " " + dataController.User.CurrentUser.email));
                },
                (Exception onError) =>
                {
                    this.StopDisplayLoadingAnimation();
                    // This path shows the generic error without logging the exception.
                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
        }

        /// <summary>
        /// Construit le rapport détaillé
        /// </summary>
        /// <returns>Rapport</returns>
        public JObject GetDetailedReport()
        {
            // Builds the detailed payload without sending it. CreateAndSendDetailedReport posts
            // it, and because the method is public the same object can be reused elsewhere.
            string reportName = Traductions.GetTraduction("detailed_sizing_report");
            JsonSerializer jsonSerializer = new JsonSerializer { TypeNameHandling = TypeNameHandling.Objects };

            QuickSizeBO.GeneratorModel genset = dataController.Project.CurrentGenset;

            List<double?[,]> dict = null;
            // Same null handling as SummaryReport: dict and the generator entry stay null when no
            // genset is selected.
            if (genset != null) dict = genset.ReplaceDictionnaries();

            // Prepare a JSON object
            JObject jobj = new JObject();
            {
                jobj["email"] = dataController.User.CurrentUser.email;

                jobj["generator"] = genset != null ? JToken.FromObject(genset) : null;
                jobj["projectData"] = JToken.FromObject(dataController.Project.CurrentProject, jsonSerializer);
                jobj["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters;
                jobj["userFirstName"] = dataController.User.CurrentUser.first_name;
                jobj["userLastName"] = dataController.User.CurrentUser.last_name;
                jobj["reportName"] = reportName;
                jobj["calculationResult"] = JToken.FromObject(dataController.Project.CalculationResult, jsonSerializer);
                jobj["projectName"] = dataController.Project.CurrentProject.name;
                jobj["customerName"] = dataController.Project.CurrentProject.customer_name;
                jobj["customerContact"] = dataController.Project.CurrentProject.customer_contact;
                jobj["applicationVersion"] = dataController.GetApplicationVersion();
                // This uses the same key as LineReport. The summary payload names the same flag
                // englishMetrics.
                jobj["reportInEnglishMetrics"] = UnitType.Key == DUTY_ENGLISH;
                // As in SummaryReport, this flag reflects the application's unit category, not the
                // unit chosen in this dialog.
                jobj["dataInEnglishMetrics"] = dataController.CurrentUnit.id == QuickSizeBO.UnitCategoryModel.IMPERIAL_ID;
                jobj["dictionnaries"] = dict != null ? JToken.FromObject(dict) : null;

                // On récupère le graphique du projet ouvert et on le transforme en JSON
                QuicksizeBO.Serialization.SerialisationObject seriesObj = dataController.Project.GetFullChartData();
                // The chart is serialized with type names, so this payload holds everything in the
                // summary payload plus the chart that LineReport sends.
                jobj["chart"] = JToken.FromObject(seriesObj, jsonSerializer);
            }

            // The caller receives a new JObject on every call; nothing is cached between calls.
            return jobj;
        }

        /// <summary>
        /// Envoi le rapport détaillé au client
        /// </summary>
        private void CreateAndSendDetailedReport()
        {
            // The payload is fully built, including the chart, before the loading animation
            // appears.
            JObject obj = GetDetailedReport();

            this.DisplayLoadingAnimation();
            // The timeout here is 30 seconds, shorter than the 45 seconds used by the other two
            // senders.
            ObservableWWW.Post(WebController.WEBAPIURL + "ReportGenerator/envoyerDetailedSizingReport", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj)), WwwUtility.GetWwwHeaders())
                .Timeout(TimeSpan.FromSeconds(30)).Subscribe(
                (string onSuccess) =>
                {
                    this.StopDisplayLoadingAnimation();
                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT") + " " + dataController.User.CurrentUser.email));
                },
                (Exception onError) =>
                {
                    this.StopDisplayLoadingAnimation();
                    // As in SummaryReport, the failure shows the generic message without logging
                    // the exception.
                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
        }

        /// <summary>
        /// Envoi un rapport au client selon le type choisi
        /// </summary>
        private void Report()
        {
            // This returns silently, with no message, when either the genset or the calculation
            // result is missing. By then Submit has already requested the view change.
            if (dataController.Project.CurrentGenset == null || dataController.Project.CalculationResult == null) return;

            // Dispatch compares the Key strings. A key matching none of the three options sends
            // nothing and leaves the loading animation untouched.
            if (ReportType.Key == summary_report) SummaryReport();
            else if (ReportType.Key == detailed_report) CreateAndSendDetailedReport();
            else if (ReportType.Key == diagram_title) LineReport();
        }
    }
}
