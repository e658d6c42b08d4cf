/*
 * Sizes generator sets for a project. Loads are grouped into numbered start-up steps, and their
 * running and starting power is summed per step and cumulatively. Each candidate generator read
 * from the database is then derated for site conditions and tested against starting power, load
 * range, frequency and voltage dips, harmonics, phase balance and elevator regeneration.
 * Calculation drives the whole path, and every helper writes into the shared
 * FinalCalculationResult, so call order matters: step sums come before cumulative totals, totals
 * before the virtual on/off step, and derating before rejection checks. Among the generators still
 * accepted, the one with the smallest model kW is marked optimum.
 */
using QuickSizeBO;
using QuicksizeDAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuickSizeCalculation
{
    /// <summary>
    /// Holds the inputs for one sizing run and exposes its result; Calculation can be called again
    /// on the same instance and rebuilds the result each time.
    /// </summary>
    public class FinalCalculation
    {
        /// <summary>
        /// Database path handed to GeneratorDAO; it is null when the caller passes none.
        /// </summary>
        private string dbPath;
        /// <summary>
        /// Virtual step built by AddingLoadsTurnsOnOff from loads that can switch on and off; its
        /// id follows the highest real step id.
        /// </summary>
        private LoadStepModel lastStep;
        /// <summary>
        /// Supplies the site, electrical, engine and requirement profiles that derating and every
        /// acceptance check read.
        /// </summary>
        private ProjectModel project_settings;
        /// <summary>
        /// Every load of the project, across all steps; CreateSteps ignores loads at step 0, but
        /// AddingLoadsTurnsOnOff scans the whole list.
        /// </summary>
        private List<ALoadInfos> listLoadsConfondues;
        private int idCountry;
        /// <summary>
        /// Shared accumulator written by most private methods; Calculation replaces it at the start
        /// of each run, so a reference taken before a rerun keeps the old data.
        /// </summary>
        public FinalCalculationResult FinalCalculationResult;

        public FinalCalculation(ProjectModel project_settings, List<ALoadInfos> listLoadsConfondues, int idCountry, string dbPath = null)
        {
            this.dbPath = dbPath;
            FinalCalculationResult = new FinalCalculationResult();
            this.project_settings = project_settings;
            this.listLoadsConfondues = listLoadsConfondues;
            this.idCountry = idCountry;
        }
        /// <summary>
        /// Runs the full sizing pass and returns the same object that the FinalCalculationResult
        /// field now holds.
        /// </summary>
        public FinalCalculationResult Calculation()
        {
            try
            {
                // A fresh result per run keeps totals, maximum starting values and overridden dip
                // limits from a previous run out of this one.
                FinalCalculationResult = new FinalCalculationResult();
                // Generators are loaded first so the list is in the result even when there are no
                // steps and nothing else gets evaluated.
                FinalCalculationResult.listeGenerators = LoadGenerators(this.project_settings, this.idCountry);
                FinalCalculationResult.listeSteps = CreateSteps(this.listLoadsConfondues);
                // With no steps (an empty list, or every load at step 0), the generators are
                // returned unevaluated and OptimumGenerator stays unset.
                if (FinalCalculationResult.listeSteps.Count > 0)
                {
                    this.AddingStepsTogether(FinalCalculationResult.listeSteps);
                    // CreateSteps sorts listeSteps ascending, so this is the last step's id. The
                    // virtual on/off step takes the next id, which keeps step ids unique for the
                    // per-step dictionaries.
                    int maxID = FinalCalculationResult.listeSteps.OrderByDescending(x => x.id).FirstOrDefault().id;
                    this.AddingLoadsTurnsOnOff(this.listLoadsConfondues, maxID + 1, FinalCalculationResult.listeSteps);
                    // Each generator is derated first because CheckForRejections reads the
                    // derated_kw, nb_gensets and genset_loaded values that CalculateSiteDeratedkW
                    // sets.
                    foreach (GeneratorModel generatorModel in FinalCalculationResult.listeGenerators)
                    {
                        this.CalculateSiteDeratedkW(generatorModel);
                        this.CheckForRejections(generatorModel, FinalCalculationResult.listeSteps);
                        this.CalculateAltTempRiseForGenerator(generatorModel);
                        // The first rating is chosen against derated capacity, the second against
                        // the per-genset running load.
                        this.CalculateAltTempRiseBisForGenerator(generatorModel, generatorModel.genset_loaded);

                        // When the per-genset running load exceeds rated kW, both temperature-rise
                        // choices are replaced with a placeholder.
                        if (generatorModel.genset_loaded > generatorModel.rated_kw)
                        {
                            generatorModel.calc_alt_temp_rise = " N/A ";
                            generatorModel.calc_alt_temp_rise_bis = " N/A ";
                        }
                    }
                    // Only generators still accepted after every check compete for optimum.
                    FinalCalculationResult.OptimumGenerator = this.GetOptimumGenerator(FinalCalculationResult.listeGenerators.Where(x => x.generator_acceptance.accepted == true).ToList());
                }
                return FinalCalculationResult;
            }
            catch (Exception ex)
            {
                // Failures are written to the console and rethrown unchanged, so the caller still
                // sees the exception.
                Console.WriteLine("Calculation cassé :( : " + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Groups loads into steps by their step number, skips step 0, and returns the steps sorted
        /// by id. Each kept load gets its threePhase flag from its connection name and is run
        /// through LoadCalculation.Calculate with the project settings before grouping;
        /// AddingLoadsWithinAStep later reads the load's calculation_result. Example: loads at
        /// steps 2, 1 and 2 give two steps, id 1 with one load and id 2 with two loads.
        /// </summary>
        private List<LoadStepModel> CreateSteps(List<ALoadInfos> listLoadsConfondues)
        {
            List<LoadStepModel> list = new List<LoadStepModel>();
            foreach (ALoadInfos load in listLoadsConfondues)
            {
                if (load.step != 0)
                {
                    // Only the exact name 3_PHASES counts as three-phase; every other connection
                    // is handled by name in AddingLoadsWithinAStep.
                    load.threePhase = load.load_connection.name == "3_PHASES";
                    LoadCalculation.Calculate(load, this.project_settings);
                    // Loads that share a step number end up in the same LoadStepModel, in list
                    // order.
                    if (list.Exists(x => x.id == load.step))
                    {
                        LoadStepModel foundStep = list.Find(x => x.id == load.step);
                        foundStep.listeLoads.Add(load);
                    }
                    else
                    {
                        LoadStepModel newStep = new LoadStepModel
                        {
                            id = load.step
                        };
                        newStep.listeLoads.Add(load);
                        list.Add(newStep);
                    }
                }
            }
            // Sorting matters because cumulative totals and the worst-starting search both follow
            // list order.
            return list.OrderBy(x => x.id).ToList();
        }
        /// <summary>
        /// Sums the running and starting kW and kVARs of the step's loads and spreads running kW
        /// over phases A, B and C. It keeps the strictest voltage-dip limit any of its loads
        /// imposes, and records the step in FinalCalculationResult if it has the highest starting
        /// kW or kVA so far. Phase sums are added to and never reset here, so each step must go
        /// through this method only once.
        /// </summary>
        private void AddingLoadsWithinAStep(LoadStepModel step)
        {
            // Totals start at 0 rather than null because adding to a null double? yields null and
            // would wipe out every later sum.
            step.powerCalculationResult.RunningLoadCalculation.kVA = new double?(0.0);
            step.powerCalculationResult.RunningLoadCalculation.kVARs = new double?(0.0);
            step.powerCalculationResult.RunningLoadCalculation.kW = new double?(0.0);
            step.powerCalculationResult.RunningLoadCalculation.PF = new double?(0.0);
            step.powerCalculationResult.StartingLoadCalculation.kVA = new double?(0.0);
            step.powerCalculationResult.StartingLoadCalculation.kVARs = new double?(0.0);
            step.powerCalculationResult.StartingLoadCalculation.kW = new double?(0.0);
            step.powerCalculationResult.StartingLoadCalculation.PF = new double?(0.0);
            foreach (ALoadInfos aloadInfos in step.listeLoads)
            {
                step.powerCalculationResult.RunningLoadCalculation.kW = step.powerCalculationResult.RunningLoadCalculation.kW + aloadInfos.calculation_result.RunningLoadCalculation.kW;
                step.powerCalculationResult.RunningLoadCalculation.kVARs = step.powerCalculationResult.RunningLoadCalculation.kVARs + aloadInfos.calculation_result.RunningLoadCalculation.kVARs;
                step.powerCalculationResult.StartingLoadCalculation.kW = step.powerCalculationResult.StartingLoadCalculation.kW + aloadInfos.calculation_result.StartingLoadCalculation.kW;
                step.powerCalculationResult.StartingLoadCalculation.kVARs = step.powerCalculationResult.StartingLoadCalculation.kVARs + aloadInfos.calculation_result.StartingLoadCalculation.kVARs;
                // Only running kW is split over phases. Example: a 9 kW three-phase load adds 3 kW
                // to each phase, a 6 kW LOAD_PHASE_AB load adds 3 kW to A and to B, and a 4 kW
                // LOAD_PHASE_CN load puts all 4 kW on C.
                if (aloadInfos.threePhase)
                {
                    double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value / 3.0;
                    step.phase_A += systemLoadPerPhase;
                    step.phase_B += systemLoadPerPhase;
                    step.phase_C += systemLoadPerPhase;
                }
                else
                {
                    string name = aloadInfos.load_connection.name;
                    // A connection name not listed in this switch adds nothing to any phase.
                    switch (name)
                    {
                        case "LOAD_PHASE_AB":
                            {
                                double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value / 2.0;
                                step.phase_A += systemLoadPerPhase;
                                step.phase_B += systemLoadPerPhase;
                                break;
                            }
                        case "LOAD_PHASE_BC":
                            {
                                double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value / 2.0;
                                step.phase_B += systemLoadPerPhase;
                                step.phase_C += systemLoadPerPhase;
                                break;
                            }
                        case "LOAD_PHASE_AC":
                            {
                                double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value / 2.0;
                                step.phase_A += systemLoadPerPhase;
                                step.phase_C += systemLoadPerPhase;
                                break;
                            }
                        case "LOAD_PHASE_AN":
                            {
                                double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value;
                                step.phase_A += systemLoadPerPhase;
                                break;
                            }
                        case "LOAD_PHASE_BN":
                            {
                                double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value;
                                step.phase_B += systemLoadPerPhase;
                                break;
                            }
                        case "LOAD_PHASE_CN":
                            {
                                double systemLoadPerPhase = aloadInfos.calculation_result.RunningLoadCalculation.kW.Value;
                                step.phase_C += systemLoadPerPhase;
                                break;
                            }
                    }
                }
                // Type tests compare the exact runtime type name, so a subclass of one of these
                // load types does not match.
                if (aloadInfos.GetType().ToString().Equals("QuickSizeBO.MedicalEquipmentLoad"))
                {
                    MedicalEquipmentLoad med = (MedicalEquipmentLoad)aloadInfos;
                    // The lowest limit wins: a medical load replaces the current limit only when
                    // its own max_voltage_dip is smaller. The load name is kept so the report can
                    // say which load imposed the limit.
                    if (step.overridenMaxVoltageDip == null || step.overridenMaxVoltageDip.Voltage > med.max_voltage_dip)
                        step.overridenMaxVoltageDip = new MaxVoltageDip(med.max_voltage_dip, med.name);
                }
                // Welders, fire pumps and soft-start-with-ramp motors impose a fixed 0.15 limit,
                // again only when it is lower than the limit already set.
                if (aloadInfos.GetType().ToString().Equals("QuickSizeBO.WelderLoad") && (step.overridenMaxVoltageDip == null || step.overridenMaxVoltageDip.Voltage > 0.15))
                {
                    step.overridenMaxVoltageDip = new MaxVoltageDip(0.15, aloadInfos.name);
                }
                if (aloadInfos.GetType().ToString().Equals("QuickSizeBO.FirePumpLoad") && (step.overridenMaxVoltageDip == null || step.overridenMaxVoltageDip.Voltage > 0.15))
                {
                    step.overridenMaxVoltageDip = new MaxVoltageDip(0.15, aloadInfos.name);
                }
                // as yields null for loads that are not BaseMotorLoad, so the null check skips
                // them.
                BaseMotorLoad baseMotor = aloadInfos as BaseMotorLoad;
                if (baseMotor != null && baseMotor.starting_method != null && baseMotor.starting_method.name == "SOFT_START_WITH_RAMP" && (step.overridenMaxVoltageDip == null || step.overridenMaxVoltageDip.Voltage > 0.15))
                {
                    step.overridenMaxVoltageDip = new MaxVoltageDip(0.15, aloadInfos.name);
                }
            }
            // kVA is rebuilt from the summed kW and kVARs rather than summed itself, because
            // apparent power does not add linearly. Example: 30 kW and 40 kVARs give 50 kVA and a
            // PF of 0.6.
            step.powerCalculationResult.RunningLoadCalculation.kVA = new double?(Math.Sqrt(Math.Pow(step.powerCalculationResult.RunningLoadCalculation.kW.Value, 2.0) + Math.Pow(step.powerCalculationResult.RunningLoadCalculation.kVARs.Value, 2.0)));
            step.powerCalculationResult.RunningLoadCalculation.PF = ((step.powerCalculationResult.RunningLoadCalculation.kW != null) ? new double?(step.powerCalculationResult.RunningLoadCalculation.kW.GetValueOrDefault() / step.powerCalculationResult.RunningLoadCalculation.kVA.GetValueOrDefault()) : null);
            step.powerCalculationResult.StartingLoadCalculation.kVA = new double?(Math.Sqrt(Math.Pow(step.powerCalculationResult.StartingLoadCalculation.kW.Value, 2.0) + Math.Pow(step.powerCalculationResult.StartingLoadCalculation.kVARs.Value, 2.0)));
            step.powerCalculationResult.StartingLoadCalculation.PF = ((step.powerCalculationResult.StartingLoadCalculation.kW != null) ? new double?(step.powerCalculationResult.StartingLoadCalculation.kW.GetValueOrDefault() / step.powerCalculationResult.StartingLoadCalculation.kVA.GetValueOrDefault()) : null);
            // Tracks which step has the largest starting kW and which has the largest starting
            // kVA, across all steps including the virtual one. A step replaces the current maximum
            // only when it is strictly larger, so the first of two equal steps is kept.
            double? kW = step.powerCalculationResult.StartingLoadCalculation.kW;
            double maxStartingkW = FinalCalculationResult.maxStartingkW;
            // The non-short-circuit & evaluates both sides; GetValueOrDefault turns null into 0,
            // and the null test stops a null value from being recorded.
            if (kW.GetValueOrDefault() > maxStartingkW & kW != null)
            {
                FinalCalculationResult.maxStartingkWStep = step;
                FinalCalculationResult.maxStartingkW = (double)step.powerCalculationResult.StartingLoadCalculation.kW;
            }
            // The kW local is reused here for the starting kVA comparison.
            kW = step.powerCalculationResult.StartingLoadCalculation.kVA;
            maxStartingkW = FinalCalculationResult.maxStartingkVA;
            if (kW.GetValueOrDefault() > maxStartingkW & kW != null)
            {
                FinalCalculationResult.maxStartingkVAStep = step;
                FinalCalculationResult.maxStartingkVA = (double)step.powerCalculationResult.StartingLoadCalculation.kVA;
            }
        }
        /// <summary>
        /// Adds the step's phase loads and running kW and kVARs to the project totals, then copies
        /// the resulting totals onto the step as its cumulative values. Each step therefore shows
        /// the load running once it and every earlier step are on. Starting values are not
        /// accumulated. Example: steps running 50 kW and 30 kW give cumulative kW of 50 after the
        /// first step and 80 after the second.
        /// </summary>
        private void AddingStepTotalCumul(LoadStepModel step)
        {
            this.FinalCalculationResult.phase_A += step.phase_A;
            this.FinalCalculationResult.phase_B += step.phase_B;
            this.FinalCalculationResult.phase_C += step.phase_C;
            // These additions need non-null totals; AddingStepsTogether guarantees this by zeroing
            // them first.
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs = this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs + step.powerCalculationResult.RunningLoadCalculation.kVARs;
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW = this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW + step.powerCalculationResult.RunningLoadCalculation.kW;
            // Total kVA and PF are recomputed from the cumulative kW and kVARs after each step.
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVA = new double?(Math.Sqrt(Math.Pow(this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW.Value, 2.0) + Math.Pow(this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs.Value, 2.0)));
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.PF = ((this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW != null) ? new double?(this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW.GetValueOrDefault() / this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVA.GetValueOrDefault()) : null);
            step.cumulative_phase_A = FinalCalculationResult.phase_A;
            step.cumulative_phase_B = FinalCalculationResult.phase_B;
            step.cumulative_phase_C = FinalCalculationResult.phase_C;
            step.cumulativePowerCalculationResult.RunningLoadCalculation.kVA = FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVA;
            step.cumulativePowerCalculationResult.RunningLoadCalculation.kVARs = FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs;
            step.cumulativePowerCalculationResult.RunningLoadCalculation.kW = FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW;
            step.cumulativePowerCalculationResult.RunningLoadCalculation.PF = FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.PF;
        }
        /// <summary>
        /// Zeroes the project totals, then for each step in list order computes the step's own sums
        /// before folding them into the totals. AddingStepTotalCumul reads the step sums, so the
        /// two calls must stay in this order. The list must also be sorted for the cumulative
        /// values to follow step order.
        /// </summary>
        private void AddingStepsTogether(List<LoadStepModel> listSteps)
        {
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW = new double?(0.0);
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVA = new double?(0.0);
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs = new double?(0.0);
            this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.PF = new double?(0.0);
            FinalCalculationResult.phase_A = 0.0;
            FinalCalculationResult.phase_B = 0.0;
            FinalCalculationResult.phase_C = 0.0;
            foreach (LoadStepModel step in listSteps)
            {
                this.AddingLoadsWithinAStep(step);
                this.AddingStepTotalCumul(step);
            }
        }
        /// <summary>
        /// Builds a virtual step, placed after every real step, holding the loads flagged
        /// can_turn_on_off; it models them switching on again while everything else runs. Lighting,
        /// battery charger, office equipment and UPS loads are never added, nor is any type not
        /// named in the switch. The whole list is scanned regardless of each load's step number,
        /// and the virtual step is kept only when it has loads.
        /// </summary>
        private void AddingLoadsTurnsOnOff(List<ALoadInfos> listLoadsConfondues, int maxID, List<LoadStepModel> listSteps)
        {
            // isVirtual lets CheckForRejections handle this step separately in the starting search
            // and leave it out of harmonics.
            this.lastStep = new LoadStepModel
            {
                id = maxID,
                isVirtual = true
            };
            foreach (ALoadInfos aloadIfos in listLoadsConfondues)
            {
                // Matching on the exact runtime type name means a subclass of a listed type falls
                // through with no case.
                string name = aloadIfos.GetType().ToString();
                switch (name)
                {
                    case "QuickSizeBO.LightingLoad":
                        break;
                    case "QuickSizeBO.BatteryChargerLoad":
                        break;
                    case "QuickSizeBO.OfficeEquipmentLoad":
                        break;
                    case "QuickSizeBO.MiscLinearLoad":
                        {
                            MiscLinearLoad miscLinearLoad = (MiscLinearLoad)aloadIfos;
                            if (miscLinearLoad.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(miscLinearLoad);
                            }
                            break;
                        }
                    case "QuickSizeBO.MiscNonLinearLoad":
                        {
                            MiscNonLinearLoad miscNonLinearLoad = (MiscNonLinearLoad)aloadIfos;
                            if (miscNonLinearLoad.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(miscNonLinearLoad);
                            }
                            break;
                        }
                    case "QuickSizeBO.UPSLoad":
                        break;
                    case "QuickSizeBO.MedicalEquipmentLoad":
                        {
                            MedicalEquipmentLoad medicalee = (MedicalEquipmentLoad)aloadIfos;
                            if (medicalee.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(medicalee);
                            }
                            break;
                        }
                    case "QuickSizeBO.WelderLoad":
                        {
                            WelderLoad welder = (WelderLoad)aloadIfos;
                            if (welder.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(welder);
                            }
                            break;
                        }
                    case "QuickSizeBO.MotorLoad":
                        {
                            MotorLoad motor = (MotorLoad)aloadIfos;
                            if (motor.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(motor);
                            }
                            break;
                        }
                    case "QuickSizeBO.AirConditionerLoad":
                        {
                            AirConditionerLoad ac = (AirConditionerLoad)aloadIfos;
                            if (ac.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(ac);
                            }
                            break;
                        }
                    case "QuickSizeBO.FirePumpLoad":
                        {
                            FirePumpLoad firepump = (FirePumpLoad)aloadIfos;
                            if (firepump.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(firepump);
                            }
                            break;
                        }
                    case "QuickSizeBO.ElevatorLoad":
                        {
                            ElevatorLoad elevator = (ElevatorLoad)aloadIfos;
                            if (elevator.can_turn_on_off)
                            {
                                this.lastStep.listeLoads.Add(elevator);
                            }
                            break;
                        }
                }
            }
            if (this.lastStep.listeLoads.Count > 0)
            {
                // Computing the step's own sums also lets it become maxStartingkWStep or
                // maxStartingkVAStep.
                this.AddingLoadsWithinAStep(this.lastStep);
                listSteps.Add(this.lastStep);
                // The virtual step must not change the project totals. Its phase and running
                // values are subtracted here and added back by AddingStepTotalCumul below, so the
                // totals end as they were and the virtual step's cumulative values equal the full
                // project load. Example: totals of 80 kW and a virtual step of 20 kW give 60 kW
                // here, then 80 kW again.
                this.FinalCalculationResult.phase_A -= lastStep.phase_A;
                this.FinalCalculationResult.phase_B -= lastStep.phase_B;
                this.FinalCalculationResult.phase_C -= lastStep.phase_C;
                double? kVARs = this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs;
                double? kVARs2 = this.lastStep.powerCalculationResult.RunningLoadCalculation.kVARs;
                // The subtraction yields null if either side is null, the same rule C# applies to
                // lifted operators.
                this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs = ((kVARs != null && kVARs2 != null) ? new double?(kVARs.GetValueOrDefault() - kVARs2.GetValueOrDefault()) : null);
                double? kW = this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW;
                double? kW2 = this.lastStep.powerCalculationResult.RunningLoadCalculation.kW;
                this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW = ((kW != null && kW2 != null) ? new double?(kW.GetValueOrDefault() - kW2.GetValueOrDefault()) : null);
                this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVA = new double?(Math.Sqrt(Math.Pow(this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW.Value, 2.0) + Math.Pow(this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVARs.Value, 2.0)));
                this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.PF = ((this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW != null) ? new double?(this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW.GetValueOrDefault() / this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kVA.GetValueOrDefault()) : null);
                this.AddingStepTotalCumul(this.lastStep);
            }
        }
        /// <summary>
        /// Fetches candidate generators for the country, filtered by the project's voltage,
        /// frequency, phase, fuel type, genset application and alternator temperature-rise duty;
        /// the remaining arguments are fixed. A new GeneratorDAO is built on dbPath for each call.
        /// </summary>
        public List<GeneratorModel> LoadGenerators(ProjectModel projectSettings, int idCountry)
        {
            return new GeneratorDAO(this.dbPath).GetAllGenerators(idCountry, false, projectSettings.profile_electrical.voltage, projectSettings.profile_electrical.frequency, projectSettings.profile_electrical.phase, projectSettings.profile_engine.fuel_type, projectSettings.profile_engine.genset_application, projectSettings.profile_electrical.alt_temp_rise_duty, false, false, false);
        }
        /// <summary>
        /// Derates the generator for site altitude and ambient temperature, then works out how much
        /// of it the project's running load uses per genset. Each derate applies only at or above
        /// its base value: the excess is divided by the derate interval and multiplied by the slope
        /// in percent. Example: altitude 1500, base_alt 1000, base_alt_derate 500 and
        /// slope_alt_derate 4 give 500 / 500 * 4 / 100 = 0.04; with a 0.02 temperature derate, a
        /// 100 kW rating becomes 94 kW.
        /// </summary>
        private void CalculateSiteDeratedkW(GeneratorModel genset)
        {
            double altitude_derate = 0.0;
            if (this.project_settings.profile_site.altitude >= (double)genset.base_alt)
            {
                altitude_derate = this.project_settings.profile_site.altitude - (double)genset.base_alt;
                altitude_derate /= (double)genset.base_alt_derate;
                altitude_derate = altitude_derate * genset.slope_alt_derate / 100.0;
            }
            genset.generator_derate.altitude_derate = altitude_derate;
            double temperature_derate = 0.0;
            if (this.project_settings.profile_site.max_ambiant_temp >= genset.base_temp)
            {
                temperature_derate = this.project_settings.profile_site.max_ambiant_temp - genset.base_temp;
                temperature_derate /= (double)genset.base_temp_derate;
                temperature_derate = temperature_derate * genset.slope_temp_derate / 100.0;
            }
            genset.generator_derate.temperature_derate = temperature_derate;
            // rated_kw depends on the duty and is read on the next line, so SetRatedkW must come
            // before the derated kW is computed.
            genset.SetRatedkW(this.project_settings.profile_electrical.alt_temp_rise_duty);
            genset.generator_derate.derated_kw = genset.rated_kw * (1.0 - (altitude_derate + temperature_derate));

            // The project's genset count is copied onto each generator; later checks divide loads
            // by it to get per-genset values.
            genset.nb_gensets = this.project_settings.profile_electrical.qte_gens;
            // Both values use the project's total running kW, so AddingStepsTogether and
            // AddingLoadsTurnsOnOff must have run first; a null total gives null here. Example:
            // 160 kW over 2 gensets derated to 94 kW gives genset_loaded 80 and kw_used about
            // 0.85.
            genset.kw_used = this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW / genset.nb_gensets / genset.generator_derate.derated_kw;
            genset.genset_loaded = this.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW / genset.nb_gensets;
        }
        /// <summary>
        /// Runs every acceptance test on one generator against the steps and project requirements,
        /// marking each failure with a flag and clearing accepted. Only the first failure sets
        /// reject_reason, so the order of the tests decides which reason is reported. It also fills
        /// the generator's per-step frequency dip, voltage dip, THD and dip-time dictionaries
        /// through Dictionary.Add keyed by step id, so step ids must be unique and those keys must
        /// not already be present.
        /// </summary>
        private void CheckForRejections(GeneratorModel genset, List<LoadStepModel> liste_steps)
        {
            KeyValuePair<int, double> startingKvpGenerator = new KeyValuePair<int, double>(0, 0.0);
            double preceeding_startingkw = 0;
            double preceeding_runningkw = 0;
            // Finds the step with the worst starting demand: its own starting kW plus the running
            // kW of every earlier step, with the virtual step's own running kW taken back out.
            // Example: step 1 starts at 120 kW and runs at 50 kW; step 2 starts at 90 kW, giving
            // 90 + 50 = 140, so step 2 is the worst at 140 kW.
            foreach (LoadStepModel load_step in liste_steps)
            {
                preceeding_startingkw = load_step.powerCalculationResult.StartingLoadCalculation.kW.Value + preceeding_runningkw;
                if (load_step.isVirtual)
                {
                    preceeding_startingkw -= load_step.powerCalculationResult.RunningLoadCalculation.kW.Value;
                }
                if (preceeding_startingkw > startingKvpGenerator.Value) startingKvpGenerator = new KeyValuePair<int, double>(load_step.id, preceeding_startingkw);
                preceeding_runningkw += load_step.powerCalculationResult.RunningLoadCalculation.kW.Value;
            }
            // The worst starting demand is divided among the gensets before it is compared with
            // starting_kw.
            if (startingKvpGenerator.Value / genset.nb_gensets > genset.starting_kw)
            {
                genset.generator_acceptance.accepted = false;
                genset.generator_acceptance.not_enough_starting_power = true;
                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason))
                {
                    genset.generator_acceptance.reject_reason = "REJECT_REASON_NOT_ENOUGH_SP";
                }
            }

            // The per-genset running load must lie between the min_load and max_load fractions of
            // derated kW; with a null total both comparisons are false and neither test rejects.
            double minloadPowerkW = project_settings.profile_engine.min_load * genset.generator_derate.derated_kw;
            double? calculatedLoad = FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW / genset.nb_gensets;
            
            if (calculatedLoad < minloadPowerkW)
            {
                genset.generator_acceptance.accepted = false;
                genset.generator_acceptance.lower_than_min_load = true;
                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_LOWER_MIN_LOAD";

            }

            double maxloadPowerkW = project_settings.profile_engine.max_load * genset.generator_derate.derated_kw;
            if (calculatedLoad > maxloadPowerkW)
            {
                genset.generator_acceptance.accepted = false;
                genset.generator_acceptance.higher_than_max_load = true;
                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_HIGHER_MAX_LOAD";
            }
            // cumulStep is the last step that passed through the voltage-dip test. Once any step
            // goes beyond the dip curves, stopDip freezes max_freq_dip and max_voltage_dip for all
            // later steps.
            LoadStepModel cumulStep = null;
            var stopDip = false;
            var projectVoltageDip = project_settings.profile_requirements.voltage_dip;
            foreach (LoadStepModel load_step in liste_steps)
            {
                // Per-genset starting kW as a fraction of the kW that the frequency-dip curve is
                // based on.
                double dividingkWLoadStepGenerator = load_step.powerCalculationResult.StartingLoadCalculation.kW.Value / genset.nb_gensets / genset.base_freq_dip_kw;
                // At 1.0 or more the curve no longer applies. The step gets a null frequency
                // entry, the generator fails both frequency and voltage dip, both maxima become
                // null, and the step is skipped, so it gets no voltage-dip entry and does not
                // become cumulStep.
                if (dividingkWLoadStepGenerator >= 1.0) // on dépasse les bornes de calcul
                {
                    genset.step_freq_dip_dict.Add(load_step.id, null);
                    genset.generator_acceptance.accepted = false;
                    genset.generator_acceptance.exceeds_frequency_dip = true;
                    genset.max_freq_dip = null;
                    if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_FREQ_DIP" + "${0}".Replace("{0}", load_step.id.ToString());

                    genset.generator_acceptance.accepted = false;
                    genset.generator_acceptance.exceeds_voltage_dip = true;
                    genset.max_voltage_dip = null;
                    if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_VOLTAGE_DIP" + "${0}".Replace("{0}", load_step.id.ToString());
                    stopDip = true;
                    continue;
                }
                // Frequency dip is a fourth-degree polynomial with no constant term in that
                // fraction, scaled by base_freq_dip and then divided by 100. Example: fraction
                // 0.5, freq_X = {10, 0, 0, 0} and base_freq_dip 4 give 0.5 * 10 * 4 / 100 = 0.2.
                double frequency_dip = (genset.freq_X[3] * Math.Pow(dividingkWLoadStepGenerator, 4) +
                                        genset.freq_X[2] * Math.Pow(dividingkWLoadStepGenerator, 3) +
                                        genset.freq_X[1] * Math.Pow(dividingkWLoadStepGenerator, 2) +
                                        genset.freq_X[0] * dividingkWLoadStepGenerator) * genset.base_freq_dip;

                frequency_dip /= 100.0;
                genset.step_freq_dip_dict.Add(load_step.id, frequency_dip);

                if ((genset.max_freq_dip == null || genset.max_freq_dip < frequency_dip) && !stopDip) genset.max_freq_dip = frequency_dip;

               
                // The project's frequency-dip limit is compared with the value after the division
                // by 100.
                if (frequency_dip > project_settings.profile_requirements.frequency_dip)
                {
                    genset.generator_acceptance.accepted = false;
                    genset.generator_acceptance.exceeds_frequency_dip = true;
                    if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_FREQ_DIP"+"${0}".Replace("{0}", load_step.id.ToString());
                }

               
                // After the first step, the dip is raised by 20% of the previous step's cumulative
                // running kVA per genset, taken relative to base_kva. Example: 100 kVA, one genset
                // and base_kva 200 give 0.1, so the dip is multiplied by 1.1. The first step gets
                // no correction.
                double correctionFactor = 0.0;
                if (cumulStep != null)
                {
                    correctionFactor = cumulStep.cumulativePowerCalculationResult.RunningLoadCalculation.kVA.Value / genset.nb_gensets / genset.base_kva * 0.2;
                }
                double dividingkVALoadStepGenerator = load_step.powerCalculationResult.StartingLoadCalculation.kVA.Value / genset.nb_gensets / genset.starting_kva;
                // Unlike the frequency test, exactly 1.0 is still in range here. Above it, the
                // step gets a null voltage entry, fails the voltage dip and is skipped, which
                // leaves cumulStep unchanged.
                if (dividingkVALoadStepGenerator > 1.0) // on dépasse les bornes de calcul
                {
                    genset.step_voltage_dip_dict.Add(load_step.id, null);
                    genset.generator_acceptance.accepted = false;
                    genset.generator_acceptance.exceeds_voltage_dip = true;
                    genset.max_voltage_dip = null;
                    if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_VOLTAGE_DIP" + "${0}".Replace("{0}", load_step.id.ToString());
                    stopDip = true;
                    continue;
                }

                // Voltage dip uses the same polynomial shape with alt_X, a fixed 35 scale and the
                // correction, divides by 100, then adds the frequency dip times k_factor. Example:
                // fraction 0.4, alt_X = {1, 0, 0, 0}, no correction, a frequency dip of 0.1 and
                // k_factor 0.5 give 0.4 * 35 / 100 + 0.05 = 0.19.
                double voltage_dip = (genset.alt_X[3] * Math.Pow(dividingkVALoadStepGenerator, 4) +
                                        genset.alt_X[2] * Math.Pow(dividingkVALoadStepGenerator, 3) +
                                        genset.alt_X[1] * Math.Pow(dividingkVALoadStepGenerator, 2) +
                                        genset.alt_X[0] * dividingkVALoadStepGenerator) * 35.0 * (1.0 + correctionFactor);

                voltage_dip /= 100.0;
                voltage_dip += frequency_dip * genset.k_factor;
                genset.step_voltage_dip_dict.Add(load_step.id, voltage_dip);
                if ((genset.max_voltage_dip == null || genset.max_voltage_dip < voltage_dip) && !stopDip) genset.max_voltage_dip = voltage_dip;

                //Si on a des charges à dips contraints, on vérifie que ces valeurs ne sont pas dépassées
                //sinon on vérifie que la valeur du dip de tension standard n'est pas trop élevée
                if (load_step.overridenMaxVoltageDip != null && voltage_dip > load_step.overridenMaxVoltageDip.Voltage)
                {
                    // On sélectionne le dip ayant la valeur la plus basse
                    if (FinalCalculationResult.overridenMaxVoltage == null || FinalCalculationResult.overridenMaxVoltage.Voltage > load_step.overridenMaxVoltageDip.Voltage)
                    {
                        // FinalCalculationResult is shared by all generators, so
                        // overridenMaxVoltage ends up as the lowest exceeded load limit over every
                        // generator and step; the label carries the load name and the step id.
                        FinalCalculationResult.overridenMaxVoltage = new MaxVoltageDip(load_step.overridenMaxVoltageDip.Voltage,
                            string.Format("({0} - £" + "step" + "£{1})", load_step.overridenMaxVoltageDip.LoadName, load_step.id.ToString()));
                    }
                    // Exceeding a load's own limit rejects the generator; when that limit is not
                    // exceeded, the else branch below still applies the project voltage-dip limit.
                    genset.generator_acceptance.accepted = false;
                    genset.generator_acceptance.exceeds_voltage_dip = true;
                    if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_VOLTAGE_DIP" + "${0}".Replace("{0}", load_step.id.ToString());
                }
                else if (voltage_dip > projectVoltageDip)
                {
                    genset.generator_acceptance.accepted = false;
                    genset.generator_acceptance.exceeds_voltage_dip = true;
                    if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_VOLTAGE_DIP" + "${0}".Replace("{0}", load_step.id.ToString());
                }
                // Only steps that passed both range checks become the base for the next step's
                // correction.
                cumulStep = load_step;
            }
            // Harmonic distortion is computed cumulatively: each real step adds its loads to the
            // list, so a step's THD covers it and every earlier real step. The virtual step is
            // left out.
            List<ALoadInfos> generator_load_list = new List<ALoadInfos>();
            foreach (var actualStep in liste_steps.Where(x=>x.isVirtual == false))
            {
                generator_load_list.AddRange(actualStep.listeLoads);
                var step_hd = HarmonicCalculation.Calculate(project_settings, genset, generator_load_list, genset.nb_gensets);
                genset.step_vthd_dict.Add(actualStep.id, step_hd);
                // A stored maximum of 0 is treated like no value and is replaced.
                if (genset.max_vthd == null || genset.max_vthd == 0 || genset.max_vthd < step_hd) genset.max_vthd = step_hd;
                // Without a harmonic limit in the requirements, THD is recorded but never rejects.
                if (project_settings.profile_requirements.harmonic_distorsion != null)
                {
                    if (step_hd > project_settings.profile_requirements.harmonic_distorsion.Value)
                    {
                        genset.generator_acceptance.accepted = false;
                        genset.generator_acceptance.exceeds_voltage_harmonics = true;
                        if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_EXCEEDS_VTHD" + "${0}".Replace("{0}", actualStep.id.ToString());
                    }
                }
            }
            // Per-phase capacity is a third of derated kW for three-phase generators and half of
            // it otherwise. Example: 90 kW derated on a three-phase generator allows 30 kW per
            // phase per genset.
            var currentDerated = genset.phase == 3 ? genset.generator_derate.derated_kw / 3: genset.generator_derate.derated_kw / 2;

            // Phases are checked in the order C, B, A, so when several are overloaded and no
            // earlier reason exists, phase C is the one named.
            if (this.FinalCalculationResult.phase_C / genset.nb_gensets > currentDerated)
            {
                genset.generator_acceptance.accepted = false;
                genset.generator_acceptance.phase_overloaded = true;
                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_PHASE_OVERLOADED" + "${0}".Replace("{0}", "C");
            }
            if (this.FinalCalculationResult.phase_B / genset.nb_gensets > currentDerated)
            {
                genset.generator_acceptance.accepted = false;
                genset.generator_acceptance.phase_overloaded = true;
                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_PHASE_OVERLOADED" + "${0}".Replace("{0}", "B");
            }
            if (this.FinalCalculationResult.phase_A / genset.nb_gensets > currentDerated)
            {
                genset.generator_acceptance.accepted = false;
                genset.generator_acceptance.phase_overloaded = true;
                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) genset.generator_acceptance.reject_reason = "REJECT_REASON_PHASE_OVERLOADED" + "${0}".Replace("{0}", "A");
            }
            // Every elevator with a regenerative drive, in any step including the virtual one,
            // needs regen_KW of at least its own final_regenerative_drive_kw; each elevator is
            // checked alone, not summed with the others.
            foreach (var load_step in liste_steps)
            {
                foreach (ALoadInfos load_at_step in load_step.listeLoads)
                {
                    if (load_at_step.GetType().ToString().Equals("QuickSizeBO.ElevatorLoad"))
                    {
                        ElevatorLoad elevatorLoad = (ElevatorLoad)load_at_step;
                        if (elevatorLoad.regenerative_drive)
                        {
                            if (genset.regen_KW < elevatorLoad.final_regenerative_drive_kw)
                            {
                                genset.generator_acceptance.accepted = false;
                                genset.generator_acceptance.phase_overloaded = true;
                                if (String.IsNullOrEmpty(genset.generator_acceptance.reject_reason)) {
                                    genset.generator_acceptance.reject_reason = "REJECT_REASON_NOT_ENOUGH_REGEN_KW";
                                }
                            }
                        }
                    }
                }
            }
            // Dip durations are computed for every step from the same fractions as the dips:
            // freq_t_X and freq_t for frequency, alt_t_X and alt_t for voltage. They are only
            // stored, play no part in acceptance, and are not limited to fractions below 1.0.
            foreach (LoadStepModel load_step in liste_steps)
            {
                var time_freq_dip = (genset.freq_t_X[3] * Math.Pow((load_step.powerCalculationResult.StartingLoadCalculation.kW.Value / genset.nb_gensets / genset.base_freq_dip_kw),4) +
                    genset.freq_t_X[2] * Math.Pow((load_step.powerCalculationResult.StartingLoadCalculation.kW.Value / genset.nb_gensets / genset.base_freq_dip_kw),3) +
                    genset.freq_t_X[1] * Math.Pow((load_step.powerCalculationResult.StartingLoadCalculation.kW.Value / genset.nb_gensets / genset.base_freq_dip_kw),2) +
                    genset.freq_t_X[0] * (load_step.powerCalculationResult.StartingLoadCalculation.kW.Value / genset.nb_gensets / genset.base_freq_dip_kw))
                    * genset.freq_t;

                var time_alt_dip = (genset.alt_t_X[3] * Math.Pow((load_step.powerCalculationResult.StartingLoadCalculation.kVA.Value / genset.nb_gensets / genset.starting_kva), 4) +
                         genset.alt_t_X[2] * Math.Pow((load_step.powerCalculationResult.StartingLoadCalculation.kVA.Value / genset.nb_gensets / genset.starting_kva), 3) +
                         genset.alt_t_X[1] * Math.Pow((load_step.powerCalculationResult.StartingLoadCalculation.kVA.Value / genset.nb_gensets / genset.starting_kva), 2) +
                         genset.alt_t_X[0] * (load_step.powerCalculationResult.StartingLoadCalculation.kVA.Value / genset.nb_gensets / genset.starting_kva))
                         * genset.alt_t;

                genset.step_freq_time_dict.Add(load_step.id, time_freq_dip);
                genset.step_volt_time_dict.Add(load_step.id, time_alt_dip);
            }

            return;
        }
        /// <summary>
        /// Chooses, among accepted generators, the lowest model_kw, breaking ties by lower derated
        /// kW and then by alternator. The winner is flagged optimum and its reject_reason is
        /// overwritten with the optimum marker. Returns null when no generator was accepted.
        /// </summary>
        private GeneratorModel GetOptimumGenerator(List<GeneratorModel> listAcceptedGenerators)
        {
            if (listAcceptedGenerators.Count > 0)
            {
                GeneratorModel generator = listAcceptedGenerators
                    .OrderBy(x => x.model_kw).ThenBy(x => x.generator_derate.derated_kw).ThenBy(x => x.alternator).First();
                generator.generator_acceptance.optimum = true;
                generator.generator_acceptance.reject_reason = "OPTIMUM_GENERATOR";
                return generator;
            }
            return null;
        }
        /// <summary>
        /// Picks the lowest alternator temperature-rise class, from 80C up to 150C, whose kW rating
        /// covers the derated kW; a class with no rating is skipped. If no class covers it,
        /// calc_alt_temp_rise keeps whatever it already held. Example: derated 95 kW, an 80C rating
        /// of 90 and a 105C rating of 100 give 105C.
        /// </summary>
        private void CalculateAltTempRiseForGenerator(GeneratorModel generator)
        {
            // The null-conditional turns a null generator into a null value, so everything below
            // is skipped.
            double? deratedKw = generator?.generator_derate.derated_kw;
            if (deratedKw != null)
            {
                double? altTempRiseKw = generator.alt_temp_rise_80C;
                if (altTempRiseKw != null && deratedKw.Value <= altTempRiseKw.Value)
                {
                     generator.calc_alt_temp_rise = "80C";

                }
                else
                {
                    altTempRiseKw = generator.alt_temp_rise_105C;
                    if (altTempRiseKw != null && deratedKw.Value <= altTempRiseKw.Value)
                    {
                        generator.calc_alt_temp_rise = "105C";

                    }
                    else
                    {
                        altTempRiseKw = generator.alt_temp_rise_125C;
                        if (altTempRiseKw != null && deratedKw.Value <= altTempRiseKw.Value)
                        {
                            generator.calc_alt_temp_rise = "125C";

                        }
                        else
                        {
                            altTempRiseKw = generator.alt_temp_rise_130C;
                            if (altTempRiseKw != null && deratedKw.Value <= altTempRiseKw.Value)
                            {
                                generator.calc_alt_temp_rise = "130C";
                            }
                            else
                            {
                                altTempRiseKw = generator.alt_temp_rise_150C;
                                if (altTempRiseKw != null && deratedKw.Value <= altTempRiseKw.Value)
                                {
                                    generator.calc_alt_temp_rise = "150C";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same class selection as CalculateAltTempRiseForGenerator but compares against
        /// siteKw, which Calculation passes as the per-genset running load; a null siteKw leaves
        /// calc_alt_temp_rise_bis untouched.
        /// </summary>
        private void CalculateAltTempRiseBisForGenerator(GeneratorModel generator, double? siteKw)
        {
            if (siteKw != null)
            {
                if (generator.alt_temp_rise_80C != null && siteKw.Value <= generator.alt_temp_rise_80C.Value)
                {
                    generator.calc_alt_temp_rise_bis = "80C";
                }
                else if (generator.alt_temp_rise_105C != null && siteKw.Value <= generator.alt_temp_rise_105C.Value)
                {
                    generator.calc_alt_temp_rise_bis = "105C";
                }
                else if (generator.alt_temp_rise_125C != null && siteKw.Value <= generator.alt_temp_rise_125C.Value)
                {
                    generator.calc_alt_temp_rise_bis = "125C";
                }
                else if (generator.alt_temp_rise_130C != null && siteKw.Value <= generator.alt_temp_rise_130C.Value)
                {
                    generator.calc_alt_temp_rise_bis = "130C";
                }
                else if (generator.alt_temp_rise_150C != null && siteKw.Value <= generator.alt_temp_rise_150C.Value)
                {
                    generator.calc_alt_temp_rise_bis = "150C";
                }
            }
        }
    }
}
