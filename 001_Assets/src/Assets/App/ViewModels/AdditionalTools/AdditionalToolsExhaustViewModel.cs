/*
 * Drives an exhaust pipe sizing screen. It selects a generator set and a silencer type, shows the
 * genset's exhaust data in the active metric or imperial units, and turns the user's pipe length
 * and bend counts into a minimum pipe size and a total pressure drop. Most input setters call
 * Calculation, which builds an ExhaustPipeSizingCalculatorModel from the current state, runs
 * ExhaustPipeCalculation on it and copies the results into nullable outputs whose setters also
 * refresh display strings. Changes of genset, silencer, dual exhaust flag or unit category go
 * through ConversionAndCalculation, which first reloads and converts the genset values and then
 * calculates. GenerateRapport serializes the same calculation model with user and project details
 * and posts it to a report service.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickSizeBO;
using QuickSizeCalculation;
using UniRx;
using UnityEngine.SceneManagement;
using static Assets.App.Class.MVVM.InfoMessage;

#endregion

namespace Assets.App.ViewModels.AdditionalTools
{
    public class AdditionalToolsExhaustViewModel : BaseViewModel
    {
        #region ViewText

        /// <summary>
        /// Each label property looks up its own key in Traductions on every read. Nothing is cached
        /// here.
        /// </summary>
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_INFO_1 => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_INFO_1");
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_INFO_2 => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_INFO_2");
        public string FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS");
        public string FRM_ADDITIONAL_TOOLS_GENSET_MODEL => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENSET_MODEL");
        public string FRM_ADDITIONAL_TOOLS_ENGINE_EXHAUST_OUTLET => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ENGINE_EXHAUST_OUTLET");
        public string FRM_ADDITIONAL_TOOLS_SILENCER_INLET => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_SILENCER_INLET");
        public string FRM_ADDITIONAL_TOOLS_FLEX_LENGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_FLEX_LENGHT");
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_FLOW => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_FLOW");
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_TEMP => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_TEMP");
        public string FRM_ADDITIONAL_TOOLS_SILENCER_BACKPRESSURE => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_SILENCER_BACKPRESSURE");
        public string FRM_ADDITIONAL_TOOLS_MAX_ALLOWABLE_BACKPRESSURE => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAX_ALLOWABLE_BACKPRESSURE");
        public string FRM_ADDITIONAL_TOOLS_USER_INPUT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_USER_INPUT");
        public string FRM_ADDITIONAL_TOOLS_SILENCER => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_SILENCER");
        public string FRM_ADDITIONAL_TOOLS_PIPE_LENGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_PIPE_LENGHT");
        public string FRM_ADDITIONAL_TOOLS_QTE_90_NORMAL_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_90_NORMAL_BENDS");
        public string FRM_ADDITIONAL_TOOLS_QTE_90_LONG_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_90_LONG_BENDS");
        public string FRM_ADDITIONAL_TOOLS_QTE_45_NORMAL_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_45_NORMAL_BENDS");
        public string FRM_ADDITIONAL_TOOLS_QTE_45_LONG_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_45_LONG_BENDS");
        public string FRM_ADDITIONAL_TOOLS_QTE_180_NORMAL_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_180_NORMAL_BENDS");
        public string FRM_ADDITIONAL_TOOLS_QTE_90_MITERED_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_90_MITERED_BENDS");
        public string FRM_ADDITIONAL_TOOLS_QTE_45_MITERED_BENDS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_QTE_45_MITERED_BENDS");
        public string FRM_ADDITIONAL_TOOLS_RECOMMENDED_SIZE_PIPE => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_RECOMMENDED_SIZE_PIPE");
        public string FRM_ADDITIONAL_TOOLS_DIAMETER_IN => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_DIAMETER_IN");
        public string FRM_ADDITIONAL_TOOLS_TOTAL_SYSTEM_PRESSURE_DROP => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_TOTAL_SYSTEM_PRESSURE_DROP");
        public string KPA => Traductions.GetTraduction("KPA");
        public string INCHES_H2O => Traductions.GetTraduction("INCHES_H2O");
        public string InchesHG => Traductions.GetTraduction("InchesHG");
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_INFO_3 => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_INFO_3");
        public string UPLOAD_ERROR => Traductions.GetTraduction("UPLOAD_ERROR");
        public string FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT");

        public string SELECT_FOR_A_DUAL_EXHAUST_SYSTEM => Traductions.GetTraduction("SELECT_FOR_A_DUAL_EXHAUST_SYSTEM");
        #endregion


        #region ViewModelProps
        /// <summary>
        /// Parent screen model. It supplies the Gensets list searched by ResetAndLoadDefaultGenset
        /// and the project, customer, fuel and unit details sent by GenerateRapport, so it must be
        /// set before either runs.
        /// </summary>
        private AdditionalToolsViewModel parentVM;

        public AdditionalToolsViewModel ParentVM
        {
            get => parentVM;
            set
            {
                if (parentVM != value)
                {
                    parentVM = value;
                    OnPropertyChanged(nameof(ParentVM));
                }
            }
        }

        /// <summary>
        /// The five unit label properties are filled only by ConversionAndCalculation from the
        /// current unit category, and they are passed into the calculation model as text.
        /// </summary>
        private string lenghtUnit;
        public string LenghtUnit
        {
            get => lenghtUnit;
            set
            {
                if (lenghtUnit != value)
                {
                    lenghtUnit = value;
                    OnPropertyChanged(nameof(LenghtUnit));
                }
            }
        }

        private string littleLenghtUnit;
        public string LittleLenghtUnit
        {
            get => littleLenghtUnit;
            set
            {
                if (littleLenghtUnit != value)
                {
                    littleLenghtUnit = value;
                    OnPropertyChanged(nameof(LittleLenghtUnit));
                }
            }
        }

        private string flowUnit;
        public string FlowUnit
        {
            get => flowUnit;
            set
            {
                if (flowUnit != value)
                {
                    flowUnit = value;
                    OnPropertyChanged(nameof(FlowUnit));
                }
            }
        }

        private string tempUnit;
        public string TempUnit
        {
            get => tempUnit;
            set
            {
                if (tempUnit != value)
                {
                    tempUnit = value;
                    OnPropertyChanged(nameof(TempUnit));
                }
            }
        }


        private string pressureUnit;
        public string PressureUnit
        {
            get => pressureUnit;
            set
            {
                if (pressureUnit != value)
                {
                    pressureUnit = value;
                    OnPropertyChanged(nameof(PressureUnit));
                }
            }
        }

        #endregion

        #region InputsProps

        private GeneratorModel currentGenset;

        /// <summary>
        /// Selected genset. Every displayable and converted value below is derived from it, and a
        /// change rebuilds the silencer list and reruns the whole conversion.
        /// </summary>
        public GeneratorModel CurrentGenset
        {
            get => currentGenset;
            set
            {
                if (currentGenset != value)
                {
                    // The displayed genset values are zeroed before switching.
                    // ConversionAndCalculation only refills them when the new genset is non-null,
                    // so selecting null leaves zeros rather than the previous genset's data.
                    GensetEngineExhaustOutlet = 0;
                    GensetSilencerInlet = 0;
                    GensetFlexLenght = 0;
                    GensetExhaustFlow = 0;
                    GensetExhaustTemperature = 0;
                    GensetSilencerBackPressure = 0;
                    GensetMaxAllowableBackPressure = 0;

                    currentGenset = value;
                    OnPropertyChanged(nameof(CurrentGenset));
                    // The silencer list is rebuilt first because HOSPITAL availability depends on
                    // the new genset. If the selection changes, the Silencer setter already runs
                    // ConversionAndCalculation, so the conversion can run twice here.
                    UpdateListSilencer();
                    ConversionAndCalculation();
                }
            }
        }

        /// <summary>
        /// Silencer back pressure in the active pressure unit: kPa in metric, and inches of mercury
        /// in imperial after ConversionAndCalculation or ConvertUserInput converts it. Each change
        /// recalculates immediately, including the intermediate kPa value set by
        /// GetGensetSilencerDefaultValues.
        /// </summary>
        private double currentSilencerBackPressure;

        public double CurrentSilencerBackPressure
        {
            get => currentSilencerBackPressure;
            set
            {
                if (currentSilencerBackPressure != value)
                {
                    currentSilencerBackPressure = value;
                    OnPropertyChanged(nameof(CurrentSilencerBackPressure));
                    Calculation();
                }
            }
        }

        private double currentSilencerInlet;

        /// <summary>
        /// Silencer inlet diameter in imperial little-length units, loaded from the genset for
        /// CRITICAL and HOSPITAL silencers. Its setter does not recalculate;
        /// ConversionAndCalculation copies it, converted for metric, into GensetSilencerInlet,
        /// which is what the calculation reads.
        /// </summary>
        public double CurrentSilencerInlet
        {
            get => currentSilencerInlet;
            set
            {
                if (currentSilencerInlet != value)
                {
                    currentSilencerInlet = value;
                    OnPropertyChanged(nameof(CurrentSilencerInlet));
                }
            }
        }


        #endregion

        #region DisplayableInputsProps
        /// <summary>
        /// Displayable genset values in the current units, written by ConversionAndCalculation.
        /// These setters only notify and never trigger a calculation.
        /// </summary>
        private double gensetEngineExhaustOutlet;

        public double GensetEngineExhaustOutlet
        {
            get => gensetEngineExhaustOutlet;
            set
            {
                if (gensetEngineExhaustOutlet != value)
                {
                    gensetEngineExhaustOutlet = value;
                    OnPropertyChanged(nameof(GensetEngineExhaustOutlet));
                }
            }
        }

        private double gensetSilencerInlet;

        public double GensetSilencerInlet
        {
            get => gensetSilencerInlet;
            set
            {
                if (gensetSilencerInlet != value)
                {
                    gensetSilencerInlet = value;
                    OnPropertyChanged(nameof(GensetSilencerInlet));
                }
            }
        }

        private double gensetFlexLenght;

        public double GensetFlexLenght
        {
            get => gensetFlexLenght;
            set
            {
                if (gensetFlexLenght != value)
                {
                    gensetFlexLenght = value;
                    OnPropertyChanged(nameof(GensetFlexLenght));
                }
            }
        }

        private double gensetExhaustFlow;

        public double GensetExhaustFlow
        {
            get => gensetExhaustFlow;
            set
            {
                if (gensetExhaustFlow != value)
                {
                    gensetExhaustFlow = value;
                    OnPropertyChanged(nameof(GensetExhaustFlow));
                }
            }
        }

        private double gensetExhaustTemperature;

        public double GensetExhaustTemperature
        {
            get => gensetExhaustTemperature;
            set
            {
                if (gensetExhaustTemperature != value)
                {
                    gensetExhaustTemperature = value;
                    OnPropertyChanged(nameof(GensetExhaustTemperature));
                }
            }
        }

        private double gensetSilencerBackPressure;

        public double GensetSilencerBackPressure
        {
            get => gensetSilencerBackPressure;
            set
            {
                // The value is passed to SetRange with bounds 0 and 100 before the change check,
                // so the stored value is whatever SetRange leaves in the ref argument.
                SetRange(ref value, 0, 100);
                if (gensetSilencerBackPressure != value)
                {
                    gensetSilencerBackPressure = value;
                    OnPropertyChanged(nameof(GensetSilencerBackPressure));
                }
            }
        }

        private double gensetMaxAllowableBackPressure;

        public double GensetMaxAllowableBackPressure
        {
            get => gensetMaxAllowableBackPressure;
            set
            {
                if (gensetMaxAllowableBackPressure != value)
                {
                    gensetMaxAllowableBackPressure = value;
                    OnPropertyChanged(nameof(GensetMaxAllowableBackPressure));
                }
            }
        }

        private List<SilencerType> _lstSilencer;
        /// <summary>
        /// Silencer choices for the current genset, replaced as a new list by UpdateListSilencer
        /// each time the genset changes.
        /// </summary>
        public List<SilencerType> ListSilencer
        {
            get => _lstSilencer;
            set
            {
                if (_lstSilencer != value)
                {
                    _lstSilencer = value;
                    OnPropertyChanged(nameof(ListSilencer));
                }
            }
        }

        private SilencerType silencer;

        /// <summary>
        /// Selected silencer type. Its name, not the object reference, decides the default values,
        /// the USER flag and whether HOSPITAL survives a list rebuild.
        /// </summary>
        public SilencerType Silencer
        {
            get => silencer;
            set
            {
                if (silencer != value)
                {
                    silencer = value;
                    OnPropertyChanged(nameof(Silencer));

                    // Without a genset there is nothing to convert. The selection is stored, but
                    // IsSilencerUser and the results keep their previous state.
                    if (CurrentGenset != null && Silencer != null)
                    {
                        // Exact, case-sensitive match, so only a silencer named exactly "USER" is
                        // treated as user-entered back pressure.
                        IsSilencerUser = Silencer.name.Equals("USER");
                        ConversionAndCalculation();
                    }
                }
            }
        }

        private bool isSilencerUser;

        public bool IsSilencerUser
        {
            get => isSilencerUser;
            set
            {
                if (isSilencerUser != value)
                {
                    isSilencerUser = value;
                    OnPropertyChanged(nameof(IsSilencerUser));
                }
            }
        }

        private double pipeLenght;

        /// <summary>
        /// Total pipe length in metres or feet, depending on the unit category. It is passed to
        /// SetRange with bounds 0 and 10000 and recalculates on change.
        /// </summary>
        public double PipeLenght
        {
            get => pipeLenght;
            set
            {
                SetRange(ref value, 0, 10000);
                if (pipeLenght != value)
                {
                    pipeLenght = value;
                    OnPropertyChanged(nameof(PipeLenght));
                    Calculation();
                }
            }
        }


        private int qte90NormalBends;

        /// <summary>
        /// All seven bend count setters follow the same pattern: the value is passed to SetRange
        /// with bounds 0 and 100, and each change reruns Calculation with the new count.
        /// </summary>
        public int Qte90NormalBends
        {
            get => qte90NormalBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte90NormalBends != value)
                {
                    qte90NormalBends = value;
                    OnPropertyChanged(nameof(Qte90NormalBends));
                    Calculation();
                }
            }
        }

        private int qte90LongBends;

        public int Qte90LongBends
        {
            get => qte90LongBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte90LongBends != value)
                {
                    qte90LongBends = value;
                    OnPropertyChanged(nameof(Qte90LongBends));
                    Calculation();
                }
            }
        }

        private int qte45NormalBends;

        public int Qte45NormalBends
        {
            get => qte45NormalBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte45NormalBends != value)
                {
                    qte45NormalBends = value;
                    OnPropertyChanged(nameof(Qte45NormalBends));
                    Calculation();
                }
            }
        }

        private int qte45LongBends;

        public int Qte45LongBends
        {
            get => qte45LongBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte45LongBends != value)
                {
                    qte45LongBends = value;
                    OnPropertyChanged(nameof(Qte45LongBends));
                    Calculation();
                }
            }
        }

        private int qte180NormalBends;

        public int Qte180NormalBends
        {
            get => qte180NormalBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte180NormalBends != value)
                {
                    qte180NormalBends = value;
                    OnPropertyChanged(nameof(Qte180NormalBends));
                    Calculation();
                }
            }
        }

        private int qte90MiteredBends;

        public int Qte90MiteredBends
        {
            get => qte90MiteredBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte90MiteredBends != value)
                {
                    qte90MiteredBends = value;
                    OnPropertyChanged(nameof(Qte90MiteredBends));
                    Calculation();
                }
            }
        }

        private int qte45MiteredBends;

        public int Qte45MiteredBends
        {
            get => qte45MiteredBends;
            set
            {
                SetRange(ref value, 0, 100);
                if (qte45MiteredBends != value)
                {
                    qte45MiteredBends = value;
                    OnPropertyChanged(nameof(Qte45MiteredBends));
                    Calculation();
                }
            }
        }

        #endregion

        #region OutputsProps

        private string displayMinimumSizePipe;

        public string DisplayMinimumSizePipe
        {
            get => displayMinimumSizePipe;
            set
            {
                if (displayMinimumSizePipe != value)
                {
                    displayMinimumSizePipe = value;
                    OnPropertyChanged(nameof(DisplayMinimumSizePipe));
                }
            }
        }

        private string displayPressureDropKpa;

        public string DisplayPressureDropKpa
        {
            get => displayPressureDropKpa;
            set
            {
                if (displayPressureDropKpa != value)
                {
                    displayPressureDropKpa = value;
                    OnPropertyChanged(nameof(DisplayPressureDropKpa));
                }
            }
        }

        private string displayPressureDropH2o;

        public string DisplayPressureDropH2o
        {
            get => displayPressureDropH2o;
            set
            {
                if (displayPressureDropH2o != value)
                {
                    displayPressureDropH2o = value;
                    OnPropertyChanged(nameof(DisplayPressureDropH2o));
                }
            }
        }

        private string displayPressureDropHg;

        public string DisplayPressureDropHg
        {
            get => displayPressureDropHg;
            set
            {
                if (displayPressureDropHg != value)
                {
                    displayPressureDropHg = value;
                    OnPropertyChanged(nameof(DisplayPressureDropHg));
                }
            }
        }


        private double? minimumSizePipe;

        /// <summary>
        /// There is no change check, so every assignment rewrites the display. The plain ToString
        /// keeps full precision, for example 3.5 shows as "3.5", and null shows as "N/A".
        /// </summary>
        public double? MinimumSizePipe
        {
            get => minimumSizePipe;
            set
            {
                minimumSizePipe = value;
                DisplayMinimumSizePipe = value != null ? value.Value.ToString() : "N/A";
            }
        }

        private double? pressureDropKpa;

        public double? PressureDropKpa
        {
            get => pressureDropKpa;
            set
            {
                pressureDropKpa = value;
                // "N4" gives four decimals with group separators in the current culture; under
                // en-US, 1234.56789 shows as "1,234.5679", while null shows as "N/A".
                DisplayPressureDropKpa = value != null ? value.Value.ToString("N4") : "N/A";
            }
        }

        private double? pressureDropH2o;

        public double? PressureDropH2o
        {
            get => pressureDropH2o;
            set
            {
                pressureDropH2o = value;
                DisplayPressureDropH2o = value != null ? value.Value.ToString("N4") : "N/A";
            }
        }

        private double? pressureDropHg;

        public double? PressureDropHg
        {
            get => pressureDropHg;
            set
            {
                pressureDropHg = value;
                DisplayPressureDropHg = value != null ? value.Value.ToString("N4") : "N/A";
            }
        }
        #endregion

        #region DualExhaustProps

        private bool dualExhaust;

        /// <summary>
        /// There is no equality check, so even assigning the same value reruns the conversion. The
        /// actual halving of the flow happens inside ConversionAndCalculation.
        /// </summary>
        public bool DualExhaust
        {
            get => dualExhaust;
            set
            {
                dualExhaust = value;
                OnPropertyChanged(nameof(DualExhaust));
                ConversionAndCalculation();
            }
        }

        #endregion

        /// <summary>
        /// ParentVM is assigned first because ResetAndLoadDefaultGenset reads parentVM.Gensets. The
        /// final ConversionAndCalculation fills the unit labels even when no genset matched and the
        /// CurrentGenset setter never fired.
        /// </summary>
        public AdditionalToolsExhaustViewModel(AdditionalToolsViewModel parentVM)
        {
            ParentVM = parentVM;


            // On a unit category change, UpdateUnitCat re-derives every displayed value in the new
            // units.
            appEventController.UpdateUnitCategoryEvent += UpdateUnitCat;
            #region GensetSilencer

            ResetAndLoadDefaultGenset();

            #endregion
            ConversionAndCalculation();
        }

        /// <summary>
        /// The conversion runs first so labels and genset values switch to the new units.
        /// ConvertUserInput then converts the user's own entries, and its setters recalculate again
        /// so the final results use the converted pipe length and back pressure.
        /// </summary>
        private void UpdateUnitCat(object sender, EventArgs e)
        {
            ConversionAndCalculation();
            ConvertUserInput();
        }

        #region Method

        /// <summary>
        /// Requires a non-null CurrentGenset. In metric, the pipe length goes through GetLenghtFeet
        /// and the inlet through GetLenghtInch, while back pressure and flow are kept. In imperial,
        /// the length and inlet are kept while back pressure goes through GetKpa and flow through
        /// GetM3HrValue. These locals feed the Unconverted* fields and pipe_lenght, and the plain
        /// fields carry the values as displayed.
        /// </summary>
        private ExhaustPipeSizingCalculatorModel BuildCalculationModel()
        {
            var uc = new UnitConverter();

            double convertedPipeLenght;
            double convertedSilencerBackPressure;
            double convertedSilencerInlet;
            double convertedExhaustFlow;

            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                convertedPipeLenght = uc.GetLenghtFeet(PipeLenght);
                convertedSilencerBackPressure = CurrentSilencerBackPressure;
                convertedSilencerInlet = uc.GetLenghtInch(GensetSilencerInlet);
                convertedExhaustFlow = GensetExhaustFlow;
            }
            else
            {
                convertedPipeLenght = PipeLenght;
                convertedSilencerBackPressure = uc.GetKpa(CurrentSilencerBackPressure);
                convertedSilencerInlet = GensetSilencerInlet;
                convertedExhaustFlow = uc.GetM3HrValue(GensetExhaustFlow);
            }

            // Engine outlet, flex length, temperature and maximum back pressure for the
            // Unconverted* fields come straight from the genset record regardless of units.
            // exhaust_flow_rated_kw receives the displayed flow, which is already halved in dual
            // exhaust mode. The output fields are seeded with the previous results before the
            // calculator overwrites them.
            return new ExhaustPipeSizingCalculatorModel(CurrentGenset.model, CurrentGenset.engine_model)
            {
                engine_exhaust_outlet = new PropertyModel { value = CurrentGenset.engine_exhaust_outlet_in },
                silencer_inlet = new PropertyModel { value = convertedSilencerInlet },
                flex_lenght = new PropertyModel { value = GensetFlexLenght },
                exhaust_flow_rated_kw = new PropertyModel { value = GensetExhaustFlow },
                exhaust_temp_rated_kw = new PropertyModel { value = GensetExhaustTemperature },
                silencer_back_pressure = new PropertyModel { value = CurrentSilencerBackPressure },
                max_allowable_back_pressure = new PropertyModel { value = GensetMaxAllowableBackPressure },
                UnconvertedFlexLenght = CurrentGenset.flex_lenght_in,
                UnconvertedExhaustFlowRated = convertedExhaustFlow,
                UnconvertedExhaustTempRated = CurrentGenset.exhaust_temp_c,
                UnconvertedSilencerBackPressure = convertedSilencerBackPressure,
                UnconvertedMaxAllowableBackPressure = CurrentGenset.max_back_pressure_kpa,

                pipe_type = new PropertyModel { value = Silencer },
                pipe_lenght = new PropertyModel { value = convertedPipeLenght },
                qte_90_normal_bends = new PropertyModel { value = Qte90NormalBends },
                qte_90_long_bends = new PropertyModel { value = Qte90LongBends },
                qte_90_mitered_bends = new PropertyModel { value = Qte90MiteredBends },
                qte_180_normal_bends = new PropertyModel { value = Qte180NormalBends },
                qte_45_long_bends = new PropertyModel { value = Qte45LongBends },
                qte_45_normal_bends = new PropertyModel { value = Qte45NormalBends },
                qte_45_mitered_bends = new PropertyModel { value = Qte45MiteredBends },

                minimum_size_pipe = new PropertyModel { value = MinimumSizePipe },
                total_system_pressure_drop_h2o = new PropertyModel { value = PressureDropH2o },
                total_system_pressure_drop_hg = new PropertyModel { value = PressureDropHg },
                total_system_pressure_drop_kpa = new PropertyModel { value = PressureDropKpa },

                LittleLenghtUnit = LittleLenghtUnit,
                LenghtUnit = LenghtUnit,
                FlowUnit = FlowUnit,
                TempUnit = TempUnit,
                PressureUnit = PressureUnit
            };
        }

        /// <summary>
        /// Without a genset all outputs are forced to zero. Otherwise the results are read back
        /// from the same model object after ExhaustPipeCalculation.Calculation has processed it.
        /// </summary>
        private void Calculation()
        {
            if (CurrentGenset != null)
            {
                var calculationModel = BuildCalculationModel();
                var eps = new ExhaustPipeCalculation();
                eps.Calculation(calculationModel);

                if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
                {
                    // The minimum pipe size is shown in millimetres only in metric, converted with
                    // GetLenghtMillimeter. A null result stays null and displays "N/A".
                    if (calculationModel.minimum_size_pipe.value != null)
                    {
                        MinimumSizePipe = new UnitConverter().GetLenghtMillimeter((double)calculationModel.minimum_size_pipe.value);
                    }
                    else
                    {
                        MinimumSizePipe = null;
                    }
                }
                else
                {
                    MinimumSizePipe = (double?)calculationModel.minimum_size_pipe.value;
                }

                // All three pressure drop units are copied whatever the unit category, since the
                // view shows kPa, inches of water and inches of mercury side by side.
                PressureDropKpa = (double?)calculationModel.total_system_pressure_drop_kpa.value;
                PressureDropH2o = (double?)calculationModel.total_system_pressure_drop_h2o.value;
                PressureDropHg = (double?)calculationModel.total_system_pressure_drop_hg.value;
            }
            else
            {
                // Zeros display as "0" and "0.0000". Setting CurrentSilencerBackPressure to 0
                // re-enters Calculation once if it was nonzero; the nested call finds it already 0
                // and stops.
                MinimumSizePipe = 0;
                PressureDropH2o = 0;
                PressureDropHg = 0;
                PressureDropKpa = 0;
                CurrentSilencerBackPressure = 0;
                CurrentSilencerInlet = 0;
            }
        }

        /// <summary>
        /// Only CRITICAL and HOSPITAL silencers get genset defaults. Any other name, USER included,
        /// keeps the current inlet and back pressure. Callers check that CurrentGenset is non-null,
        /// because it is dereferenced here.
        /// </summary>
        private void GetGensetSilencerDefaultValues()
        {
            if (Silencer == null) return;

            if (Silencer.name.Equals("CRITICAL"))
            {
                CurrentSilencerInlet = CurrentGenset.critical_silencer_inlet_diameter_in;
                // Loaded in kPa, which triggers a Calculation with that kPa value. In imperial,
                // ConversionAndCalculation then converts it to inches of mercury and recalculates.
                CurrentSilencerBackPressure = CurrentGenset.critical_sieo_back_pressure_kpa;
            }
            else if (Silencer.name.Equals("HOSPITAL"))
            {
                CurrentSilencerInlet = CurrentGenset.hospital_silencer_inlet_diameter_in;
                CurrentSilencerBackPressure = CurrentGenset.hospital_sieo_back_pressure_kpa;
            }
        }

        private void UpdateListSilencer()
        {
            // Works on a copy so that removing HOSPITAL never alters the shared
            // dataController.Silencers list.
            var sList = new List<SilencerType>(dataController.Silencers);

            // If the genset is null or its hospital inlet diameter is 0, HOSPITAL is dropped. A
            // HOSPITAL selection then falls back to the first remaining entry, or to null if the
            // list is empty, through the Silencer setter, which recalculates.
            if (CurrentGenset == null || CurrentGenset.hospital_silencer_inlet_diameter_in == 0)
            {
                sList.RemoveAll((x) => x.name == "HOSPITAL");
            }

            ListSilencer = sList;

            if (Silencer == null || !ListSilencer.Any(x => x.name == Silencer.name))
            {
                Silencer = ListSilencer.FirstOrDefault();
            }
        }

        /// <summary>
        /// Called after the unit category has already changed, so each branch converts from the
        /// previous units into the newly active ones. Only USER back pressure is converted here;
        /// CRITICAL and HOSPITAL values are reloaded from the genset by ConversionAndCalculation.
        /// </summary>
        private void ConvertUserInput()
        {
            var uc = new UnitConverter();

            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                // Goes through the PipeLenght setter, so the converted value is passed to SetRange
                // with bounds 0 and 10000 and triggers a recalculation.
                PipeLenght = uc.GetLenghtMeter(PipeLenght);
                if (Silencer != null && Silencer.name.Equals("USER"))
                {
                    CurrentSilencerBackPressure = uc.GetKpa(CurrentSilencerBackPressure);
                }
            }
            else
            {
                PipeLenght = uc.GetLenghtFeet(PipeLenght);
                if (Silencer != null && Silencer.name.Equals("USER"))
                {
                    CurrentSilencerBackPressure = uc.GetInchesOfHg(CurrentSilencerBackPressure);
                }
            }
        }

        /// <summary>
        /// The order of steps matters. Unit labels come first, then the silencer defaults, which
        /// must precede the GensetSilencerInlet assignment because that reads CurrentSilencerInlet.
        /// The genset display values follow, then the imperial back pressure conversion and the
        /// dual exhaust halving, and Calculation runs last on the finished state.
        /// </summary>
        public void ConversionAndCalculation()
        {
            var uc = new UnitConverter();

            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                LittleLenghtUnit = Traductions.GetTraduction("MILLIMETERS");
                LenghtUnit = Traductions.GetTraduction("METERS");
                FlowUnit = Traductions.GetTraduction("M3MIN");
                TempUnit = Traductions.GetTraduction("CELCIUS");
                PressureUnit = Traductions.GetTraduction("KPA");
                if (CurrentGenset != null)
                {
                    GetGensetSilencerDefaultValues();

                    GensetEngineExhaustOutlet = uc.GetLenghtMillimeter(CurrentGenset.engine_exhaust_outlet_in);
                    GensetSilencerInlet = uc.GetLenghtMillimeter(CurrentSilencerInlet);
                    GensetFlexLenght = uc.GetLenghtMillimeter(CurrentGenset.flex_lenght_in);
                    GensetExhaustFlow = CurrentGenset.exhaust_flow_m3_min;
                    GensetExhaustTemperature = CurrentGenset.exhaust_temp_c;
                    GensetMaxAllowableBackPressure = CurrentGenset.max_back_pressure_kpa;
                }
            }
            else
            {
                LittleLenghtUnit = Traductions.GetTraduction("INCHES");
                LenghtUnit = Traductions.GetTraduction("FEET");
                FlowUnit = Traductions.GetTraduction("CFM");
                TempUnit = Traductions.GetTraduction("FAHRENHEIT");
                PressureUnit = Traductions.GetTraduction("InchesHG");
                if (CurrentGenset != null)
                {
                    GetGensetSilencerDefaultValues();

                    GensetEngineExhaustOutlet = CurrentGenset.engine_exhaust_outlet_in;
                    GensetSilencerInlet = CurrentSilencerInlet;
                    GensetFlexLenght = CurrentGenset.flex_lenght_in;
                    GensetExhaustFlow = uc.GetCFMValue(CurrentGenset.exhaust_flow_m3_min);
                    GensetExhaustTemperature = uc.GetTempFahrenheit(CurrentGenset.exhaust_temp_c);
                    GensetMaxAllowableBackPressure = uc.GetInchesOfHg(CurrentGenset.max_back_pressure_kpa);

                    // In imperial, non-USER back pressure arrives from the genset in kPa and is
                    // converted to inches of mercury. A USER value is skipped because it is
                    // already in the displayed unit.
                    if (!Silencer.name.Equals("USER"))
                    {
                        CurrentSilencerBackPressure = uc.GetInchesOfHg(CurrentSilencerBackPressure);
                    }
                }
            }

            // Halving happens after the flow is reloaded from the genset, so repeated runs with a
            // genset selected do not compound. For example, 30 m3/min becomes 15 per pipe, and
            // this halved flow feeds the calculation model.
            if (DualExhaust)
            {
                GensetExhaustFlow /= 2;
            }

            Calculation();
        }

        /// <summary>
        /// Builds a JSON report request from the current calculation state and posts it. It does
        /// nothing if no genset is selected.
        /// </summary>
        public void GenerateRapport()
        {
            // TypeNameHandling.Objects adds $type metadata to the calculation model and dictionary
            // tokens. The generator token is serialized with default settings and carries none.
            var serializer = new JsonSerializer { TypeNameHandling = TypeNameHandling.Objects };

            if (CurrentGenset == null) return;
            var dico = CurrentGenset.ReplaceDictionnaries();

            // englishMetrics reflects the unit category chosen on the parent tool, while
            // dataInEnglishMetrics says which units the values in this payload are actually
            // expressed in.
            var rapportObject = new JObject { 
            ["email"] = dataController.User.CurrentUser.email,
            ["exhaustPipeSizingCalculatorData"] = JToken.FromObject(BuildCalculationModel(), serializer),
            ["generator"] = JToken.FromObject(CurrentGenset),
            ["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters,
            ["userFirstName"] = dataController.User.CurrentUser.first_name,
            ["userLastName"] = dataController.User.CurrentUser.last_name,
            ["reportName"] = Traductions.GetTraduction("exhaust_pipe_sizing_report"),
            ["projectName"] = parentVM.BaseAdditionalTools.ProjectName,
            ["customerName"] = parentVM.BaseAdditionalTools.CustomerName,
            ["customerContact"] = parentVM.BaseAdditionalTools.CustomerContact,
            ["applicationVersion"] = dataController.GetApplicationVersion(),
            ["fuel_type"] = parentVM.BaseAdditionalTools.FuelType.traduction,
            ["englishMetrics"] = parentVM.BaseAdditionalTools.UnitCat.id == UnitCategoryModel.IMPERIAL_ID,
            ["dataInEnglishMetrics"] = dataController.CurrentUnit.id == UnitCategoryModel.IMPERIAL_ID,
            ["dictionnaries"] = JToken.FromObject(dico, serializer)
            };
            string myJsonText = JsonConvert.SerializeObject(rapportObject);
            // Both subscription branches stop the loading animation, so it never outlives the
            // request.
            DisplayLoadingAnimation();
            // UniRx Timeout turns a request still pending after 45 seconds into a TimeoutException
            // delivered to onError, alongside any HTTP failure.
            ObservableWWW.Post(WebController.WEBAPIURL + "ReportGenerator/envoyerExhaustPipeSizingReport", System.Text.Encoding.UTF8.GetBytes(myJsonText), WwwUtility.GetWwwHeaders())
                .Timeout(TimeSpan.FromSeconds(45))
                .Subscribe(
                     // On success
                     onSuccess =>
                     {
                         StopDisplayLoadingAnimation();
                         // Confirms delivery by appending the user's email to the translated
                         // mailed-document text.
                         DisplayInfoMessage(new InfoMessage(
                         InfoMessageType.Info,
                         FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email
                     ));
                     },

                     // On error
                     onError =>
                     {
                         // Every failure, including a timeout, is logged and then reported to the
                         // user as the same no-internet message.
                         DebugLog("error web service" + onError.ToString());
                         StopDisplayLoadingAnimation();
                         DisplayInfoMessage(new InfoMessage(
                         InfoMessageType.Error,
                         Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")
                     ));
                     });
        }

        /// <summary>
        /// Re-selects the project's genset from the parent list, matching either the id or the
        /// model name. No match yields null, and the CurrentGenset setter only reacts if that
        /// differs from the current genset.
        /// </summary>
        public void ResetAndLoadDefaultGenset()
        {
            if (dataController.Project.CurrentGenset != null)
            {
                this.CurrentGenset = parentVM.Gensets
                    .Where((x) => { return x.id == dataController.Project.CurrentGenset.id || x.model.Equals(dataController.Project.CurrentGenset.model); })
                    .FirstOrDefault();
            }

            // Covers the case where the genset did not change, so UpdateListSilencer never ran to
            // pick a silencer; the first listed type is then chosen, which recalculates through
            // the Silencer setter.
            if (ListSilencer != null && Silencer == null)
            {
                Silencer = ListSilencer.FirstOrDefault();
            }
        }
        #endregion
    }
}
