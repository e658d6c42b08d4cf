/*
 * Backs the fuel line sizing screen, where the user picks a genset and gas type, enters pipe
 * length and fitting counts, and reads back a minimum pipe size and total pressure drops. Every
 * edited input runs Calculation, which has BuildCalculationModel convert metric entries to feet
 * and inches of water, passes the model to FuelLineSizingCalculator, and copies its results into
 * nullable values whose setters produce the display strings. ConversionAndCalculation refreshes
 * the unit labels and genset-derived values for the current unit category and then recalculates;
 * it runs at construction, on genset or inlet-pressure changes, and when the unit category event
 * fires. GenerateRapport sends the same model, the genset and project details as JSON to a web API
 * and reports the outcome to the user.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickSizeBO;
using QuickSizeCalculation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UniRx;

namespace Assets.App.ViewModels.AdditionalTools
{
    /// <summary>
    /// Depends on its parent AdditionalToolsViewModel for the genset list, the fuel type and
    /// project details, and for reacting to gas type changes; the sizing math itself lives in
    /// FuelLineSizingCalculator.
    /// </summary>
    public class AdditionalToolsPipeViewModel : BaseViewModel
    {

        /// <summary>
        /// Each label getter looks its text up under its own property name through nameof, so
        /// renaming one of these properties also changes the translation key it reads.
        /// </summary>
        public string FRM_ADDITIONAL_TOOLS_FUEL_SIZING_INFO_1 { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_FUEL_SIZING_INFO_1)); }
        public string FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS)); }
        public string FRM_ADDITIONAL_TOOLS_GENSET_MODEL { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_GENSET_MODEL)); }
        public string FRM_ADDITIONAL_TOOLS_FUEL_INLET_DIAMETER { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_FUEL_INLET_DIAMETER)); }
        public string FRM_ADDITIONAL_TOOLS_INLET_FUEL_PRESSURE { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_INLET_FUEL_PRESSURE)); }
        public string FRM_ADDITIONAL_TOOLS_FUEL_CONSUMPTION { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_FUEL_CONSUMPTION)); }
        public string FRM_ADDITIONAL_TOOLS_GAS_TYPE { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_GAS_TYPE)); }
        public string FRM_ADDITIONAL_TOOLS_USER_INPUT { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_USER_INPUT)); }
        public string FRM_ADDITIONAL_TOOLS_UTILITY_PRIMARY_PRESSURE { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_UTILITY_PRIMARY_PRESSURE)); }
        public string FRM_ADDITIONAL_TOOLS_PIPE_LENGHT { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_PIPE_LENGHT)); }
        public string FRM_ADDITIONAL_TOOLS_QTE_90_NORMAL_BENDS { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTE_90_NORMAL_BENDS)); }
        public string FRM_ADDITIONAL_TOOLS_QTE_90_LONG_BENDS { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTE_90_LONG_BENDS)); }
        public string FRM_ADDITIONAL_TOOLS_QTE_45_NORMAL_BENDS { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTE_45_NORMAL_BENDS)); }
        public string FRM_ADDITIONAL_TOOLS_QTE_180_NORMAL_BENDS { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTE_180_NORMAL_BENDS)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_TEES_LINE_FLOW { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_TEES_LINE_FLOW)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_TEES_BRANCH_FLOW { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_TEES_BRANCH_FLOW)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_UNION { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_UNION)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_GLOBE_VALVES_FULLY_OPEN { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_GLOBE_VALVES_FULLY_OPEN)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_ANGLE_VALVES_FULLY_OPEN { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_ANGLE_VALVES_FULLY_OPEN)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_BALL_VALVES_FULLY_OPEN { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_BALL_VALVES_FULLY_OPEN)); }
        public string FRM_ADDITIONAL_TOOLS_QTY_GATE_VALVES_FULLY_OPEN { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_QTY_GATE_VALVES_FULLY_OPEN)); }
        public string FRM_ADDITIONAL_TOOLS_RECOMMENDED_SIZE_PIPE { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_RECOMMENDED_SIZE_PIPE)); }
        public string FRM_ADDITIONAL_TOOLS_DIAMETER_IN { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_DIAMETER_IN)); }
        public string FRM_ADDITIONAL_TOOLS_TOTAL_SYSTEM_PRESSURE_DROP { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_TOTAL_SYSTEM_PRESSURE_DROP)); }
        public string KPA { get => Traductions.GetTraduction(nameof(KPA)); }
        public string INCHES_H2O { get => Traductions.GetTraduction(nameof(INCHES_H2O)); }
        public string InchesHG { get => Traductions.GetTraduction(nameof(InchesHG)); }
        public string FRM_ADDITIONAL_TOOLS_FUEL_SIZING_INFO_2 { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_FUEL_SIZING_INFO_2)); }
        public string UPLOAD_ERROR { get => Traductions.GetTraduction(nameof(UPLOAD_ERROR)); }
        public string FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT { get => Traductions.GetTraduction(nameof(FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT)); }

        #region properties
        /// <summary>
        /// The four unit label strings are set only by ConversionAndCalculation and are copied into
        /// the calculation model, so they always name the unit category that was current at the
        /// last conversion.
        /// </summary>
        public string ConsumptionUnit
        {
            get { return consumptionUnit; }
            set
            {
                if (consumptionUnit != value)
                {
                    consumptionUnit = value;
                    OnPropertyChanged("ConsumptionUnit");
                }
            }
        }

        public string MilliLenghtUnit
        {
            get { return milliLenghtUnit; }
            set
            {
                if (milliLenghtUnit != value)
                {
                    milliLenghtUnit = value;
                    OnPropertyChanged("MilliLenghtUnit");
                }
            }
        }

        public string LenghtUnit
        {
            get { return lenghtUnit; }
            set
            {
                if (lenghtUnit != value)
                {
                    lenghtUnit = value;
                    OnPropertyChanged("LenghtUnit");
                }
            }
        }

        public string PressureUnit
        {
            get { return pressureUnit; }
            set
            {
                if (pressureUnit != value)
                {
                    pressureUnit = value;
                    OnPropertyChanged("PressureUnit");
                }
            }
        }

        /// <summary>
        /// ResetAndLoadDefaultGenset assigns a new list copied from the parent, so the reference
        /// check here always passes on reset and the change notification always fires.
        /// </summary>
        public List<GeneratorModel> ListGensets
        {
            get { return listGensets; }
            set
            {
                if (listGensets != value)
                {
                    listGensets = value;
                    OnPropertyChanged("ListGensets");
                }
            }
        }

        /// <summary>
        /// Selecting a genset rebuilds the three inlet fuel pressure options and the default supply
        /// pressure, then recomputes everything; selecting null only clears the genset values and
        /// leaves the previous options and results in place.
        /// </summary>
        public GeneratorModel CurrentGenset
        {
            get { return currentGenset; }
            set
            {
                if (currentGenset != value)
                {
                    // Zeroed before the swap because ConversionAndCalculation refills them only
                    // when a genset is set, so a null selection leaves them at 0 rather than
                    // showing the old genset's figures.
                    GensetFuelInletDiameter = 0;
                    GensetInletFuelPressure = 0;
                    GensetFuelConsumption = 0;
                    currentGenset = value;
                    if (value != null)
                    {
                        // The options are kept in unconverted form: a genset whose
                        // inlet_fuel_pressure is 5 gets 5, 9, 11, and any other gets 7, 9, 11.
                        inletFuelPressure1 = CurrentGenset.inlet_fuel_pressure == 5 ? 5 : 7;
                        inletFuelPressure2 = 9;
                        inletFuelPressure3 = 11;
                        ListInletFuelPressure = new ObservableCollection<InletFuelPressure>();
                        ListInletFuelPressure.Add(new InletFuelPressure { id = 0, Value = inletFuelPressure1 });
                        ListInletFuelPressure.Add(new InletFuelPressure { id = 1, Value = inletFuelPressure2 });
                        ListInletFuelPressure.Add(new InletFuelPressure { id = 2, Value = inletFuelPressure3 });
                        // Assigning the third option runs the CurrentInletFuelPressure setter,
                        // which may raise the supply pressure and already triggers a full
                        // ConversionAndCalculation before the default supply pressure below is
                        // applied.
                        CurrentInletFuelPressure = ListInletFuelPressure[2];
                        // The default supply pressure of 12 is kept as is for imperial and passed
                        // through GetMMOfH2O for metric, matching the unit the field is shown in.
                        FuelSupplyInletPressure = dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? new UnitConverter().GetMMOfH2O(12) : 12;
                        // These three models replace the options with 32, 46, 60 and select the
                        // lowest one, with a default supply pressure of 32 instead of 12.
                        if (new string[] { "500REZK", "750REZK", "1000REZK" }.Contains(CurrentGenset.model))
                        {
                            inletFuelPressure1 = 32;
                            inletFuelPressure2 = 46;
                            inletFuelPressure3 = 60;
                            ListInletFuelPressure = new ObservableCollection<InletFuelPressure>();
                            ListInletFuelPressure.Add(new InletFuelPressure { id = 0, Value = inletFuelPressure1 });
                            ListInletFuelPressure.Add(new InletFuelPressure { id = 1, Value = inletFuelPressure2 });
                            ListInletFuelPressure.Add(new InletFuelPressure { id = 2, Value = inletFuelPressure3 });
                            CurrentInletFuelPressure = ListInletFuelPressure[0];
                            FuelSupplyInletPressure = dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? new UnitConverter().GetMMOfH2O(32) : 32;
                        }

                        // Final pass so the list rows, genset values and results all reflect the
                        // new genset in the current unit.
                        ConversionAndCalculation();
                    }
                    OnPropertyChanged("CurrentGenset");
                }
            }
        }

        public List<GasType> ListeGasType
        {
            get { return listeGasType; }
            set
            {
                if (listeGasType != value)
                {
                    listeGasType = value;
                    OnPropertyChanged("ListeGasType");
                }
            }
        }

        /// <summary>
        /// Changing the gas type records the current genset first, because the parent is told about
        /// the new fuel type and ResetAndLoadDefaultGenset uses previousGenset to select the same
        /// model again by name.
        /// </summary>
        public GasType GasType
        {
            get { return gasType; }
            set
            {
                if (gasType != value)
                {
                    gasType = value;
                    previousGenset = CurrentGenset;
                    parentVM.ChangeFuelTypeFromPipeSizing(gasType);
                    OnPropertyChanged("GasType");
                }
            }
        }

        /// <summary>
        /// Held in the unit currently shown (millimetres or inches of water); BuildCalculationModel
        /// converts it to inches of water for metric before calculating.
        /// </summary>
        public double FuelSupplyInletPressure
        {
            get { return fuelSupplyInletPressure; }
            set
            {
                if (fuelSupplyInletPressure != value)
                {
                    fuelSupplyInletPressure = value;
                    OnPropertyChanged("FuelSupplyInletPressure");
                    Calculation();
                }
            }
        }

        /// <summary>
        /// Display-only value, filled by ConversionAndCalculation from the genset: millimetres via
        /// GetLenghtMillimeter for metric, the raw fuel_supply_inlet for imperial.
        /// </summary>
        public double GensetFuelInletDiameter
        {
            get { return gensetFuelInletDiameter; }
            set
            {
                if (gensetFuelInletDiameter != value)
                {
                    gensetFuelInletDiameter = value;
                    OnPropertyChanged("GensetFuelInletDiameter");
                }
            }
        }

        /// <summary>
        /// Unlike the other genset values this one is read back into the calculation model: the raw
        /// genset figure for metric, or the GetCFHValue conversion for imperial.
        /// </summary>
        public double GensetFuelConsumption
        {
            get { return gensetFuelConsumption; }
            set
            {
                if (gensetFuelConsumption != value)
                {
                    gensetFuelConsumption = value;
                    OnPropertyChanged("GensetFuelConsumption");
                }
            }
        }

        public double GensetInletFuelPressure
        {
            get { return gensetInletFuelPressure; }
            set
            {
                if (gensetInletFuelPressure != value)
                {
                    gensetInletFuelPressure = value;
                    OnPropertyChanged("GensetInletFuelPressure");
                }
            }
        }

        /// <summary>
        /// Row values are rewritten in place by ConvertListInletFuelPressure; the list object is
        /// replaced only when a genset is selected.
        /// </summary>
        public ObservableCollection<InletFuelPressure> ListInletFuelPressure
        {
            get { return listInletFuelPressure; }
            set
            {
                if (listInletFuelPressure != value)
                {
                    listInletFuelPressure = value;
                    OnPropertyChanged("ListInletFuelPressure");
                }
            }
        }

        /// <summary>
        /// Choosing an option never lets the supply pressure sit below it: for a supply pressure of
        /// 9 and an option of 11, the supply becomes 11; at 12 it stays 12.
        /// </summary>
        public InletFuelPressure CurrentInletFuelPressure
        {
            get { return currentInletFuelPressure; }
            set
            {
                if (currentInletFuelPressure != value)
                {
                    currentInletFuelPressure = value;
                    OnPropertyChanged("CurrentInletFuelPressure");
                    if (value != null)
                    {
                        // The comparison uses the row value as currently stored, which is the
                        // unconverted figure right after a new list is built and the converted
                        // figure once ConvertListInletFuelPressure has run.
                        if (FuelSupplyInletPressure < value.Value)
                        {
                            FuelSupplyInletPressure = value.Value;
                        }
                        ConversionAndCalculation();
                    }
                }
            }
        }

        /// <summary>
        /// Entered in the displayed length unit; metric values are converted to feet before they
        /// reach the calculator.
        /// </summary>
        public double PipeLenght
        {
            get { return pipeLenght; }
            set
            {
                if (pipeLenght != value)
                {
                    pipeLenght = value;
                    OnPropertyChanged("PipeLenght");
                    Calculation();
                }
            }
        }

        /// <summary>
        /// Each fitting and valve count setter reruns Calculation straight away, so results follow
        /// every edit without a separate compute action.
        /// </summary>
        public int Qte90NormalBends
        {
            get { return qte90NormalBends; }
            set
            {
                if (qte90NormalBends != value)
                {
                    qte90NormalBends = value;
                    OnPropertyChanged("Qte90NormalBends");
                    Calculation();
                }
            }
        }

        public int Qte90LongBends
        {
            get { return qte90LongBends; }
            set
            {
                if (qte90LongBends != value)
                {
                    qte90LongBends = value;
                    OnPropertyChanged("Qte90LongBends");
                    Calculation();
                }
            }
        }

        public int Qte45NormalBends
        {
            get { return qte45NormalBends; }
            set
            {
                if (qte45NormalBends != value)
                {
                    qte45NormalBends = value;
                    OnPropertyChanged("Qte45NormalBends");
                    Calculation();
                }
            }
        }

        public int Qte180NormalBends
        {
            get { return qte180NormalBends; }
            set
            {
                if (qte180NormalBends != value)
                {
                    qte180NormalBends = value;
                    OnPropertyChanged("Qte180NormalBends");
                    Calculation();
                }
            }
        }

        public int QteTeesLineFlow
        {
            get { return qteTeesLineFlow; }
            set
            {
                if (qteTeesLineFlow != value)
                {
                    qteTeesLineFlow = value;
                    OnPropertyChanged("QteTeesLineFlow");
                    Calculation();
                }
            }
        }

        public int QteTeesBranchFlow
        {
            get { return qteTeesBranchFlow; }
            set
            {
                if (qteTeesBranchFlow != value)
                {
                    qteTeesBranchFlow = value;
                    OnPropertyChanged("QteTeesBranchFlow");
                    Calculation();
                }
            }
        }

        public int QteUnion
        {
            get { return qteUnion; }
            set
            {
                if (qteUnion != value)
                {
                    qteUnion = value;
                    OnPropertyChanged("QteUnion");
                    Calculation();

                }
            }
        }

        public int QteGlobeValves
        {
            get { return qteGlobeValves; }
            set
            {
                if (qteGlobeValves != value)
                {
                    qteGlobeValves = value;
                    OnPropertyChanged("QteGlobeValves");
                    Calculation();

                }
            }
        }

        public int QteAngleValves
        {
            get { return qteAngleValves; }
            set
            {
                if (qteAngleValves != value)
                {
                    qteAngleValves = value;
                    OnPropertyChanged("QteAngleValves");
                    Calculation();

                }
            }
        }

        public int QteBallValves
        {
            get { return qteBallValves; }
            set
            {
                if (qteBallValves != value)
                {
                    qteBallValves = value;
                    OnPropertyChanged("QteBallValves");
                    Calculation();

                }
            }
        }

        public int QteGateValves
        {
            get { return qteGateValves; }
            set
            {
                if (qteGateValves != value)
                {
                    qteGateValves = value;
                    OnPropertyChanged("QteGateValves");
                    Calculation();

                }
            }
        }

        /// <summary>
        /// The display strings are what the view binds to; they are set only through the nullable
        /// result properties below.
        /// </summary>
        public string DisplayMinimumSizePipe
        {
            get { return displayMinimumSizePipe; }
            set
            {
                if (displayMinimumSizePipe != value)
                {
                    displayMinimumSizePipe = value;
                    OnPropertyChanged("DisplayMinimumSizePipe");
                }
            }
        }

        public string DisplayPressureDropKpa
        {
            get { return displayPressureDropKpa; }
            set
            {
                if (displayPressureDropKpa != value)
                {
                    displayPressureDropKpa = value;
                    OnPropertyChanged("DisplayPressureDropKpa");
                }
            }
        }

        public string DisplayPressureDropH2o
        {
            get { return displayPressureDropH2o; }
            set
            {
                if (displayPressureDropH2o != value)
                {
                    displayPressureDropH2o = value;
                    OnPropertyChanged("DisplayPressureDropH2o");
                }
            }
        }

        public string DisplayPressureDropHg
        {
            get { return displayPressureDropHg; }
            set
            {
                if (displayPressureDropHg != value)
                {
                    displayPressureDropHg = value;
                    OnPropertyChanged("DisplayPressureDropHg");
                }
            }
        }

        /// <summary>
        /// Sets only the backing value and its display string; no change notification is raised for
        /// the nullable value itself, and null shows as "N/A".
        /// </summary>
        public double? MinimumSizePipe
        {
            get { return minimumSizePipe; }
            set
            {
                minimumSizePipe = value;
                DisplayMinimumSizePipe = value != null ? value.Value.ToString() : "N/A";
            }
        }

        /// <summary>
        /// Pressure drops use the "N4" format, so 1.23456 is shown with four decimals as 1.2346 in
        /// the current culture; null shows as "N/A".
        /// </summary>
        public double? PressureDropKpa
        {
            get { return pressureDropKpa; }
            set
            {
                pressureDropKpa = value;
                DisplayPressureDropKpa = value != null ? value.Value.ToString("N4") : "N/A";
            }
        }

        public double? PressureDropH2o
        {
            get { return pressureDropH2o; }
            set
            {
                pressureDropH2o = value;
                DisplayPressureDropH2o = value != null ? value.Value.ToString("N4") : "N/A";
            }
        }

        public double? PressureDropHg
        {
            get { return pressureDropHg; }
            set
            {
                pressureDropHg = value;
                DisplayPressureDropHg = value != null ? value.Value.ToString("N4") : "N/A";
            }
        }
        #endregion

        /// <summary>
        /// Unconverted inlet pressure options for the selected genset; each conversion rebuilds the
        /// row values from these, so repeated unit switches never compound rounding.
        /// </summary>
        private int inletFuelPressure1;
        private int inletFuelPressure2;
        private int inletFuelPressure3;

        /// <summary>
        /// Source of the genset list, fuel type, unit category and project details, and the
        /// receiver of gas type changes.
        /// </summary>
        private AdditionalToolsViewModel parentVM;

        /// <summary>
        /// The order matters: parentVM must be stored before the gas type and genset are chosen,
        /// and ListeGasType must be loaded before ResetAndLoadDefaultGenset searches it by name.
        /// </summary>
        public AdditionalToolsPipeViewModel(AdditionalToolsViewModel parentVM)
        {
            this.parentVM = parentVM;
            // Unit category changes are pushed in through this event handler rather than polled.
            appEventController.UpdateUnitCategoryEvent += UpdateUnitCat;
            ListeGasType = dataController.Load.GasTypes;
            ListGensets = parentVM.Gensets;
            ResetAndLoadDefaultGenset();
            // Runs even when no genset was found, so the unit labels are set and the results show
            // 0 pressure drops.
            ConversionAndCalculation();
        }

        /// <summary>
        /// Runs after the current unit has switched: labels and genset values are refreshed first,
        /// then the two user-entered values are converted into the new unit, each setter
        /// recalculating again with consistent inputs.
        /// </summary>
        private void UpdateUnitCat(object sender, EventArgs e)
        {
            ConversionAndCalculation();
            UnitConverter unitConverter = new UnitConverter();
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                // The Calculation inside ConversionAndCalculation above still saw the old-unit
                // length and pressure; these assignments trigger the recalculation that uses the
                // converted values.
                PipeLenght = unitConverter.GetLenghtMeter(PipeLenght);
                FuelSupplyInletPressure = unitConverter.GetMMOfH2O(FuelSupplyInletPressure);
            }
            else
            {
                PipeLenght = unitConverter.GetLenghtFeet(PipeLenght);
                FuelSupplyInletPressure = unitConverter.GetInchesOfH2O(FuelSupplyInletPressure);
            }
        }

        /// <summary>
        /// Rewrites each row value from the stored unconverted options, through GetMMOfH2O for
        /// metric or as is for imperial; rows are matched by id 0 to 2 and any other id is left
        /// untouched.
        /// </summary>
        private void ConvertListInletFuelPressure()
        {
            UnitConverter unitConverter = new UnitConverter();
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                foreach (var row in ListInletFuelPressure)
                {
                    switch (row.id)
                    {
                        case 0:
                            row.Value = unitConverter.GetMMOfH2O(inletFuelPressure1);
                            break;
                        case 1:
                            row.Value = unitConverter.GetMMOfH2O(inletFuelPressure2);
                            break;
                        case 2:
                            row.Value = unitConverter.GetMMOfH2O(inletFuelPressure3);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                foreach (var row in ListInletFuelPressure)
                {
                    switch (row.id)
                    {
                        case 0:
                            row.Value = inletFuelPressure1;
                            break;
                        case 1:
                            row.Value = inletFuelPressure2;
                            break;
                        case 2:
                            row.Value = inletFuelPressure3;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the results only when both a genset and a gas type are set; otherwise the
        /// three pressure drops are forced to 0 and the minimum pipe size keeps its last value.
        /// </summary>
        private void Calculation()
        {
            if (CurrentGenset != null && GasType != null)
            {
                FuelLineSizingCalculatorModel calculationModel = BuildCalculationModel();
                // The calculator writes its results into the model it is given, so the outputs are
                // read back from calculationModel itself.
                new FuelLineSizingCalculator().Calculation(calculationModel);
                if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
                {
                    // The calculator's pipe size is converted with GetLenghtMillimeter for metric,
                    // and a null result shows as "N/A".
                    if (calculationModel.minimum_size_pipe.value != null)
                        MinimumSizePipe = new UnitConverter().GetLenghtMillimeter((double)calculationModel.minimum_size_pipe.value);
                    else
                        MinimumSizePipe = null;
                }
                else
                {
                    MinimumSizePipe = (double?)calculationModel.minimum_size_pipe.value;
                }

                // Pressure drops come back in all three units at once and are displayed without
                // further conversion.
                PressureDropKpa = (double?)calculationModel.total_system_pressure_drop_kpa.value;
                PressureDropH2o = (double?)calculationModel.total_system_pressure_drop_h2o.value;
                PressureDropHg = (double?)calculationModel.total_system_pressure_drop_hg.value;
            }
            else
            {
                // Assigning 0 rather than null makes the display show a zero figure instead of
                // "N/A".
                PressureDropKpa = 0;
                PressureDropH2o = 0;
                PressureDropHg = 0;
            }
        }

        /// <summary>
        /// Builds the calculator input in imperial units whatever the display unit is: metric
        /// length goes to feet and metric pressures to inches of water. CurrentInletFuelPressure
        /// must be set, which holds whenever a genset has been selected through CurrentGenset.
        /// </summary>
        private FuelLineSizingCalculatorModel BuildCalculationModel()
        {
            double lenght, fuelPressure, inputPressure;
            UnitConverter unitConverter = new UnitConverter();
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                lenght = unitConverter.GetLenghtFeet(PipeLenght);
                fuelPressure = unitConverter.GetInchesOfH2O(FuelSupplyInletPressure);
                inputPressure = unitConverter.GetInchesOfH2O(CurrentInletFuelPressure.Value);
            }
            else
            {
                lenght = PipeLenght;
                fuelPressure = FuelSupplyInletPressure;
                inputPressure = CurrentInletFuelPressure.Value;
            }
            // The genset's raw inlet diameter and consumption are passed alongside the displayed
            // consumption, together with the unit labels and the latest result values.
            return new FuelLineSizingCalculatorModel(CurrentGenset.model, CurrentGenset.engine_model)
            {
                fuel_inlet_diameter = new PropertyModel { value = CurrentGenset.fuel_supply_inlet },
                inlet_fuel_pressure = new PropertyModel { value = inputPressure },
                fuel_consumption = new PropertyModel { value = GensetFuelConsumption },
                UnconvertedFuelConsumption = CurrentGenset.fuel_consumption,
                MilliLenghtUnit = MilliLenghtUnit,
                PressureUnit = PressureUnit,
                ConsumptionUnit = ConsumptionUnit,
                LenghtUnit = LenghtUnit,
                pipe_lenght = new PropertyModel { value = lenght },
                qte_90_normal_bends = new PropertyModel { value = Qte90NormalBends },
                qte_90_long_bends = new PropertyModel { value = Qte90LongBends },
                qte_180_normal_bends = new PropertyModel { value = Qte180NormalBends },
                qte_45_normal_bends = new PropertyModel { value = Qte45NormalBends },
                supply_fuel_pressure = new PropertyModel { value = fuelPressure },
                qte_tees_line_flow = new PropertyModel { value = QteTeesLineFlow },
                qte_tees_branch_flow = new PropertyModel { value = qteTeesBranchFlow },
                qte_union = new PropertyModel { value = QteUnion },
                qte_globe_valves = new PropertyModel { value = QteGlobeValves },
                qte_angle_valves = new PropertyModel { value = QteAngleValves },
                qte_ball_valves = new PropertyModel { value = QteBallValves },
                qte_gate_valves = new PropertyModel { value = QteGateValves },
                gas_type = GasType,
                minimum_size_pipe = new PropertyModel { value = MinimumSizePipe },
                total_system_pressure_drop_h2o = new PropertyModel { value = PressureDropH2o },
                total_system_pressure_drop_hg = new PropertyModel { value = PressureDropHg },
                total_system_pressure_drop_kpa = new PropertyModel { value = PressureDropKpa },
            };
        }

        /// <summary>
        /// Reloads the genset list from the parent, resets the pipe size display to 0, picks the
        /// gas type from the parent's fuel type and then reselects a genset.
        /// </summary>
        public void ResetAndLoadDefaultGenset()
        {
            ListGensets = new List<GeneratorModel>(parentVM.Gensets);
            MinimumSizePipe = 0;
            // Only LP vapor and natural gas map to a gas type; other fuel types leave GasType as
            // it was. A name not found in ListeGasType yields null.
            switch (parentVM.BaseAdditionalTools.FuelType.id)
            {
                case FuelTypeModel.ID_LP_VAPOR:
                    // Setting GasType here also records the current genset in previousGenset and
                    // notifies the parent, which is why the genset lookup below prefers
                    // previousGenset.
                    GasType = ListeGasType.FirstOrDefault(x => x.name.Equals("PROPANE"));
                    break;
                case FuelTypeModel.ID_NATURAL_GAS:
                    GasType = ListeGasType.FirstOrDefault(x => x.name.Equals("NATURAL_GAS"));
                    break;
            }
            if (previousGenset != null)
            {
                // Matching is by model name against the freshly copied list; if the model is
                // absent, FirstOrDefault gives null and the genset is cleared.
                CurrentGenset = ListGensets.Where(x => x.model.Equals(previousGenset.model)).FirstOrDefault();
            }
            else if (dataController.Project.CurrentGenset != null)
            {
                // Falls back to the project's genset, matched by either id or model name, the
                // first match winning.
                CurrentGenset = ListGensets.Where(x => x.id == dataController.Project.CurrentGenset.id || x.model.Equals(dataController.Project.CurrentGenset.model)).FirstOrDefault();
            }
            else
            {
                CurrentGenset = null;
            }
        }

        /// <summary>
        /// Sets the four unit labels for the current unit category, refreshes the inlet pressure
        /// rows and genset values when a genset is selected, and always ends with Calculation.
        /// </summary>
        public void ConversionAndCalculation()
        {
            UnitConverter converter = new UnitConverter();
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                MilliLenghtUnit = Traductions.GetTraduction("MILLIMETERS");
                LenghtUnit = Traductions.GetTraduction("METERS");
                ConsumptionUnit = Traductions.GetTraduction("M3HR");
                PressureUnit = Traductions.GetTraduction("MMOFH20");
                if (CurrentGenset != null)
                {
                    ConvertListInletFuelPressure();
                    GensetFuelInletDiameter = converter.GetLenghtMillimeter(CurrentGenset.fuel_supply_inlet);
                    GensetFuelConsumption = CurrentGenset.fuel_consumption;
                    // Reads the selected row after ConvertListInletFuelPressure has rewritten it,
                    // so this value is already in millimetres of water.
                    GensetInletFuelPressure = CurrentInletFuelPressure.Value;
                }
            }
            else
            {
                MilliLenghtUnit = Traductions.GetTraduction("INCHES");
                LenghtUnit = Traductions.GetTraduction("FEET");
                ConsumptionUnit = Traductions.GetTraduction("CFH");
                PressureUnit = Traductions.GetTraduction("INCHES_H2O");
                if (CurrentGenset != null)
                {
                    ConvertListInletFuelPressure();
                    GensetFuelInletDiameter = CurrentGenset.fuel_supply_inlet;
                    // The metric branch shows the raw consumption under the M3HR label, and this
                    // branch converts it with GetCFHValue for the CFH label.
                    GensetFuelConsumption = converter.GetCFHValue(CurrentGenset.fuel_consumption);
                    GensetInletFuelPressure = CurrentInletFuelPressure.Value;
                }
            }
            // Runs in both unit branches and even without a genset, where Calculation only zeroes
            // the pressure drops.
            Calculation();
        }

        /// <summary>
        /// Sends the report request and returns without waiting; the user sees a message when the
        /// request completes or fails. Nothing is sent when no genset is selected.
        /// </summary>
        public void GenerateRapport()
        {

            if (CurrentGenset == null)
            {
                return;
            }
            JsonSerializer serializer = new JsonSerializer();
            // Type names are embedded for the calculation model and the dictionaries, while the
            // generator is serialized with default settings.
            serializer.TypeNameHandling = TypeNameHandling.Objects;
            // The genset's dictionaries are fetched before any JSON is built and sent as their own
            // field.
            List<double?[,]> dictionnaries = CurrentGenset.ReplaceDictionnaries();
            JObject reportJObject = new JObject();
            reportJObject["email"] = dataController.User.CurrentUser.email;
            reportJObject["fuelLineSizingCalculatorData"] = JToken.FromObject(BuildCalculationModel(), serializer);
            reportJObject["generator"] = JToken.FromObject(CurrentGenset);
            reportJObject["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters;
            reportJObject["userFirstName"] = dataController.User.CurrentUser.first_name;
            reportJObject["userLastName"] = dataController.User.CurrentUser.last_name;
            reportJObject["reportName"] = Traductions.GetTraduction("fuel_line_sizing_report");
            reportJObject["projectName"] = parentVM.BaseAdditionalTools.ProjectName;
            reportJObject["customerName"] = parentVM.BaseAdditionalTools.CustomerName;
            reportJObject["customerContact"] = parentVM.BaseAdditionalTools.CustomerContact;
            reportJObject["applicationVersion"] = dataController.GetApplicationVersion();
            // Two flags: englishMetrics follows the parent's chosen unit category, while
            // dataInEnglishMetrics follows the unit the entered values are currently in.
            reportJObject["englishMetrics"] = parentVM.BaseAdditionalTools.UnitCat.id == UnitCategoryModel.IMPERIAL_ID;
            reportJObject["dataInEnglishMetrics"] = dataController.CurrentUnit.id == UnitCategoryModel.IMPERIAL_ID;
            reportJObject["dictionnaries"] = JToken.FromObject(dictionnaries, serializer);
            DisplayLoadingAnimation();
            // The JSON body is sent as UTF-8 with the shared headers; after 45 seconds without a
            // reply the timeout surfaces through the error callback.
            ObservableWWW.Post(WebController.WEBAPIURL + "ReportGenerator/envoyerFuelLineSizingReport", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reportJObject)), WwwUtility.GetWwwHeaders()).Timeout(TimeSpan.FromSeconds(45)).Subscribe(onSuccess =>
            {
                // The loading animation is stopped on both paths, so a failed or timed-out request
                // does not leave it running.
                StopDisplayLoadingAnimation();
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email));
            },
            onError =>
            {
                StopDisplayLoadingAnimation();
                // Any error, timeout included, is shown as the same no-internet message.
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
            });
        }

        #region private


        #region variables
        /// <summary>
        /// Backing fields for the bound properties; the setters compare against them so a
        /// notification and recalculation happen only on real changes.
        /// </summary>
        private string consumptionUnit;
        private string milliLenghtUnit;
        private string lenghtUnit;
        private string pressureUnit;

        private List<GeneratorModel> listGensets;
        private GeneratorModel currentGenset;
        private List<GasType> listeGasType;
        private GasType gasType;
        private double fuelSupplyInletPressure;
        private double gensetFuelInletDiameter;
        private double gensetFuelConsumption;
        private double gensetInletFuelPressure;
        private ObservableCollection<InletFuelPressure> listInletFuelPressure;
        private InletFuelPressure currentInletFuelPressure;
        private double pipeLenght;

        private int qte90NormalBends;
        private int qte90LongBends;
        private int qte45NormalBends;
        private int qte180NormalBends;

        private int qteTeesLineFlow;
        private int qteTeesBranchFlow;
        private int qteUnion;
        private int qteGlobeValves;
        private int qteAngleValves;
        private int qteBallValves;
        private int qteGateValves;

        /// <summary>
        /// Set by the GasType setter and read by ResetAndLoadDefaultGenset to keep the same genset
        /// model selected across a gas type change.
        /// </summary>
        private GeneratorModel previousGenset;

        /// <summary>
        /// Display strings mirror the nullable results below and are written only by their setters.
        /// </summary>
        private string displayMinimumSizePipe;
        private string displayPressureDropKpa;
        private string displayPressureDropH2o;
        private string displayPressureDropHg;
        private double? minimumSizePipe;
        private double? pressureDropKpa;
        private double? pressureDropH2o;
        private double? pressureDropHg;


        #endregion
        #endregion
    }
}
