/*
 * Runs the genset sizing calculation for the current project and shows the candidate generators
 * next to the requirements they are checked against. On construction, Calcul collects the load
 * infos under the line chart's root load, leaving out ATS, transformer and circuit-breaker loads.
 * It runs FinalCalculation, stores the result on the project controller, sorts the generators and
 * builds one colour-coded GensetItem row per generator. SelectOptimumGenset then picks the
 * generator flagged optimum. Setting SelectedItem or SelectedGenerator writes the choice to the
 * project controller, refreshes the detail fields and raises an app event. Calcul must run first,
 * because selection reads ListGenerators and GensetItems.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Assets.App.Controllers;
using QuickSizeBO;
using QuickSizeCalculation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.App.ViewModels.SelectGenset
{
    public class SelectGensetViewModel : BaseViewModel
    {
        //Translations
        public string MW_SELECT_GENSET => Traductions.GetTraduction("MW_SELECT_GENSET");
        public string OPTIMUM_GENSET => Traductions.GetTraduction("OPTIMUM_GENSET");
        public string FRM_SELECT_GENSET_REPORT => Traductions.GetTraduction("FRM_SELECT_GENSET_REPORT");
        public string DERATING_KW => Traductions.GetTraduction("DERATING_KW");
        public string NB_GENSET => Traductions.GetTraduction("NB_GENSET");
        public string ENGINE_BHP => Traductions.GetTraduction("ENGINE_BHP");
        public string MAX_STARTING_KW => Traductions.GetTraduction("MAX_STARTING_KW");
        public string MAX_STARTING_KVA => Traductions.GetTraduction("MAX_STARTING_KVA");
        public string MAX_STEP_VOLTAGE_DIP => Traductions.GetTraduction("MAX_STEP_VOLTAGE_DIP");
        public string MAX_STEP_FREQUENCY_DIP => Traductions.GetTraduction("MAX_STEP_FREQUENCY_DIP");
        public string MAX_VTHD => Traductions.GetTraduction("MAX_VTHD");
        public string AVAILABLE_KW_USED => Traductions.GetTraduction("AVAILABLE_KW_USED");
        public string GENSET_MODEL => Traductions.GetTraduction("GENSET_MODEL");
        public string ALTERNATOR => Traductions.GetTraduction("ALTERNATOR");
        public string FRM_SELECT_GENSET_LOAD_REQUIREMENTS => Traductions.GetTraduction("FRM_SELECT_GENSET_LOAD_REQUIREMENTS");
        public string RUNNING_KW => Traductions.GetTraduction("RUNNING_KW");
        public string RUNNING_KVA => Traductions.GetTraduction("RUNNING_KVA");
        public string RUNNING_PF => Traductions.GetTraduction("RUNNING_PF");
        public string FRM_SELECT_GENSET_IN_STEP => Traductions.GetTraduction("FRM_SELECT_GENSET_IN_STEP");
        public string FRM_SELECT_GENSET_PERFORMANCE => Traductions.GetTraduction("FRM_SELECT_GENSET_PERFORMANCE");
        public string VOLTAGE_DIP => Traductions.GetTraduction("VOLTAGE_DIP");
        public string FREQUENCY_DIP => Traductions.GetTraduction("FREQUENCY_DIP");
        public string VTHD => Traductions.GetTraduction("VTHD");
        public string GENSET_LOADED => Traductions.GetTraduction("GENSET_LOADED");
        public string USER_LIMIT => Traductions.GetTraduction("USER_LIMIT");
        public string GENSET_MIN_LOADED => Traductions.GetTraduction("GENSET_MIN_LOADED");
        public string GENSET_MAX_LOADED => Traductions.GetTraduction("GENSET_MAX_LOADED");
        public string BRIVETIA_RESPONSABILITY_TEXT => Traductions.GetTraduction("BRIVETIA_RESPONSABILITY_TEXT");
        public string REPORT_INTERNET_CONNECTION => Traductions.GetTraduction("REPORT_INTERNET_CONNECTION");

        /// <summary>
        /// Appends the part of the duty name before the first underscore, or the whole name if it
        /// has no underscore. The header is rebuilt from the current project on every read.
        /// </summary>
        public string RATING_KW_HEADER => Traductions.GetTraduction("RATING_KW") + " @" + dataController.Project.CurrentProject.profile_electrical.alt_temp_rise_duty.name.Split('_')[0];
        public string CAL_ALT_TEMP_RISE => Traductions.GetTraduction("CAL_ALT_TEMP_RISE");
        public string CAL_ALT_TEMP_RISE_BIS => Traductions.GetTraduction("CAL_ALT_TEMP_RISE_BIS");
        public string CAL_ALT_TEMP_RISE_INFO => Traductions.GetTraduction("CAL_ALT_TEMP_RISE_INFO");
        public string CAL_ALT_TEMP_RISE_BIS_INFO => Traductions.GetTraduction("CAL_ALT_TEMP_RISE_BIS_INFO");

        private bool isVoltageOverrriden;
        /// <summary>
        /// Set only by the FinalCalculationResult setter: true when the calculation returned an
        /// overridden maximum voltage, which tells the view whether to show OverridenMaxVoltage.
        /// </summary>
        public bool IsVoltageOverriden
        {
            get => isVoltageOverrriden;
            set
            {
                if (isVoltageOverrriden != value)
                {
                    isVoltageOverrriden = value;
                    OnPropertyChanged(nameof(IsVoltageOverriden));
                }
            }
        }

        /// <summary>
        /// Public field raised after the optimum generator and its row have been selected. It is
        /// not raised when the list is null or empty, or when no generator is flagged optimum.
        /// </summary>
        public EventHandler OptimumGensetEvent;

        public DelegateCommand OptimumGensetCommand { get; protected set; }
        public DelegateCommand ReportCommand { get; protected set; }

        /// <summary>
        /// Rows built by ConvertToGensetItems, one per entry of ListGenerators and in the same
        /// order. A row is matched back to its generator by ID.
        /// </summary>
        private List<GensetItem> gensetItems;

        /// <summary>
        /// Genset items
        /// </summary>
        public List<GensetItem> GensetItems
        {
            get => gensetItems;
            set
            {
                if (gensetItems != value)
                {
                    gensetItems = value;
                    OnPropertyChanged(nameof(GensetItems));
                }
            }
        }

        private GensetItem selectedItem;
        /// <summary>
        /// Choosing a row looks up the generator with the same id in ListGenerators and assigns it,
        /// which triggers all of SelectedGenerator's side effects. A null row, or an id that is not
        /// found, assigns null.
        /// </summary>
        public GensetItem SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));

                    //Get and affect selected generator
                    SelectedGenerator = value == null ? null : ListGenerators.FirstOrDefault(x => x.id == value.ID);
                }
            }
        }

        private FinalCalculationResult finalCalculationResult;
        /// <summary>
        /// On change, formats the running kW, kVA and PF with two decimals, leaving each blank when
        /// its nullable value is missing. The starting kW and kVA are always formatted. The setter
        /// dereferences value, so it expects a non-null result.
        /// </summary>
        public FinalCalculationResult FinalCalculationResult
        {
            get => finalCalculationResult;
            set
            {
                if (finalCalculationResult != value)
                {
                    finalCalculationResult = value;
                    OnPropertyChanged(nameof(FinalCalculationResult));

                    //Load calculation requirements
                    const string format = "F2";

                    RunningKW = value.powerCalculationResult.RunningLoadCalculation.kW != null ? value.powerCalculationResult.RunningLoadCalculation.kW.Value.ToString(format) : "";
                    RunningKVA = value.powerCalculationResult.RunningLoadCalculation.kVA != null ? value.powerCalculationResult.RunningLoadCalculation.kVA.Value.ToString(format) : "";
                    RunningPF = value.powerCalculationResult.RunningLoadCalculation.PF != null ? value.powerCalculationResult.RunningLoadCalculation.PF.Value.ToString(format) : "";
                    MaxStartKW = value.maxStartingkW.ToString(format);
                    MaxStartKVA = value.maxStartingkVA.ToString(format);

                    // This must be set before the next line, which reads it to decide between a
                    // percentage and an empty string. With "P2", a voltage of 0.1 is shown as
                    // 10.00 percent.
                    IsVoltageOverriden = (value.overridenMaxVoltage != null);
                    OverridenMaxVoltage = (IsVoltageOverriden) ? value.overridenMaxVoltage.Voltage.ToString("P2") : "";
                }
            }
        }

        /// <summary>
        /// The generators from the last successful Calcul, sorted by GetSortedList. The field stays
        /// null if the calculation threw before it was assigned.
        /// </summary>
        private List<GeneratorModel> ListGenerators;
        private GeneratorModel selectedGenerator;
        /// <summary>
        /// There is no equality check, so every assignment, even of the same value or null, writes
        /// CurrentGenset and sends UpdateSelectGenset. With null, UpdateGensetValues returns early
        /// and the previous detail strings stay on screen, while CurrentGenset is still cleared.
        /// </summary>
        public GeneratorModel SelectedGenerator
        {
            get => selectedGenerator;
            set
            {
                selectedGenerator = value;
                UpdateGensetValues();

                dataController.Project.CurrentGenset = value;
                SendMessageToAppEventController(AppEvents.UpdateSelectGenset, null);

            }
        }

        /// <summary>
        /// The running and starting strings are written only by the FinalCalculationResult setter
        /// and hold already formatted text.
        /// </summary>
        private string runninkKW;
        public string RunningKW
        {
            get => runninkKW;
            set
            {
                if (runninkKW != value)
                {
                    runninkKW = value;
                    OnPropertyChanged("RunningKW");
                }
            }
        }

        private string runninkPF;
        public string RunningPF
        {
            get => runninkPF;
            set
            {
                if (runninkPF != value)
                {
                    runninkPF = value;
                    OnPropertyChanged("RunningPF");
                }
            }
        }

        private string runninkKVA;
        public string RunningKVA
        {
            get => runninkKVA;
            set
            {
                if (runninkKVA != value)
                {
                    runninkKVA = value;
                    OnPropertyChanged("RunningKVA");
                }
            }
        }

        private string maxStartKW;
        public string MaxStartKW
        {
            get => maxStartKW;
            set
            {
                if (maxStartKW != value)
                {
                    maxStartKW = value;
                    OnPropertyChanged(nameof(MaxStartKW));
                }
            }
        }

        private string maxStartKVA;
        public string MaxStartKVA
        {
            get => maxStartKVA;
            set
            {
                if (maxStartKVA != value)
                {
                    maxStartKVA = value;
                    OnPropertyChanged(nameof(MaxStartKVA));
                }
            }
        }


        /// <summary>
        /// The genset detail strings and brushes are filled by UpdateGensetValues for the selected
        /// generator. Each brush is red when that check failed and black otherwise.
        /// </summary>
        private string gensetMaxVoltageDip;
        public string GensetMaxVoltageDip
        {
            get => gensetMaxVoltageDip;
            set
            {
                if (gensetMaxVoltageDip != value)
                {
                    gensetMaxVoltageDip = value;
                    OnPropertyChanged(nameof(GensetMaxVoltageDip));
                }
            }
        }


        private Noesis.SolidColorBrush voltageDipColor;
        public Noesis.SolidColorBrush VoltageDipColor
        {
            get => voltageDipColor;
            set
            {
                if (voltageDipColor != value)
                {
                    voltageDipColor = value;
                    OnPropertyChanged(nameof(VoltageDipColor));
                }
            }
        }

        private string gensetMaxFreqDip;
        public string GensetMaxFreqDip
        {
            get => gensetMaxFreqDip;
            set
            {
                if (gensetMaxFreqDip != value)
                {
                    gensetMaxFreqDip = value;
                    OnPropertyChanged(nameof(GensetMaxFreqDip));
                }
            }
        }


        private Noesis.SolidColorBrush frequencyDipColor;
        public Noesis.SolidColorBrush FrequencyDipColor
        {
            get => frequencyDipColor;
            set
            {
                if (frequencyDipColor != value)
                {
                    frequencyDipColor = value;
                    OnPropertyChanged(nameof(FrequencyDipColor));
                }
            }
        }

        private string gensetMaxVTHD;
        public string GensetMaxVTHD
        {
            get => gensetMaxVTHD;
            set
            {
                if (gensetMaxVTHD != value)
                {
                    gensetMaxVTHD = value;
                    OnPropertyChanged(nameof(GensetMaxVTHD));
                }
            }
        }


        private Noesis.SolidColorBrush vthdColor;
        public Noesis.SolidColorBrush VTHDColor
        {
            get => vthdColor;
            set
            {
                if (vthdColor != value)
                {
                    vthdColor = value;
                    OnPropertyChanged(nameof(VTHDColor));
                }
            }
        }

        private string gensetKWUsed;
        public string GensetKWUsed
        {
            get => gensetKWUsed;
            set
            {
                if (gensetKWUsed != value)
                {
                    gensetKWUsed = value;
                    OnPropertyChanged(nameof(GensetKWUsed));
                }
            }
        }


        private Noesis.SolidColorBrush kwUsedColor;
        public Noesis.SolidColorBrush KWUsedColor
        {
            get => kwUsedColor;
            set
            {
                if (kwUsedColor != value)
                {
                    kwUsedColor = value;
                    OnPropertyChanged(nameof(KWUsedColor));
                }
            }
        }


        /// <summary>
        /// The project requirement strings are set once in the constructor from the current
        /// project's profiles, and nothing here updates them afterwards.
        /// </summary>
        private string projectVoltageDip;
        public string ProjectVoltageDip
        {
            get => projectVoltageDip;
            set
            {
                if (projectVoltageDip != value)
                {
                    projectVoltageDip = value;
                    OnPropertyChanged(nameof(ProjectVoltageDip));
                }
            }
        }

        private string projectFreqDip;
        public string ProjectFreqDip
        {
            get => projectFreqDip;
            set
            {
                if (projectFreqDip != value)
                {
                    projectFreqDip = value;
                    OnPropertyChanged(nameof(ProjectFreqDip));
                }
            }
        }

        private string projectMaxVTHD;
        public string ProjectMaxVTHD
        {
            get => projectMaxVTHD;
            set
            {
                if (projectMaxVTHD != value)
                {
                    projectMaxVTHD = value;
                    OnPropertyChanged(nameof(ProjectMaxVTHD));
                }
            }
        }

        private string projectMinLoad;
        public string ProjectMinLoad
        {
            get => projectMinLoad;
            set
            {
                if (projectMinLoad != value)
                {
                    projectMinLoad = value;
                    OnPropertyChanged(nameof(ProjectMinLoad));
                }
            }
        }

        private string projectMaxLoad;
        public string ProjectMaxLoad
        {
            get => projectMaxLoad;
            set
            {
                if (projectMaxLoad != value)
                {
                    projectMaxLoad = value;
                    OnPropertyChanged(nameof(ProjectMaxLoad));
                }
            }
        }

        /// <summary>
        /// Holds the overridden voltage as a percentage, or an empty string when the calculation
        /// reported no override.
        /// </summary>
        private string overridenMaxVoltage;
        public string OverridenMaxVoltage
        {
            get => overridenMaxVoltage;
            set
            {
                if (overridenMaxVoltage != value)
                {
                    overridenMaxVoltage = value;
                    OnPropertyChanged(nameof(OverridenMaxVoltage));
                }
            }
        }

        /// <summary>
        /// The order matters: the commands exist first, Calcul fills the generator list and rows,
        /// and only then can SelectOptimumGenset pick one. The requirement strings use "P1", so a
        /// voltage dip of 0.15 shows as 15.0 percent.
        /// </summary>
        public SelectGensetViewModel()
        {
            OptimumGensetCommand = new DelegateCommand(OptimumGenset);
            ReportCommand = new DelegateCommand(Report);

            Calcul();
            SelectOptimumGenset();

            ProjectModel p = dataController.Project.CurrentProject;

            ProjectVoltageDip = p.profile_requirements.voltage_dip.ToString("P1");
            ProjectFreqDip = p.profile_requirements.frequency_dip.ToString("P1");
            // Harmonic distortion is optional in the requirements profile; without it the field
            // stays empty instead of showing a percentage.
            ProjectMaxVTHD = p.profile_requirements.harmonic_distorsion != null ? ((double)p.profile_requirements.harmonic_distorsion).ToString("P1") : "";
            ProjectMinLoad = p.profile_engine.min_load.ToString("P1");
            ProjectMaxLoad = p.profile_engine.max_load.ToString("P1");
        }

        private void OptimumGenset(object parameter)
        {
            SelectOptimumGenset();
        }

        private void Report(object parameter)
        {
            SendMessageToRendererController(RendererEvents.DisplaySelectUnit, null);
        }

        /// <summary>
        /// Any exception anywhere in the chain is caught and shown as one translated error message.
        /// The list and rows then keep their earlier values, which are null on the first run, so
        /// the following SelectOptimumGenset does nothing.
        /// </summary>
        private void Calcul()
        {
            try
            {
                // Walks the children of the root load's LineChartLoad component and drops ATS,
                // transformer and circuit-breaker loads, so only the remaining load infos go into
                // the calculation.
                List<ALoadInfos> LoadInfosList = dataController.LineChart.GetChildrenLoadInfos(dataController.LineChart.RootLoad.Renderer.GetComponent<LineChartLoad>()).Where(x => !(x is ATSLoad) && !(x is TransformerLoad) && !(x is CircuitBreakerLoad)).ToList();

                // Assigning through the property runs its setter, which fills the running and
                // starting strings. The lines after that read the backing field directly.
                FinalCalculationResult = new FinalCalculation(dataController.Project.CurrentProject, LoadInfosList, dataController.User.CurrentUser.country.id).Calculation();

                // The load name that caused the voltage override is translated in place with the
                // same key formats used for reject reasons. This happens before the result is
                // stored on the project controller, so later readers see the translated name.
                if (finalCalculationResult.overridenMaxVoltage != null && !string.IsNullOrEmpty(finalCalculationResult.overridenMaxVoltage.LoadName))
                {
                    finalCalculationResult.overridenMaxVoltage.LoadName = TraductRejectReason(finalCalculationResult.overridenMaxVoltage.LoadName);
                }

                dataController.Project.CalculationResult = finalCalculationResult;


                // Sorting comes before building the rows so that the rows appear in the same order
                // as ListGenerators.
                ListGenerators = GetSortedList(FinalCalculationResult.listeGenerators);

                GensetItems = ConvertToGensetItems(ListGenerators);
            }
            catch (Exception)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("DUTY_LANCEMENT_FRM_PRINCIPAL") + Environment.NewLine + Traductions.GetTraduction("DUTY_ERREUR_SERVICE_MYSQL")));
            }
        }

        /// <summary>
        /// Sorts largest model kW first, then larger derated kW, then alternator in descending
        /// order. For example, models of 500 and 400 kW come out as 500 then 400. Two 500 kW models
        /// are ordered by derated kW, higher first.
        /// </summary>
        private List<GeneratorModel> GetSortedList(List<GeneratorModel> nonSortedList)
        {
            return new List<GeneratorModel>(nonSortedList).OrderByDescending(x => x.model_kw).ThenByDescending(x => x.generator_derate.derated_kw).ThenByDescending(x => x.alternator).ToList();
        }

        /// <summary>
        /// First throws when no generator is flagged optimum. That is caught: the selection is
        /// cleared, a debug line is logged and the event is skipped. Otherwise the generator is set
        /// and its row is selected. If the row changes, the row setter looks the generator up again
        /// and repeats SelectedGenerator's side effects.
        /// </summary>
        private void SelectOptimumGenset()
        {
            if (ListGenerators != null)
            {
                if (ListGenerators.Count > 0)
                {
                    try
                    {
                        SelectedGenerator = ListGenerators.First(x => x.generator_acceptance.optimum);
                    }
                    catch (Exception)
                    {
                        // The row is cleared first, and its setter may already clear the
                        // generator. The explicit null that follows also covers the case where the
                        // row was already null and its setter did not run.
                        SelectedItem = null;
                        SelectedGenerator = null;
                        DebugLog("Aucun genset optimum");
                        return;
                    }

                    // SelectedGenerator is non-null here because First found a match, so the row
                    // lookup by its id is safe to dereference.
                    SelectedItem = GensetItems.FirstOrDefault(x => x.ID == SelectedGenerator.id);

                    if (OptimumGensetEvent != null)
                    {
                        OptimumGensetEvent.Invoke(this, null);
                    }
                }
            }


        }

        /// <summary>
        /// Turns a coded reason into display text. With '$', the text before the first '$' is the
        /// key and the text after it replaces {0} in the translation, so "KEY$12" becomes the
        /// translation of KEY with 12 filled in. With '£', the text between the first two '£' is
        /// the key and that token is replaced in place. Anything else is translated whole. '$' is
        /// checked first, and callers skip null or empty input.
        /// </summary>
        private string TraductRejectReason(string input)
        {
            if (input.Contains('$'))
            {
                string key = input.Split('$')[0];
                string argument = input.Split('$')[1];

                return Traductions.GetTraduction(key).Replace("{0}", argument);
            }
            else if (input.Contains('£'))
            {
                string key = input.Split('£')[1];
                return input.Replace("£" + key + "£", Traductions.GetTraduction(key));
            }

            return Traductions.GetTraduction(input);
        }

        /// <summary>
        /// Builds one row per generator in ListGenerators. Each reject_reason is translated in
        /// place on the generator model, so the models carry the translated text from then on.
        /// </summary>
        private List<GensetItem> ConvertToGensetItems(List<GeneratorModel> input)
        {
            var result = new List<GensetItem>();

            // The three brushes are shared by every row. Each cell starts green for the optimum
            // generator and blue (RGB 0, 101, 166) otherwise, and a failed check later turns it
            // red.
            var _green = new Noesis.SolidColorBrush(Noesis.Colors.Green);
            var _blue = new Noesis.SolidColorBrush(Noesis.Color.FromRgb(0, 101, 166));
            var _red = new Noesis.SolidColorBrush(Noesis.Colors.Red);

            foreach (var generator in ListGenerators)
            {
                if (!string.IsNullOrEmpty(generator.generator_acceptance.reject_reason))
                {
                    generator.generator_acceptance.reject_reason = TraductRejectReason(generator.generator_acceptance.reject_reason);
                }

                // Rating is rounded to one decimal and derating to none, so 452.36 shows as 452.4
                // and 452.6 as 453. Missing values show ">35%" for voltage dip, "N/A" for
                // frequency dip, and blank for VTHD and kW used. Present values use "P1", so 0.123
                // shows as 12.3 percent.
                GensetItem gensetItem = new GensetItem
                {
                    ID = generator.id,
                    Rating = Math.Round(generator.rated_kw, 1),
                    RatingColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    Derating = Math.Round(generator.generator_derate.derated_kw, 0),
                    DeratingColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    CalAltTempRise = generator.calc_alt_temp_rise,
                    CalAltTempRiseBis = generator.calc_alt_temp_rise_bis,
                    CalAltTempRiseColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    Qte = generator.nb_gensets,
                    QteColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    BHP = generator.engine_bhp,
                    BHPColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    StartingKW = generator.starting_kw,
                    StartingKWColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    StartingKVA = generator.starting_kva,
                    StartingKVAColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    MaxStepVoltDip = (generator.max_voltage_dip != null) ? ((double)generator.max_voltage_dip).ToString("P1") : ">35%",
                    MaxStepVoltDipColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    MaxStepFreqDip = (generator.max_freq_dip != null) ? ((double)generator.max_freq_dip).ToString("P1") : "N/A",
                    MaxStepFreqDipColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    MaxVTHD = (generator.max_vthd != null) ? ((double)generator.max_vthd).ToString("P1") : "",
                    MaxVTHDColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    AvailableKW = (generator.kw_used != null) ? ((double)generator.kw_used).ToString("P1") : "",
                    AvailableKWColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    Model = generator.model,
                    ModelColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    Alternator = generator.alternator,
                    AlternatorColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                    Acceptance = generator.generator_acceptance.reject_reason,
                    AcceptanceColor = (generator.generator_acceptance.optimum) ? _green : _blue,
                };

                // The red overrides run after the base colours, so a failed check shows red even
                // on the optimum row.
                if (generator.generator_acceptance.not_enough_starting_power)
                {
                    gensetItem.StartingKWColor = _red;
                    gensetItem.StartingKVAColor = _red;
                }

                if (generator.generator_acceptance.exceeds_voltage_dip)
                {
                    gensetItem.MaxStepVoltDipColor = _red;
                }

                if (generator.generator_acceptance.exceeds_frequency_dip)
                {
                    gensetItem.MaxStepFreqDipColor = _red;
                }

                if (generator.generator_acceptance.exceeds_voltage_harmonics)
                {
                    gensetItem.MaxVTHDColor = _red;
                }

                // A rejected generator marks its model, alternator and acceptance cells red, while
                // the reject reason stays visible as text.
                if (!generator.generator_acceptance.accepted)
                {
                    gensetItem.ModelColor = _red;
                    gensetItem.AlternatorColor = _red;
                    gensetItem.AcceptanceColor = _red;
                }

                // Any of the three load-range flags colours the available kW cell.
                // UpdateGensetValues tests the same three flags for KWUsedColor.
                if (generator.generator_acceptance.phase_overloaded || generator.generator_acceptance.lower_than_min_load || generator.generator_acceptance.higher_than_max_load)
                {
                    gensetItem.AvailableKWColor = _red;
                }

                result.Add(gensetItem);
            }


            return result;
        }

        /// <summary>
        /// Update selected genset values in viewmodel
        /// </summary>
        private void UpdateGensetValues()
        {
            // With no selection the method returns before touching any field, so the previous
            // strings and colours stay as they were.
            if (SelectedGenerator == null) { return; }
            var _black = new Noesis.SolidColorBrush(Noesis.Colors.Black);
            var _red = new Noesis.SolidColorBrush(Noesis.Colors.Red);

            // The placeholders and "P1" format here match the table rows, so the detail panel and
            // the selected row show identical text.
            GensetMaxVoltageDip = (SelectedGenerator.max_voltage_dip != null) ? ((double)SelectedGenerator.max_voltage_dip).ToString("P1") : ">35%";
            GensetMaxFreqDip = (SelectedGenerator.max_freq_dip != null) ? ((double)SelectedGenerator.max_freq_dip).ToString("P1") : "N/A";
            GensetMaxVTHD = (SelectedGenerator.max_vthd != null) ? ((double)SelectedGenerator.max_vthd).ToString("P1") : "";
            GensetKWUsed = (SelectedGenerator.kw_used != null) ? ((double)SelectedGenerator.kw_used).ToString("P1") : "";

            // The detail panel uses black for a passed check instead of the table's green or blue
            // base colours, and uses the same acceptance flags to switch to red.
            VoltageDipColor = SelectedGenerator.generator_acceptance.exceeds_voltage_dip ? _red : _black;
            FrequencyDipColor = SelectedGenerator.generator_acceptance.exceeds_frequency_dip ? _red : _black;
            VTHDColor = SelectedGenerator.generator_acceptance.exceeds_voltage_harmonics ? _red : _black;
            KWUsedColor = (SelectedGenerator.generator_acceptance.higher_than_max_load || SelectedGenerator.generator_acceptance.lower_than_min_load || SelectedGenerator.generator_acceptance.phase_overloaded) ? _red : _black;
        }
    }
}
