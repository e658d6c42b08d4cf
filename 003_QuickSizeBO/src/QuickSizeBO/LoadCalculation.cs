/*
 * Computes running and starting kW, kVA and kVARs for each kind of electrical load and writes them
 * into the load's calculation_result. Calculate picks a routine from the load's runtime type name.
 * The non-motor routines turn the entered power (kW, kVA, amps or type-specific inputs) into the
 * three quantities, using running and starting power factors taken from the user or from a linked
 * spec record, and then hand per-unit values to multiplyQte for quantity scaling. Motor, air
 * conditioner, fire pump and elevator loads go through the GetMotorPowerBy* helpers, which find
 * the nearest MotorDataModel row, fill in missing efficiency, power factors and letter code, and
 * pass on to CalculateMotorRequirementsFromkWkVAandHP for the starting values. Defaults chosen
 * here are written back onto the load, so a later call reuses them instead of looking them up
 * again.
 */
using System;
using System.Linq;

namespace QuickSizeBO
{
    /// <summary>
    /// Every member is static and the class keeps no fields; all inputs and results live on the
    /// load object passed in.
    /// </summary>
    public static class LoadCalculation
    {

        /// <summary>
        /// Returns without doing anything when either argument is null. Otherwise it matches the
        /// full runtime type name, so a subclass of one of these types, or a type in another
        /// namespace, hits no case and leaves calculation_result unchanged. projectSettings is
        /// passed only to the lighting, office equipment and medical routines.
        /// </summary>
        public static void Calculate(ALoadInfos Load, ProjectModel projectSettings)
        {
            if (Load == null) return;
            if (projectSettings == null) return;

            switch (Load.GetType().ToString())
            {
                case "QuickSizeBO.LightingLoad":
                    LightingCalculation(Load, projectSettings);
                    break;
                case "QuickSizeBO.BatteryChargerLoad":
                    BatteryChargerCalculation(Load);
                    break;
                case "QuickSizeBO.OfficeEquipmentLoad":
                    OfficeEquipmentCalculation(Load, projectSettings);
                    break;
                case "QuickSizeBO.MiscLinearLoad":
                    MiscLinearCalculation(Load);
                    break;
                case "QuickSizeBO.MiscNonLinearLoad":
                    MiscNonLinearCalculation(Load);
                    break;
                case "QuickSizeBO.UPSLoad":
                    UPSCalculation(Load);
                    break;
                case "QuickSizeBO.MedicalEquipmentLoad":
                    MedicalEquipmentCalculation(Load, projectSettings);
                    break;
                case "QuickSizeBO.WelderLoad":
                    WelderCalculation(Load);
                    break;
                case "QuickSizeBO.MotorLoad":
                    MotorCalculation(Load);
                    break;
                case "QuickSizeBO.AirConditionerLoad":
                    AirConditionerCalculation(Load);
                    break;
                case "QuickSizeBO.FirePumpLoad":
                    FirePumpCalculation(Load);
                    break;
                case "QuickSizeBO.ElevatorLoad":
                    ElevatorCalculation(Load);
                    break;
            }
        }


        /// <summary>
        /// Returns without writing a result when ballast, unit or connection is null, and a unit
        /// other than KW, KVA or AMPS falls through the switch without a result. In every branch
        /// starting kW is set equal to running kW, so the starting figures differ from the running
        /// ones only through the starting power factor.
        /// </summary>
        private static void LightingCalculation(ALoadInfos _load, ProjectModel projectSettings)
        {
            LightingLoad load = (LightingLoad)_load;
            if (load.lighting_ballast == null) return;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            double RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs;
            switch (load.load_unit.GetEnum())
            {
                // Example: power 10 kW, LoadFactor 0.8, RPF 0.9 gives running kW 8, kVA 8 / 0.9 ≈
                // 8.89 and kVARs √(8.89² − 8²) ≈ 3.87.
                case LoadUnitsEnum.KW:
                    RoundedRunningkW = load.power;

                    RoundedRunningkW *= load.LoadFactor;
                    // GetRPF has to run before the division, because it writes the power factor
                    // into the running result that the next line reads.
                    GetRPF(load);
                    RoundedRunningkVA = RoundedRunningkW / load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    // The starting kW already includes the LoadFactor through the running value.
                    // Only the starting power factor changes the starting kVA.
                    RoundedStartingkW = RoundedRunningkW;

                    GetSPF(load);
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    // multiplyQte overwrites all six result fields with these per-unit figures
                    // times quantity.
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    // This runs after the numbers are stored and only updates ithd; it does not
                    // read projectSettings.
                    CalculateITHD(load, projectSettings);
                    break;
                // Here the entered power is apparent power, so kW = kVA × running PF. Starting kVA
                // is then rebuilt from that kW with the starting PF, so it equals running kVA only
                // when SPF equals RPF.
                case LoadUnitsEnum.KVA:
                    RoundedRunningkVA = load.power;

                    RoundedRunningkVA *= load.LoadFactor;

                    GetRPF(load);
                    // Example: 10 kVA, LoadFactor 1, RPF 0.8 gives 8 kW and 6 kVARs. With SPF 0.5
                    // the starting kVA is 16.
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkW = RoundedRunningkW;

                    GetSPF(load);
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;

                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load, projectSettings);
                    break;
                case LoadUnitsEnum.AMPS:
                    // 1.732 is √3 from the three-phase apparent power formula; a single-phase load
                    // uses 1.
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    // kVA = volts × amps × phase multiplier / 1000. Example: 208 V, 20 A,
                    // three-phase gives 208 × 20 × 1.732 / 1000 ≈ 7.21 kVA. The voltage must
                    // parse, because .Value on a null result from VoltageToDouble throws
                    // InvalidOperationException.
                    RoundedRunningkVA = VoltageToDouble(load).Value * load.power * mult3Phase / 1000;
                    
                    RoundedRunningkVA *= load.LoadFactor;
                    
                    GetRPF(load);
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkW = RoundedRunningkW;
                   
                    GetSPF(load);
                    // As in the other branches, starting kVA comes from the running kW, so amps
                    // only affect the starting side through that kW.
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load, projectSettings);
                    break;
            }
        }


        /// <summary>
        /// Copies the ballast's RPF onto the load only when the user left it empty, then puts it in
        /// the running result. Because the value is written back, later recalculations keep it even
        /// if the ballast selection changes.
        /// </summary>
        private static void GetRPF(LightingLoad load)
        {
            if (!load.RPF.HasValue) load.RPF = load.lighting_ballast.RPF;
            load.calculation_result.RunningLoadCalculation.PF = load.RPF;
        }

        /// <summary>
        /// Same rule for the starting power factor: a user value is kept, and otherwise the
        /// ballast's SPF is stored on the load and in the starting result.
        /// </summary>
        private static void GetSPF(LightingLoad load)
        {
            if (!load.SPF.HasValue) load.SPF = load.lighting_ballast.SPF;
            load.calculation_result.StartingLoadCalculation.PF = load.SPF;

        }

        /// <summary>
        /// Sets ithd to the ballast's ITHD text when the user's harmonic values equal the ballast's
        /// ICHD element by element, in the same order and count. Any difference, including a
        /// different length, gives "USER". A null harmonic list leaves ithd as it was.
        /// </summary>
        private static void CalculateITHD(LightingLoad load, ProjectModel projectSettings)
        {
            if (load.CurrentHarmonics == null) return;

            var EqualitySequence = load.lighting_ballast.ICHD.SequenceEqual(
                load.CurrentHarmonics.Select(x => x.value.Value));

            if (EqualitySequence) load.ithd = load.lighting_ballast.ITHD.ToString();
            else load.ithd = "USER";
        }

        /// <summary>
        /// Uses the same three unit conversions as the lighting routine, with the rectifier
        /// supplying default power factors, plus a DC_VOLTAGE unit. Returns without a result when
        /// the rectifier, unit or connection is null.
        /// </summary>
        private static void BatteryChargerCalculation(ALoadInfos _load)
        {
            BatteryChargerLoad load = (BatteryChargerLoad)_load;
            if (load.battery_charger_rectifier == null) return;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            double RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.KW:
                    RoundedRunningkW = load.power;

                    RoundedRunningkW *= load.LoadFactor;
                    // Overload resolution on the static type picks the BatteryChargerLoad version,
                    // which defaults from battery_charger_rectifier.
                    GetRPF(load);
                    RoundedRunningkVA = RoundedRunningkW / load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);
                    RoundedStartingkW = RoundedRunningkW;
                    GetSPF(load);
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    // The single-argument overload is used here; it compares the harmonics against
                    // the rectifier's ICHD.
                    CalculateITHD(load);
                    break;
                case LoadUnitsEnum.KVA:
                    RoundedRunningkVA = load.power;

                    RoundedRunningkVA *= load.LoadFactor;

                    GetRPF(load);
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkW = RoundedRunningkW;
                    GetSPF(load);
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;

                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load);
                    break;
                case LoadUnitsEnum.AMPS:
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    RoundedRunningkVA = VoltageToDouble(load).Value * load.power * mult3Phase / 1000;

                    RoundedRunningkVA *= load.LoadFactor;

                    GetRPF(load);
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkW = RoundedRunningkW;

                    GetSPF(load);
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load);
                    break;
                // In this unit, power is read as the DC voltage and charge_current as the current.
                // The DC output is divided by efficiency to get the input kVA.
                case LoadUnitsEnum.DC_VOLTAGE:

                    // Efficiency defaults from the rectifier and is written back, so a
                    // user-entered efficiency always takes priority.
                    if (!load.efficiency.HasValue) load.efficiency = load.battery_charger_rectifier.efficiency;
                    // Example: 48 × 1.1 × 100 / 0.9 / 1000 ≈ 5.87 kVA. A null charge_current
                    // converts to 0, which makes the whole load 0.
                    RoundedRunningkVA = (load.power * 1.1 * System.Convert.ToDouble(load.charge_current)) / load.efficiency.Value / 1000;

                    RoundedRunningkVA *= load.LoadFactor;

                    GetRPF(load);
                    // From here on the DC branch follows the kVA path: kW from the running PF, and
                    // starting kVA from the same kW.
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkW = RoundedRunningkW;

                    GetSPF(load);
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load);
                    break;
            }
        }

        /// <summary>
        /// Same write-back defaulting as the lighting version, but the source is
        /// battery_charger_rectifier.
        /// </summary>
        private static void GetRPF(BatteryChargerLoad load)
        {
            if (!load.RPF.HasValue) load.RPF = load.battery_charger_rectifier.RPF;
            load.calculation_result.RunningLoadCalculation.PF = load.RPF;
        }

        /// <summary>
        /// The starting power factor comes from the rectifier unless the user set one.
        /// </summary>
        private static void GetSPF(BatteryChargerLoad load)
        {
            if (!load.SPF.HasValue) load.SPF = load.battery_charger_rectifier.SPF;
            load.calculation_result.StartingLoadCalculation.PF = load.SPF;
        }

        /// <summary>
        /// A null harmonic list leaves ithd untouched. Otherwise ithd becomes the rectifier's ITHD
        /// text when the lists match exactly, and "USER" when they do not.
        /// </summary>
        private static void CalculateITHD(BatteryChargerLoad load)
        {
            if (load.CurrentHarmonics == null) return;

            var EqualitySequence = load.battery_charger_rectifier.ICHD.SequenceEqual(
                load.CurrentHarmonics.Select(x => x.value.Value));

            if (EqualitySequence) load.ithd = load.battery_charger_rectifier.ITHD.ToString();
            else load.ithd = "USER";
        }



        /// <summary>
        /// Builds the load from counts of four device kinds, each with a fixed per-unit kW and
        /// power factor. Each group's kW and kVARs are computed separately, then the kW and kVARs
        /// are summed and recombined into a total kVA, because kVA from groups with different power
        /// factors cannot simply be added. Only the connection must be set; load_unit is not read.
        /// </summary>
        private static void OfficeEquipmentCalculation(ALoadInfos load, ProjectModel projectSettings)
        {
            OfficeEquipmentLoad officeEquipmentLoad = (OfficeEquipmentLoad)load;
            if (officeEquipmentLoad.load_connection == null) return;
            double RoundedRunningkVA, RoundedRunningkVARs, RoundedRunningkW;
            double RoundedStartingkVA, RoundedStartingkVARs, RoundedStartingkW;
            

            // These are scratch results for the four groups. Only their totals reach the load.
            CalculationResultStatic SingleComputerResult = new CalculationResultStatic();
            CalculationResultStatic SinglePrinterResult = new CalculationResultStatic();
            CalculationResultStatic SingleFaxMachineResult = new CalculationResultStatic();
            CalculationResultStatic SingleCopierResult = new CalculationResultStatic();

            // Null counts become 0 and are written back to the load, so a missing count
            // contributes nothing and the nullable products below stay non-null.
            if (officeEquipmentLoad.nbComputers == null) officeEquipmentLoad.nbComputers = 0;
            if (officeEquipmentLoad.nbFaxMachines == null) officeEquipmentLoad.nbFaxMachines = 0;
            if (officeEquipmentLoad.nbPrinters == null) officeEquipmentLoad.nbPrinters = 0;
            if (officeEquipmentLoad.nbCopiers == null) officeEquipmentLoad.nbCopiers = 0;

            // Fixed per-unit running kW for each device kind.
            SingleComputerResult.RunningLoadCalculation.kW = 0.3;
            SinglePrinterResult.RunningLoadCalculation.kW = 0.6;
            SingleFaxMachineResult.RunningLoadCalculation.kW = 0.6;
            SingleCopierResult.RunningLoadCalculation.kW = 1.2;




            // Each group's kW is its per-unit value times a count times LoadFactor.
            SingleComputerResult.RunningLoadCalculation.kW = SingleComputerResult.RunningLoadCalculation.kW * officeEquipmentLoad.nbComputers * load.LoadFactor;
            SinglePrinterResult.RunningLoadCalculation.kW = SinglePrinterResult.RunningLoadCalculation.kW * officeEquipmentLoad.nbFaxMachines * load.LoadFactor;
            SingleFaxMachineResult.RunningLoadCalculation.kW = SingleFaxMachineResult.RunningLoadCalculation.kW * officeEquipmentLoad.nbPrinters * load.LoadFactor;
            SingleCopierResult.RunningLoadCalculation.kW = SingleCopierResult.RunningLoadCalculation.kW * officeEquipmentLoad.nbCopiers * load.LoadFactor;

            // Fixed power factors: the copier group uses 0.9 and the other groups use 0.8.
            SingleComputerResult.RunningLoadCalculation.PF = 0.8;
            SinglePrinterResult.RunningLoadCalculation.PF = 0.8;
            SingleFaxMachineResult.RunningLoadCalculation.PF = 0.8;
            SingleCopierResult.RunningLoadCalculation.PF = 0.9;

            // Each group's kVA = kW / PF. Example: 5 computers at LoadFactor 1 give 1.5 kW and
            // 1.875 kVA.
            SingleComputerResult.RunningLoadCalculation.kVA = SingleComputerResult.RunningLoadCalculation.kW / SingleComputerResult.RunningLoadCalculation.PF;
            SinglePrinterResult.RunningLoadCalculation.kVA = SinglePrinterResult.RunningLoadCalculation.kW / SinglePrinterResult.RunningLoadCalculation.PF;
            SingleFaxMachineResult.RunningLoadCalculation.kVA = SingleFaxMachineResult.RunningLoadCalculation.kW / SingleFaxMachineResult.RunningLoadCalculation.PF;
            SingleCopierResult.RunningLoadCalculation.kVA = SingleCopierResult.RunningLoadCalculation.kW / SingleCopierResult.RunningLoadCalculation.PF;

            // kVARs are computed inline rather than through CalculatekVARS. With a PF below 1, kVA
            // is never smaller than kW, so the square root stays non-negative. Example: √(1.875² −
            // 1.5²) = 1.125.
            SingleComputerResult.RunningLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SingleComputerResult.RunningLoadCalculation.kVA.Value, 2) - Math.Pow(SingleComputerResult.RunningLoadCalculation.kW.Value, 2))
                ;
            SinglePrinterResult.RunningLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SinglePrinterResult.RunningLoadCalculation.kVA.Value, 2) - Math.Pow(SinglePrinterResult.RunningLoadCalculation.kW.Value, 2))
                ;
            SingleFaxMachineResult.RunningLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SingleFaxMachineResult.RunningLoadCalculation.kVA.Value, 2) - Math.Pow(SingleFaxMachineResult.RunningLoadCalculation.kW.Value, 2))
                ;
            SingleCopierResult.RunningLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SingleCopierResult.RunningLoadCalculation.kVA.Value, 2) - Math.Pow(SingleCopierResult.RunningLoadCalculation.kW.Value, 2))
                ;

            // Starting kW copies running kW and the power factors are the same, so for this load
            // type the starting figures equal the running ones.
            SingleComputerResult.StartingLoadCalculation.kW = SingleComputerResult.RunningLoadCalculation.kW;
            SinglePrinterResult.StartingLoadCalculation.kW = SinglePrinterResult.RunningLoadCalculation.kW;
            SingleFaxMachineResult.StartingLoadCalculation.kW = SingleFaxMachineResult.RunningLoadCalculation.kW;
            SingleCopierResult.StartingLoadCalculation.kW = SingleCopierResult.RunningLoadCalculation.kW;

            SingleComputerResult.StartingLoadCalculation.PF = 0.8;
            SinglePrinterResult.StartingLoadCalculation.PF = 0.8;
            SingleFaxMachineResult.StartingLoadCalculation.PF = 0.8;
            SingleCopierResult.StartingLoadCalculation.PF = 0.9;

            SingleComputerResult.StartingLoadCalculation.kVA = SingleComputerResult.StartingLoadCalculation.kW / SingleComputerResult.StartingLoadCalculation.PF;
            SinglePrinterResult.StartingLoadCalculation.kVA = SinglePrinterResult.StartingLoadCalculation.kW / SinglePrinterResult.StartingLoadCalculation.PF;
            SingleFaxMachineResult.StartingLoadCalculation.kVA = SingleFaxMachineResult.StartingLoadCalculation.kW / SingleFaxMachineResult.StartingLoadCalculation.PF;
            SingleCopierResult.StartingLoadCalculation.kVA = SingleCopierResult.StartingLoadCalculation.kW / SingleCopierResult.StartingLoadCalculation.PF;

            SingleComputerResult.StartingLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SingleComputerResult.StartingLoadCalculation.kVA.Value, 2) - Math.Pow(SingleComputerResult.StartingLoadCalculation.kW.Value, 2))
                ;
            SinglePrinterResult.StartingLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SinglePrinterResult.StartingLoadCalculation.kVA.Value, 2) - Math.Pow(SinglePrinterResult.StartingLoadCalculation.kW.Value, 2))
                ;
            SingleFaxMachineResult.StartingLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SingleFaxMachineResult.StartingLoadCalculation.kVA.Value, 2) - Math.Pow(SingleFaxMachineResult.StartingLoadCalculation.kW.Value, 2))
                ;
            SingleCopierResult.StartingLoadCalculation.kVARs = Math.Sqrt(Math.Pow(SingleCopierResult.StartingLoadCalculation.kVA.Value, 2) - Math.Pow(SingleCopierResult.StartingLoadCalculation.kW.Value, 2))
                ;


            // Real power adds directly across groups.
            RoundedRunningkW = SingleComputerResult.RunningLoadCalculation.kW.Value
                + SinglePrinterResult.RunningLoadCalculation.kW.Value
                + SingleFaxMachineResult.RunningLoadCalculation.kW.Value
                + SingleCopierResult.RunningLoadCalculation.kW.Value;


            // Reactive power also adds directly. Only kVA has to be recombined.
            RoundedRunningkVARs = SingleComputerResult.RunningLoadCalculation.kVARs.Value
                + SinglePrinterResult.RunningLoadCalculation.kVARs.Value
                + SingleFaxMachineResult.RunningLoadCalculation.kVARs.Value
                + SingleCopierResult.RunningLoadCalculation.kVARs.Value;

            // Total kVA = √(kW² + kVARs²). Example: 5 computers (1.5 kW, 1.125 kVARs) plus one
            // copier (1.2 kW, ≈0.581 kVARs) give √(2.7² + 1.706²) ≈ 3.19 kVA.
            RoundedRunningkVA = Math.Sqrt(Math.Pow(RoundedRunningkW, 2) + Math.Pow(RoundedRunningkVARs, 2));

            // The derived PF is stored only when the user gave none; in the example it is 2.7 /
            // 3.19 ≈ 0.845. With all counts zero, kVA is 0 and the PF is set to 0 instead of
            // dividing. A user-entered RPF is shown in the result but does not change the kW and
            // kVA above.
            if (officeEquipmentLoad.RPF == null) officeEquipmentLoad.RPF = RoundedRunningkVA == 0 ? 0 : RoundedRunningkW / RoundedRunningkVA;
            officeEquipmentLoad.calculation_result.RunningLoadCalculation.PF = officeEquipmentLoad.RPF;


            RoundedStartingkW = SingleComputerResult.StartingLoadCalculation.kW.Value
                + SinglePrinterResult.StartingLoadCalculation.kW.Value
                + SingleFaxMachineResult.StartingLoadCalculation.kW.Value
                + SingleCopierResult.StartingLoadCalculation.kW.Value;

            RoundedStartingkVARs = SingleComputerResult.StartingLoadCalculation.kVARs.Value
                + SinglePrinterResult.StartingLoadCalculation.kVARs.Value
                + SingleFaxMachineResult.StartingLoadCalculation.kVARs.Value
                + SingleCopierResult.StartingLoadCalculation.kVARs.Value;

            RoundedStartingkVA = Math.Sqrt(Math.Pow(RoundedStartingkW, 2) + Math.Pow(RoundedStartingkVARs, 2));
            
            // Same derivation and zero guard for the starting power factor.
            if (officeEquipmentLoad.SPF == null) officeEquipmentLoad.SPF = RoundedStartingkVA == 0 ? 0 : RoundedStartingkW / RoundedStartingkVA;
            officeEquipmentLoad.calculation_result.StartingLoadCalculation.PF = officeEquipmentLoad.SPF;
            // Stores the totals times quantity.
            multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);

            // Compares the user's spectrum with the class-wide DefaultICHD. A match sets the fixed
            // text "0.675"; anything else sets "USER".
            var EqualitySequence = OfficeEquipmentLoad.DefaultICHD.SequenceEqual(
                load.CurrentHarmonics.Select(x => x.value.Value));

            if (EqualitySequence) load.ithd = "0.675";
            else load.ithd = "USER";


        }
        /// <summary>
        /// Handles a linear load with separate running and starting power entries. RPF defaults to
        /// 1, SPF to RPF and starting_power to power, and all three are written back. LoadFactor
        /// scales only the running side; the starting value is used as entered.
        /// </summary>
        private static void MiscLinearCalculation(ALoadInfos _load)
        {
            MiscLinearLoad load = (MiscLinearLoad)_load;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            double RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs;
            // With the default RPF of 1, kVA equals kW and CalculatekVARS returns 0 reactive
            // power.
            if (load.RPF == null) load.RPF = 1;
            if (load.SPF == null) load.SPF = load.RPF;
            load.calculation_result.RunningLoadCalculation.PF = load.RPF.Value;
            load.calculation_result.StartingLoadCalculation.PF = load.SPF.Value;
            // Because starting_power is stored, a later change to power leaves the starting power
            // at its earlier value.
            if (load.starting_power == null) load.starting_power = load.power;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.KW:
                    RoundedRunningkW = load.power;
                    // Starting kW is read before LoadFactor is applied and is never scaled by it.
                    RoundedStartingkW = load.starting_power.Value;
                    RoundedRunningkW *= load.LoadFactor;
                    RoundedRunningkVA = RoundedRunningkW / load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);
                    // Example: power 10, starting_power 30, LoadFactor 0.5, RPF 1, SPF 0.5 gives
                    // running 5 kW, 5 kVA and 0 kVARs, and starting 30 kW, 60 kVA and √(3600 −
                    // 900) ≈ 51.96 kVARs.
                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    break;
                case LoadUnitsEnum.KVA:
                    RoundedRunningkVA = load.power;
                    RoundedStartingkVA = load.starting_power.Value;

                    RoundedRunningkVA *= load.LoadFactor;
                    // In the kVA unit, both kW values come from the entered kVA times their own
                    // power factor.
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);
                    RoundedStartingkW = RoundedStartingkVA * load.calculation_result.StartingLoadCalculation.PF.Value;

                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    break;
                case LoadUnitsEnum.AMPS:
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    // The running current is converted with the selected voltage and phase
                    // multiplier, then scaled by LoadFactor.
                    RoundedRunningkVA = VoltageToDouble(load).Value * load.power * mult3Phase / 1000;
                    
                    RoundedRunningkVA *= load.LoadFactor;
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;
                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);
                    
                    // starting_power is treated as a starting current with the same voltage and
                    // multiplier, and without LoadFactor. The nullable product needs a parsed
                    // voltage before .Value.
                    RoundedStartingkVA = (VoltageToDouble(load) * load.starting_power * mult3Phase).Value / 1000;
                    RoundedStartingkW = RoundedStartingkVA * load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    break;
            }
        }
        /// <summary>
        /// Works like MiscLinearCalculation, but the power factors default from type_rectifier when
        /// one is set and to 0.028 otherwise. ithd is set after the numbers in every unit branch.
        /// </summary>
        private static void MiscNonLinearCalculation(ALoadInfos _load)
        {
            MiscNonLinearLoad load = (MiscNonLinearLoad)_load;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            double RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs;
            if (load.type_rectifier == null)
            {
                // With no rectifier, RPF defaults to 0.028 and SPF follows RPF. Values the user
                // set are kept.
                if (load.RPF == null) load.RPF = 0.028;
                if (load.SPF == null) load.SPF = load.RPF;
            }
            else
            {
                // A user-entered RPF or SPF wins over the rectifier's values.
                if (load.RPF == null) load.RPF = load.type_rectifier.RPF;
                if (load.SPF == null) load.SPF = load.type_rectifier.SPF;
            }


            // The power factors go into the result before the switch, because every branch reads
            // them from there.
            load.calculation_result.RunningLoadCalculation.PF = load.RPF.Value;
           
            load.calculation_result.StartingLoadCalculation.PF = load.SPF.Value;
            if (load.starting_power == null) load.starting_power = load.power;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.KW:
                    RoundedRunningkW = load.power;
                    RoundedStartingkW = load.starting_power.Value;
                    RoundedRunningkW *= load.LoadFactor;
                    // A low power factor gives a large kVA. Example: 1 kW at PF 0.028 is about
                    // 35.7 kVA.
                    RoundedRunningkVA = RoundedRunningkW / load.calculation_result.RunningLoadCalculation.PF.Value;

                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);

                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load);
                    break;
                case LoadUnitsEnum.KVA:
                    RoundedRunningkVA = load.power;
                    RoundedStartingkVA = load.starting_power.Value;

                    RoundedRunningkVA *= load.LoadFactor;
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;

                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);
                    RoundedStartingkW = RoundedStartingkVA * load.calculation_result.StartingLoadCalculation.PF.Value;

                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load);
                    break;
                case LoadUnitsEnum.AMPS:
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    RoundedRunningkVA = VoltageToDouble(load).Value * load.power * mult3Phase / 1000;

                    RoundedRunningkVA *= load.LoadFactor;
                    RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;

                    RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

                    RoundedStartingkVA = (VoltageToDouble(load) * load.starting_power * mult3Phase).Value / 1000;
                    RoundedStartingkW = RoundedStartingkVA * load.calculation_result.StartingLoadCalculation.PF.Value;

                    RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
                    multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
                    CalculateITHD(load);
                    break;
            }
        }

        /// <summary>
        /// Without a rectifier the &amp;&amp; short-circuits, so any present harmonic list gives
        /// "USER". A null list leaves ithd unchanged.
        /// </summary>
        private static void CalculateITHD(MiscNonLinearLoad load)
        {
            if (load.CurrentHarmonics == null) return;

            var EqualitySequence = load.type_rectifier != null && load.type_rectifier.ICHD.SequenceEqual(
                load.CurrentHarmonics.Select(x => x.value.Value));

            if (EqualitySequence) load.ithd = load.type_rectifier.ITHD.ToString();
            else load.ithd = "USER";
        }

        /// <summary>
        /// Sizes a UPS from its rating, loading and efficiency plus the battery charging draw;
        /// ups_type supplies the default efficiency and power factors. Returns without a result
        /// when ups_type or the connection is null. load_unit is neither checked nor read.
        /// </summary>
        private static void UPSCalculation(ALoadInfos _load)
        {
            UPSLoad load = (UPSLoad)_load;
            if (load.ups_type == null) return;
            if (load.load_connection == null) return;
            double RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs;
            // Efficiency defaults from ups_type and is written back.
            if (load.efficiency == null) load.efficiency = load.ups_type.efficiency;
            var outputkw = load.rating * load.loading;
            // Input kVA = rating × loading / efficiency + battery_charger × rating. Example:
            // rating 100, loading 0.8, efficiency 0.95 and battery_charger 0.1 give 84.21 + 10 =
            // 94.21 before LoadFactor.
            RoundedRunningkVA = (outputkw / load.efficiency).Value + (load.battery_charger * load.rating);
            RoundedRunningkVA *= load.LoadFactor;
            if (load.RPF == null) load.RPF = load.ups_type.RPF;
            // RPF is defaulted and copied into the result before the kW line reads it.
            load.calculation_result.RunningLoadCalculation.PF = load.RPF;

            RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;

            RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

            // As in the lighting and charger routines, starting kW equals running kW, so only SPF
            // separates starting kVA from running kVA.
            RoundedStartingkW = RoundedRunningkW;

            if (load.SPF == null) load.SPF = load.ups_type.SPF;
            load.calculation_result.StartingLoadCalculation.PF = load.SPF;
            RoundedStartingkVA = RoundedStartingkW / load.calculation_result.StartingLoadCalculation.PF.Value;
            RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
            multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);

            // ithd is updated only when a harmonic list is present: ups_type's ITHD on an exact
            // match, otherwise "USER".
            if (load.CurrentHarmonics != null)
            {
                var EqualitySequence = load.ups_type.ICHD.SequenceEqual(
                    load.CurrentHarmonics.Select(x => x.value.Value));

                if (EqualitySequence) load.ithd = load.ups_type.ITHD.ToString();
                else load.ithd = "USER";
            }
        }

        /// <summary>
        /// Uses continuous kVA and PF for the running side and peak kVA and PF for the starting
        /// side. The power factors come straight from the load, with no spec default. LoadFactor
        /// scales only the running kVA; projectSettings and load_unit are not read, and ithd is not
        /// touched.
        /// </summary>
        private static void MedicalEquipmentCalculation(ALoadInfos _load, ProjectModel projectSettings)
        {
            MedicalEquipmentLoad load = (MedicalEquipmentLoad)_load;
            if (load.load_connection == null) return;
            double RoundedRunningkVA, RoundedRunningkVARs, RoundedRunningkW;
            double RoundedStartingkVA, RoundedStartingkVARs, RoundedStartingkW;

            RoundedRunningkVA = load.continuous_kva;
            RoundedRunningkVA *= load.LoadFactor;

            // The entered continuous PF is copied into the result each call. A null value makes
            // the .Value read on the next line throw.
            load.calculation_result.RunningLoadCalculation.PF = load.continuous_PF;
            RoundedRunningkW = load.calculation_result.RunningLoadCalculation.PF.Value * RoundedRunningkVA;

            RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

            // Peak kVA is used as entered, without LoadFactor.
            RoundedStartingkVA = load.max_peak_kva;
            load.calculation_result.StartingLoadCalculation.PF = load.max_peak_pf;
            RoundedStartingkW = RoundedStartingkVA * load.calculation_result.StartingLoadCalculation.PF.Value;
            RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);
            multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);
        }

        /// <summary>
        /// The running side uses running_kva × LoadFactor with power factors from welder_specs. The
        /// starting side uses peak_kva. Returns without a result when the connection or
        /// welder_specs is null.
        /// </summary>
        private static void WelderCalculation(ALoadInfos _load)
        {
            WelderLoad load = (WelderLoad)_load;
            if (load.load_connection == null) return;
            if (load.welder_specs == null) return;

            double RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs;

            RoundedRunningkVA = load.running_kva;

            RoundedRunningkVA *= load.LoadFactor;

            // A user RPF is kept; otherwise the one from welder_specs is stored on the load.
            if (!load.RPF.HasValue) load.RPF = load.welder_specs.RPF;
            load.calculation_result.RunningLoadCalculation.PF = load.RPF;
            RoundedRunningkW = RoundedRunningkVA * load.calculation_result.RunningLoadCalculation.PF.Value;

            RoundedRunningkVARs = CalculatekVARS(RoundedRunningkVA, RoundedRunningkW);

            // peak_kva defaults to 1.5 × the unscaled running_kva and is written back. Example:
            // running_kva 20 gives 30 whatever the LoadFactor. A later edit to running_kva keeps
            // the stored peak.
            if (!load.peak_kva.HasValue) load.peak_kva = load.running_kva * 1.5;
            RoundedStartingkVA = load.peak_kva.Value;

            // The starting PF is defaulted from welder_specs in the same way and applied to the
            // peak kVA.
            if (!load.SPF.HasValue) load.SPF = load.welder_specs.SPF;
            load.calculation_result.StartingLoadCalculation.PF = load.SPF;
            RoundedStartingkW = RoundedStartingkVA * load.calculation_result.StartingLoadCalculation.PF.Value;

            RoundedStartingkVARs = CalculatekVARS(RoundedStartingkVA, RoundedStartingkW);

            multiplyQte(load, RoundedRunningkW, RoundedRunningkVA, RoundedRunningkVARs, RoundedStartingkW, RoundedStartingkVA, RoundedStartingkVARs);

            // A null harmonic list leaves ithd unchanged. Otherwise the list is compared with
            // welder_specs.ICHD.
            if (load.CurrentHarmonics != null)
            {
                var EqualitySequence = load.welder_specs.ICHD.SequenceEqual(
                        load.CurrentHarmonics.Select(x => x.value.Value));

                if (EqualitySequence) load.ithd = load.welder_specs.ITHD.ToString();
                else load.ithd = "USER";
            }
        }

        /// <summary>
        /// Checks the motor inputs, then sends the entered value to a GetMotorPowerBy* helper
        /// chosen by unit. Phases other than 1 or 3, or a missing unit, connection, starting method
        /// or motor table, stop without a result. Any unit not listed falls through without a
        /// result.
        /// </summary>
        private static void MotorCalculation(ALoadInfos _load)
        {
            MotorLoad load = (MotorLoad)_load;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            if (load.starting_method == null) return;
            if (load.motor_data == null) return;
            if (load.phase != 1 && load.phase != 3) return;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.KWE:
                    // The single-phase cap of 18.6 kW is close to the 25 HP cap below times 0.746.
                    // The capped value overwrites load.power, so the user's entry is lost.
                    if (load.phase == 1 && load.power > 18.6) load.power = 18.6;
                    GetMotorPowerBykW(load, load.power);
                    break;
                case LoadUnitsEnum.KWM:
                    if (load.phase == 1 && load.power > 18.6) load.power = 18.6;
                    // Mechanical kW is turned into horsepower (0.746 kW per HP) so the motor table
                    // is searched on hp.
                    var KWtoHP = load.power / 0.746;
                    GetMotorPowerByHP(load, KWtoHP);
                    break;
                case LoadUnitsEnum.KVA:
                    // kVA and amps entries have no single-phase cap.
                    GetMotorPowerBykVA(load, load.power);
                    break;
                case LoadUnitsEnum.AMPS:
                    // The √3 multiplier is chosen from threePhase; phase is used here only for
                    // validation and the caps.
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    GetMotorPowerByAmps(load, mult3Phase, load.power);
                    break;
                case LoadUnitsEnum.HP:
                    // Horsepower entries on single-phase motors are capped at 25 and written back.
                    if (load.phase == 1 && load.power > 25) load.power = 25;
                    GetMotorPowerByHP(load, load.power);
                    break;
            }
        }
        /// <summary>
        /// Turns cooling capacity into electrical kW through SEER and sizes the unit as a motor. It
        /// also stores the tonnage, which the heater add-on in
        /// CalculateMotorRequirementsFromkWkVAandHP uses. A null SEER returns without a result.
        /// </summary>
        private static void AirConditionerCalculation(ALoadInfos _load)
        {
            AirConditionerLoad load = (AirConditionerLoad)_load;

            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            if (load.starting_method == null) return;
            if (load.motor_data == null) return;
            if (load.phase != 1 && load.phase != 3) return;
            if (load.seer == null) return;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.BTU_HR:
                    if (load.seer == null) break;
                    // Electrical kW = BTU/hr / SEER / 1000. Example: 36000 BTU/hr at SEER 12 gives
                    // 3 kW.
                    var realkw = (load.power / load.seer / 1000).Value;
                    // 12000 BTU/hr per ton, so 36000 BTU/hr is stored as 3 tons.
                    load.ton = load.power / 12000;
                    GetMotorPowerBykW(load, realkw);
                    break;
                case LoadUnitsEnum.TONS:
                    if (load.seer == null) break;
                    // Tons are converted to BTU/hr at 12000 per ton. Example: 3 tons at SEER 12
                    // gives 36000 / 12 / 1000 = 3 kW.
                    var TOtoBTU = load.power * 12000;
                    realkw = (TOtoBTU / load.seer / 1000).Value;
                    load.ton = load.power;
                    GetMotorPowerBykW(load, realkw);
                    break;
                // An amps entry leaves ton unchanged, so the heater kW later uses whatever ton
                // value was stored before.
                case LoadUnitsEnum.AMPS:
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    GetMotorPowerByAmps(load, mult3Phase, load.power);
                    break;
            }
        }


        /// <summary>
        /// Same checks and routing as MotorCalculation, with lower single-phase caps: 7.46 kW (10
        /// HP × 0.746) and 10 HP.
        /// </summary>
        private static void FirePumpCalculation(ALoadInfos _load)
        {
            FirePumpLoad load = (FirePumpLoad)_load;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            if (load.starting_method == null) return;
            if (load.motor_data == null) return;
            if (load.phase != 1 && load.phase != 3) return;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.KWE:
                    if (load.phase == 1 && load.power > 7.46) load.power = 7.46;
                    GetMotorPowerBykW(load, load.power);
                    break;
                case LoadUnitsEnum.KWM:
                    if (load.phase == 1 && load.power > 7.46) load.power = 7.46;
                    var KWtoHP = load.power / 0.746;
                    GetMotorPowerByHP(load, KWtoHP);
                    break;
                case LoadUnitsEnum.KVA:
                    GetMotorPowerBykVA(load, load.power);
                    break;
                case LoadUnitsEnum.AMPS:
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    GetMotorPowerByAmps(load, mult3Phase, load.power);
                    break;
                case LoadUnitsEnum.HP:
                    if (load.phase == 1 && load.power > 10) load.power = 10;
                    GetMotorPowerByHP(load, load.power);
                    break;
            }
        }

        /// <summary>
        /// Same checks, caps and routing as FirePumpCalculation. When regenerative_drive is set, it
        /// also derives final_regenerative_drive_kw from the finished running kW.
        /// </summary>
        private static void ElevatorCalculation(ALoadInfos _load)
        {
            ElevatorLoad load = (ElevatorLoad)_load;
            if (load.load_unit == null) return;
            if (load.load_connection == null) return;
            if (load.starting_method == null) return;
            if (load.motor_data == null) return;
            if (load.phase != 1 && load.phase != 3) return;
            switch (load.load_unit.GetEnum())
            {
                case LoadUnitsEnum.KWE:
                    if (load.phase == 1 && load.power > 7.46) load.power = 7.46;
                    GetMotorPowerBykW(load, load.power);
                    break;
                case LoadUnitsEnum.KWM:
                    if (load.phase == 1 && load.power > 7.46) load.power = 7.46;
                    var KWtoHP = load.power / 0.746;
                    GetMotorPowerByHP(load, KWtoHP);
                    break;
                case LoadUnitsEnum.KVA:
                    GetMotorPowerBykVA(load, load.power);
                    break;
                case LoadUnitsEnum.AMPS:
                    var mult3Phase = load.threePhase ? 1.732 : 1.0000;
                    GetMotorPowerByAmps(load, mult3Phase, load.power);
                    break;
                case LoadUnitsEnum.HP:
                    if (load.phase == 1 && load.power > 10) load.power = 10;
                    GetMotorPowerByHP(load, load.power);
                    break;
            }
            if (load.regenerative_drive)
            {
                // This reads running kW after quantity scaling and any VFD correction. Example:
                // regenerative_drive_kw 0.3 and running kW 20 give 6.
                load.final_regenerative_drive_kw = load.regenerative_drive_kw * load.calculation_result.RunningLoadCalculation.kW.Value;

            }
        }



        /// <summary>
        /// This in-place version is used by the motor path. It multiplies the six values already in
        /// the result by quantity, so each extra call multiplies again. Null values stay null under
        /// lifted multiplication.
        /// </summary>
        private static void multiplyQte(ALoadInfos load)
        {
            load.calculation_result.RunningLoadCalculation.kW *= load.quantity;
            load.calculation_result.RunningLoadCalculation.kVA *= load.quantity;
            load.calculation_result.RunningLoadCalculation.kVARs *= load.quantity;


            //starting

            load.calculation_result.StartingLoadCalculation.kW *= load.quantity;
            load.calculation_result.StartingLoadCalculation.kVA *= load.quantity;
            load.calculation_result.StartingLoadCalculation.kVARs *= load.quantity;
        }

        /// <summary>
        /// This version overwrites: each field becomes quantity × the given per-unit value, so
        /// calling it again with the same inputs gives the same result.
        /// </summary>
        private static void multiplyQte(ALoadInfos load, double rkw, double rkva, double rkvars, double skw, double skva, double skvars)
        {
            //running
            load.calculation_result.RunningLoadCalculation.kW = load.quantity * rkw;
            load.calculation_result.RunningLoadCalculation.kVA = load.quantity * rkva;
            load.calculation_result.RunningLoadCalculation.kVARs = load.quantity * rkvars;

            //starting

            load.calculation_result.StartingLoadCalculation.kW = load.quantity * skw;
            load.calculation_result.StartingLoadCalculation.kVA = load.quantity * skva;
            load.calculation_result.StartingLoadCalculation.kVARs = load.quantity * skvars;
        }

        /// <summary>
        /// Parses a voltage name of the form "a/b" and returns the part before the slash for
        /// phase-to-neutral connections and the part after it otherwise. Example: "120/208" gives
        /// 120 or 208. Returns null when no voltage is set or when any step throws. Both parts are
        /// parsed first, so a name without a slash or with a non-numeric part gives null for every
        /// connection.
        /// </summary>
        private static double? VoltageToDouble(ALoadInfos load)
        {
            if (load.voltage != null)
            {
                var vltg = load.voltage.name;
                try
                {
                    var phaseToNeutral = System.Convert.ToDouble(vltg.Split('/')[0]);
                    var phaseToPhase = System.Convert.ToDouble(vltg.Split('/')[1]);
                    // A null load_connection throws here too; the catch turns that into a null
                    // result.
                    if (load.load_connection.IsPhaseToNeutral())
                    {
                        return phaseToNeutral;
                    }
                    else
                    {
                        return phaseToPhase;
                    }
                }
                catch (System.Exception)
                {
                    // default of double? is null, which callers see as a missing voltage.
                    return default;
                }


            }

            return default;
        }

        /// <summary>
        /// Returns reactive power √(kVA² − kW²), or 0 when kW is at least kVA, so the square root
        /// never gets a negative argument, for example from rounding at PF 1. Example: 10 kVA and 8
        /// kW give 6.
        /// </summary>
        private static double CalculatekVARS(double kva, double kw)
        {
            if (kva > kw)
                return Math.Sqrt(Math.Pow(kva, 2) - Math.Pow(kw, 2));
            else
                return 0;
        }

        /// <summary>
        /// The starting method's multiplier scales the locked-rotor value into starting kVA.
        /// </summary>
        private static double GetStarterMultiplier(IMotor load)
        {
            return load.starting_method.multiplier;
        }

        /// <summary>
        /// Sizes a motor from electrical kW: applies LoadFactor, fills missing efficiency, VFD
        /// efficiency, power factors and letter code from the nearest row, then derives bhp and
        /// running kVA. If no row matches, or a single-phase motor has no motor_single_phase_carac,
        /// only running kW is set.
        /// </summary>
        static void GetMotorPowerBykW(IMotor load, double kw)
        {
            MotorDataModel motorData = null;
            double bhp = 0;
            kw *= load.LoadFactor;
            // This must be written before the lookup, because GetMotorDataBykW reads its search
            // value from this field.
            load.calculation_result.RunningLoadCalculation.kW = kw;

            motorData = GetMotorDataBykW(load);
            if (motorData == null) return;

            if (!load.efficiency.HasValue) load.efficiency = motorData.efficiency;
            if (load.vfd_type != null && !load.vfd_efficiency.HasValue) load.vfd_efficiency = load.vfd_type.efficiency;
            // Three-phase RPF comes from the table row, single-phase RPF from
            // motor_single_phase_carac. SPF comes from the table row in both cases.
            if (load.phase == 3)
            {
                if (!load.RPF.HasValue) load.RPF = motorData.rpf;

            }
            else
            {
                if (load.motor_single_phase_carac == null) return;
                if (!load.RPF.HasValue) load.RPF = load.motor_single_phase_carac.RPF;

            }
            if (!load.SPF.HasValue) load.SPF = motorData.spf;
            // letter_code is looked up in liste_letters by the row's letter. Any exception in the
            // lookup falls back to the first list entry. A user-set letter_code is kept.
            if (load.letter_code == null)
                try
                {
                    load.letter_code = load.liste_letters.Find(x => x.letter.Equals(motorData.letter_code.letter));
                }
                catch (System.Exception)
                {
                    load.letter_code = load.liste_letters.FirstOrDefault();
                }

            load.calculation_result.RunningLoadCalculation.kW = kw;
            // bhp = kW × efficiency / 0.746. Example: 10 kW at efficiency 0.9 gives 9 / 0.746 ≈
            // 12.06 HP, which includes the LoadFactor.
            bhp = (double)load.calculation_result.RunningLoadCalculation.kW * load.efficiency.Value / 0.746;
            load.bhp = bhp;
            // An RPF of 0 gives running kVA 0 instead of a division.
            if (load.RPF == 0)
            {
                load.calculation_result.RunningLoadCalculation.kVA = 0;
            }
            else
            {
                load.calculation_result.RunningLoadCalculation.kVA = (double)load.calculation_result.RunningLoadCalculation.kW / load.RPF;
            }
            CalculateMotorRequirementsFromkWkVAandHP(load, motorData);
        }

        /// <summary>
        /// Sizes a motor from kVA: stores the scaled kVA so GetMotorDataBykVA can search on
        /// running_kva, fills defaults from the row, then sets kW = kVA × RPF and bhp = kW ×
        /// efficiency / 0.746. RPF always comes from the table here; there is no single-phase
        /// branch.
        /// </summary>
        static void GetMotorPowerBykVA(IMotor load, double kva)
        {
            MotorDataModel motorData = null;
            double bhp = 0;
            kva *= load.LoadFactor;
            
            // Stored before the lookup because GetMotorDataBykVA reads it. If no row matches, this
            // is the only field set.
            load.calculation_result.RunningLoadCalculation.kVA = kva;
            
            motorData = GetMotorDataBykVA(load);
            if (motorData == null) return;

            if (!load.efficiency.HasValue) load.efficiency = motorData.efficiency;
            if (load.vfd_type != null && !load.vfd_efficiency.HasValue) load.vfd_efficiency = load.vfd_type.efficiency;
            if (!load.RPF.HasValue) load.RPF = motorData.rpf;
            if (!load.SPF.HasValue) load.SPF = motorData.spf;
            if (load.letter_code == null)
                try
                {
                    load.letter_code = load.liste_letters.Find(x => x.letter.Equals(motorData.letter_code.letter));
                }
                catch (System.Exception)
                {
                    load.letter_code = load.liste_letters.FirstOrDefault();

                }
            load.calculation_result.RunningLoadCalculation.kVA = kva;

            // Example: 20 kVA at RPF 0.85 gives 17 kW. With efficiency 0.9 that is 15.3 / 0.746 ≈
            // 20.5 bhp.
            load.calculation_result.RunningLoadCalculation.kW = load.calculation_result.RunningLoadCalculation.kVA * load.RPF;

            bhp = (double)load.calculation_result.RunningLoadCalculation.kW * load.efficiency.Value / 0.746;
            load.bhp = bhp;
            CalculateMotorRequirementsFromkWkVAandHP(load, motorData);
        }

        /// <summary>
        /// Sizes a motor from current: kVA = volts × amps × multiplier / 1000 × LoadFactor, looked
        /// up by kVA like GetMotorPowerBykVA. The multiplier is passed on, so the starting
        /// calculation builds the locked-rotor value from starting_power as a current instead of
        /// from letter-code data.
        /// </summary>
        static void GetMotorPowerByAmps(IMotor load, double multiplier, double power)
        {

            MotorDataModel motorData = null;
            double bhp = 0;

            // Stored first because the lookup reads it. The voltage must parse, since a null here
            // makes the lookup's (double) cast throw InvalidOperationException.
            load.calculation_result.RunningLoadCalculation.kVA = ((VoltageToDouble((ALoadInfos)load)
                    * power
                    * multiplier) / 1000) * load.LoadFactor;


            motorData = GetMotorDataBykVA(load);
            if (motorData == null) return;

            // Defaults are taken from the kVA-matched row. RPF comes from the table for both phase
            // counts.
            if (!load.efficiency.HasValue) load.efficiency = motorData.efficiency;
            if (load.vfd_type != null && !load.vfd_efficiency.HasValue) load.vfd_efficiency = load.vfd_type.efficiency;
            if (!load.RPF.HasValue) load.RPF = motorData.rpf;

            if (!load.SPF.HasValue) load.SPF = motorData.spf;

            if (load.letter_code == null)
                try
                {
                    load.letter_code = load.liste_letters.Find(x => x.letter.Equals(motorData.letter_code.letter));
                }
                catch (System.Exception)
                {
                    load.letter_code = load.liste_letters.FirstOrDefault();

                }

            // starting_power defaults to the running current and is written back.
            // CalculateMotorRequirementsFromkWkVAandHP later reads it as the locked-rotor current.
            if (!load.starting_power.HasValue) load.starting_power = power;
            // Recomputed with the same inputs, so it equals the value used for the lookup.
            load.calculation_result.RunningLoadCalculation.kVA = ((VoltageToDouble((ALoadInfos)load)
                    * power
                    * multiplier) / 1000) * load.LoadFactor;

            // kW = kVA × RPF. RPF is non-null at this point because the row supplied it if the
            // user did not.
            load.calculation_result.RunningLoadCalculation.kW = load.calculation_result.RunningLoadCalculation.kVA * load.RPF;

            bhp = (double)load.calculation_result.RunningLoadCalculation.kW * load.efficiency.Value / 0.746;
            load.bhp = bhp;
            // Passing the multiplier is what selects the current-based locked-rotor formula.
            CalculateMotorRequirementsFromkWkVAandHP(load, motorData, multiplier);
        }

        /// <summary>
        /// Sizes a motor from horsepower: finds the nearest hp row, records motorHP as bhp even
        /// when no row matches, fills defaults, then sets kW = HP × 0.746 / efficiency × LoadFactor
        /// and kVA = kW / RPF. Unlike the kW and kVA paths, bhp here does not include LoadFactor.
        /// </summary>
        static void GetMotorPowerByHP(IMotor load, double motorHP)
        {
            MotorDataModel motorData = null;


            motorData = GetMotorDataByHP(motorHP, load);

            load.bhp = motorHP;

            if (motorData == null) return;

            if (!load.efficiency.HasValue) load.efficiency = motorData.efficiency;
            if (load.vfd_type != null && !load.vfd_efficiency.HasValue) load.vfd_efficiency = load.vfd_type.efficiency;
            if (load.phase == 3)
            {
                if (!load.RPF.HasValue) load.RPF = motorData.rpf;

            }
            else
            {
                // A single-phase motor without motor_single_phase_carac stops here, after
                // efficiency is filled in but before SPF and the running values.
                if (load.motor_single_phase_carac == null) return;
                if (!load.RPF.HasValue) load.RPF = load.motor_single_phase_carac.RPF;

            }
            if (!load.SPF.HasValue) load.SPF = motorData.spf;
            if (load.letter_code == null) 
                try
                {
                    load.letter_code = load.liste_letters.Find(x => x.letter.Equals(motorData.letter_code.letter));
                }
                catch (System.Exception)
                {
                    load.letter_code = load.liste_letters.FirstOrDefault();
                }





            // Example: 10 HP, efficiency 0.9, LoadFactor 1 gives 7.46 / 0.9 ≈ 8.29 kW; at RPF 0.85
            // that is about 9.75 kVA. An efficiency or RPF of 0 gives 0 instead of a division.
            if (load.efficiency == 0)
                load.calculation_result.RunningLoadCalculation.kW = 0;
            else
                load.calculation_result.RunningLoadCalculation.kW = (motorHP * 0.746) / load.efficiency * load.LoadFactor;

            if (load.RPF == 0)
                load.calculation_result.RunningLoadCalculation.kVA = 0;
            else
                load.calculation_result.RunningLoadCalculation.kVA = load.calculation_result.RunningLoadCalculation.kW / load.RPF;


            CalculateMotorRequirementsFromkWkVAandHP(load, motorData);
        }

        /// <summary>
        /// Completes a motor result from the running kW and kVA that the caller set. It works out
        /// running kVARs, then a locked-rotor value, then starting kVA through the starter
        /// multiplier, and applies the optional current-limit cap, the unloaded PF reduction, the
        /// VFD override and the air-conditioner heater add-on. Quantity scaling and ithd come last.
        /// RPF, SPF and starting_method must be set.
        /// </summary>
        static void CalculateMotorRequirementsFromkWkVAandHP(IMotor load, MotorDataModel motorData, double? ampMultiplier = default)
        {
            if (motorData == null) return;
            AirConditionerLoad ac = null;
            // Air conditioners are recognised by exact type name; the cast gives access to
            // nb_compressor, ton and the heater fields.
            if (load.GetType().ToString().Equals("QuickSizeBO.AirConditionerLoad"))
                ac = (AirConditionerLoad)load;

            // This stays 1 and is used only as a factor in the current-based formula.
            double single_phase = 1;
            double startingMultiplier = 0;
            double LRKVA = 0;
            double LRKW = 0;
            double runningPF = 0;
            double startingPF = 0;

            // These local copies may change below (unloaded reduction, heater recalculation) and
            // reach the result only at the end.
            runningPF = load.RPF.Value;
            startingPF = load.SPF.Value;
            load.calculation_result.RunningLoadCalculation.kVARs = CalculatekVARS(load.calculation_result.RunningLoadCalculation.kVA.Value, load.calculation_result.RunningLoadCalculation.kW.Value);




            // The NEMA path takes the letter code's locked-rotor kVA per HP. The other path uses
            // the row's IEC multiplier times 0.746. Either way the value is multiplied by bhp
            // below.
            if (load.nema)
            {
                LRKVA = load.letter_code.nema_lrkva_hp;
            }
            else
            {
                LRKVA = motorData.iec_lrkva_multip * 0.746;
            }




            if (ampMultiplier != null)
            {

                // Current-based locked-rotor value = volts × starting current × multiplier / 1000,
                // ignoring LRKVA. Example: 480 V, 300 A and √3 give ≈ 249.4.
                LRKW = VoltageToDouble((ALoadInfos)load).Value
                       * single_phase
                       * load.starting_power.Value
                       * ampMultiplier.Value / 1000;
            }
            else
            {
                // Example: 6.3 per HP × 12.06 bhp ≈ 76.
                LRKW = LRKVA * load.bhp;
            }



            // For a MotorLoad entered in KWE or KVA, the bhp carries the LoadFactor through the
            // scaled kW or kVA, and this division removes it again. HP and KWM entries already
            // have an unscaled bhp. Only MotorLoad gets this adjustment.
            if (load is MotorLoad motorLoad)
            {
                switch (motorLoad.load_unit.GetEnum())
                {
                    case LoadUnitsEnum.KWE:
                    case LoadUnitsEnum.KVA:
                        LRKW /= load.LoadFactor;
                        break;
                }
            }

            startingMultiplier = GetStarterMultiplier(load);



            double starterResult;
            // Starting kVA before any cap is the locked-rotor value times the starter multiplier.
            // Example: 76 × 0.65 ≈ 49.4.
            starterResult = LRKW * startingMultiplier;

            // For air conditioners the starting value is divided by the compressor count.
            if (ac != null)
                starterResult /= ac.nb_compressor;

            // A current-limit soft start caps starting kVA at running kVA without LoadFactor ×
            // soft_start_current_limit. Example: 10 kVA at LoadFactor 1 with limit 3 caps at 30.
            if (load.starting_method.name.Equals("SOLID_STATE_CURRENT_LIMIT"))
            {
                var cp = load.calculation_result.RunningLoadCalculation.kVA.Value * load.soft_start_current_limit / load.LoadFactor;
                if (starterResult > cp)
                {
                    starterResult = cp;
                }
            }
            load.calculation_result.StartingLoadCalculation.kVA = starterResult;
                        // For an unloaded start, the starting PF used here, and stored later, is
                        // 65% of SPF; load.SPF itself is not changed.
                        if (!load.loaded)
                            startingPF *= 0.65;

            load.calculation_result.StartingLoadCalculation.kW = load.calculation_result.StartingLoadCalculation.kVA.Value * startingPF;
            // CalculatekVARS returns 0 when the reduced PF makes kW at least kVA, which only
            // happens at a PF of 1 or above.
            load.calculation_result.StartingLoadCalculation.kVARs = CalculatekVARS(load.calculation_result.StartingLoadCalculation.kVA.Value, load.calculation_result.StartingLoadCalculation.kW.Value);



            // A VFD starter with an efficiency divides running kW and kVA by it. It then replaces
            // the starting values: starting kVA = running kVA without LoadFactor × skva_limit /
            // 100, so the locked-rotor result above is discarded. Example: 10 kVA, efficiency
            // 0.95, LoadFactor 1 and skva_limit 120 give running 10.53 and starting 12.63.
            if (load.starting_method.name.Equals("VFD") && load.vfd_type != null && load.vfd_efficiency.HasValue)
            {


                load.calculation_result.RunningLoadCalculation.kW /= (double)load.vfd_efficiency;
                load.calculation_result.RunningLoadCalculation.kVA /= (double)load.vfd_efficiency;
                load.calculation_result.RunningLoadCalculation.kVARs = CalculatekVARS(load.calculation_result.RunningLoadCalculation.kVA.Value, load.calculation_result.RunningLoadCalculation.kW.Value);

                load.calculation_result.StartingLoadCalculation.kVA = ((load.calculation_result.RunningLoadCalculation.kVA.Value / load.LoadFactor) * load.skva_limit / 100);
                load.calculation_result.StartingLoadCalculation.kW = load.calculation_result.StartingLoadCalculation.kVA.Value * startingPF;
                load.calculation_result.StartingLoadCalculation.kVARs = CalculatekVARS(load.calculation_result.StartingLoadCalculation.kVA.Value, load.calculation_result.StartingLoadCalculation.kW.Value);

            }
            //AC offset factor if heater enabled
            if (ac != null)
            {
                var ton = ac.ton;
                var kwPerTon = ac.heating_kw_per_ton;
                var result = kwPerTon * ton;
                // The heater kW (kW per ton × ton) is added to both running and starting kW. kVARs
                // stay the same, so kVA is rebuilt as √(kW² + kVARs²) and the PF is recomputed.
                // Example: 3 tons at 5 kW per ton adds 15 kW.
                if (result > 0)
                {
                    load.calculation_result.RunningLoadCalculation.kW += result;
                    load.calculation_result.RunningLoadCalculation.kVA =
                        Math.Sqrt(Math.Pow(load.calculation_result.RunningLoadCalculation.kW.Value, 2) +
                        Math.Pow(load.calculation_result.RunningLoadCalculation.kVARs.Value, 2));

                    // The PF rises toward 1 as the purely real heater load grows. Example: 3 kW +
                    // 15 kW with 2 kVARs gives 18 / √(324 + 4) ≈ 0.994.
                    runningPF = load.calculation_result.RunningLoadCalculation.kW.Value /
                               load.calculation_result.RunningLoadCalculation.kVA.Value;

                    load.calculation_result.StartingLoadCalculation.kW += result;
                    load.calculation_result.StartingLoadCalculation.kVA =
                        Math.Sqrt(Math.Pow(load.calculation_result.StartingLoadCalculation.kW.Value, 2) +
                        Math.Pow(load.calculation_result.StartingLoadCalculation.kVARs.Value, 2));

                    startingPF = load.calculation_result.StartingLoadCalculation.kW.Value /
                               load.calculation_result.StartingLoadCalculation.kVA.Value;

                }
            }
            // The final PFs are written only now, after any unloaded or heater change.
            load.calculation_result.RunningLoadCalculation.PF = runningPF;
            load.calculation_result.StartingLoadCalculation.PF = startingPF;

            // Scales in place by quantity. This must run exactly once and after all the steps
            // above, because those steps work on per-unit values.
            multiplyQte((ALoadInfos)load);

            // ithd is updated only for VFD starters with a vfd_type and a harmonic list; other
            // motors keep their previous ithd.
            if (load.starting_method.name.Equals("VFD") && load.vfd_type != null)
            {
                if (load.CurrentHarmonics != null)
                {
                    var EqualitySequence = load.vfd_type.ICHD.SequenceEqual(
                        load.CurrentHarmonics.Select(x => x.value.Value));

                    if (EqualitySequence) load.ithd = load.vfd_type.ITHD.ToString();
                    else load.ithd = "USER";
                }
            }
        }
         /// <summary>
         /// Picks the table row nearest to running kW. Rows are sorted by running_kw, and for the
         /// first pair that brackets the value the lower row is returned below the midpoint and the
         /// upper row at or above it. Example: rows of 7.5 and 11 kW give the 7.5 row for 9 and the
         /// 11 row for 9.5.
         /// </summary>
         private static MotorDataModel GetMotorDataBykW(IMotor load)
        {
            if (load.motor_data == null) return null;

            // The cast needs running kW to be set, which GetMotorPowerBykW does before calling.
            double value = (double)load.calculation_result.RunningLoadCalculation.kW;

            MotorDataModel res = null;

            foreach (var chd in load.motor_data.OrderBy(x => x.running_kw))
            {
                if (res != null)
                {
                    double midpoint = (res.running_kw + chd.running_kw) / 2;
                        if (value >= res.running_kw && value < chd.running_kw)
                        {
                            if (value < midpoint)
                            {
                                return res;
                            }
                            else
                            {
                                return chd;
                            }
                        }
                    
                }
                res = chd;
            }
            // This is reached only when no pair bracketed the value. A value at or above the
            // largest row returns that row; a value below the smallest returns null.
            if (value >= res.running_kw) return res;
            return null;
        }

        /// <summary>
        /// The same nearest-row rule as GetMotorDataBykW, keyed on running kVA and running_kva. The
        /// running kVA must already be set on the result.
        /// </summary>
        static MotorDataModel GetMotorDataBykVA(IMotor load)
        {
            if (load.motor_data == null) return null;

            double value = (double)load.calculation_result.RunningLoadCalculation.kVA;

            MotorDataModel res = null;
            foreach (var chd in load.motor_data.OrderBy(x => x.running_kva))
            {
                if (res != null)
                {
                    double midpoint = (res.running_kva + chd.running_kva) / 2;
                    if (res != null && value >= res.running_kva && value < chd.running_kva)
                        {
                            if (value < midpoint)
                            {
                                return res;
                            }
                            else
                            {
                                return chd;
                            }
                        }

                }
                res = chd;
            }
            // A kVA beyond the largest row still returns the largest row, and one below the
            // smallest returns null.
            if (value >= res.running_kva) return res;
            return null;
        }

        /// <summary>
        /// The same nearest-row rule, keyed on the horsepower passed in. Example: 10 kW entered as
        /// KWM is ≈13.4 HP, which with rows of 10 and 15 HP is past the 12.5 midpoint and returns
        /// the 15 HP row.
        /// </summary>
        static MotorDataModel GetMotorDataByHP(double HP, IMotor load)
        {
            if (load.motor_data == null) return null;

            MotorDataModel res = null;
            foreach (var chd in load.motor_data.OrderBy(x => x.hp))
            {
                if (res != null)
                {
                    double midpoint = (res.hp + chd.hp) / 2;
                    if (res != null && HP >= res.hp && HP < chd.hp)
                        {
                            if (HP < midpoint)
                            {
                                return res;
                            }
                            else
                            {
                                return chd;
                            }
                        }

                }
                res = chd;
            }
            // Horsepower above the largest row maps to that row; below the smallest gives null,
            // and GetMotorPowerByHP then stops after recording bhp.
            if (HP >= res.hp) return res;
            return null;
        }

    }

}
