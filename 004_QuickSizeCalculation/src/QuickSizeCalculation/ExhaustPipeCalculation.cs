/*
 * Sizes an exhaust pipe by trying 17 standard diameters, smallest first, and picking the first
 * whose estimated back pressure stays within 80% of the allowed maximum. Calculation copies the
 * model's inputs into fields, because every loss helper reads those fields rather than taking
 * parameters. For each diameter, CalculateUknownValue adds the silencer drop to the friction,
 * fitting, flex and transition losses, and caches the kPa, water and mercury figures by table
 * index. The chosen index is then moved up until the pipe is no smaller than the engine outlet.
 * The cached figures at that index are written back to the model, or nulls if no diameter fits.
 */
using QuickSizeBO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace QuickSizeCalculation
{
    public class ExhaustPipeCalculation
    {
        #region declaration of variables
        /// <summary>
        /// engine_exhaust_outlet and silencer_inlet are in inches:
        /// GetMinValueUpperToEngineExhaustOutlet compares them with pipe_diameter_in, and
        /// CalculateTotalExpansion multiplies them by 25.4 to compare them with millimetre
        /// diameters.
        /// </summary>
        private double engine_exhaust_outlet;
        private double silencer_inlet;
        private double exhaust_flow;
        private double exhaust_temp;
        private double max_allowable_back_pressure;
        private double silencer_pressure_drop_kpa;
        private double flex_lenght;
        /// <summary>
        /// CalculateHeadLoss multiplies pipe_lenght by 12 and 25.4, treating it as feet turned into
        /// millimetres; flex_lenght is divided by the millimetre diameter as it stands.
        /// </summary>
        private double pipe_lenght;
        /// <summary>
        /// Bend counts per kind; CalculateTotalCircumference multiplies each one by its own
        /// equivalent-length factor.
        /// </summary>
        private int qte_90_normal_bend;
        private int qte_90_long_bend;
        private int qte_90_mitered_bend;
        private int qte_45_normal_bend;
        private int qte_45_long_bend;
        private int qte_45_mitered_bend;
        private int qte_180_normal_bend;
        #endregion



        /// <summary>
        /// Each call replaces every input field and overwrites the cached results for all 17
        /// indexes before anything is read back.
        /// </summary>
        public void Calculation(ExhaustPipeSizingCalculatorModel calculationModel)
        {
            engine_exhaust_outlet = Convert.ToDouble(calculationModel.engine_exhaust_outlet.value);
            silencer_inlet = Convert.ToDouble(calculationModel.silencer_inlet.value);
            exhaust_flow = calculationModel.UnconvertedExhaustFlowRated;
            exhaust_temp = calculationModel.UnconvertedExhaustTempRated;
            max_allowable_back_pressure = calculationModel.UnconvertedMaxAllowableBackPressure;
            silencer_pressure_drop_kpa = calculationModel.UnconvertedSilencerBackPressure;
            flex_lenght = calculationModel.UnconvertedFlexLenght;
            pipe_lenght = Convert.ToDouble(calculationModel.pipe_lenght.value);
            qte_90_normal_bend = Convert.ToInt32(calculationModel.qte_90_normal_bends.value);
            qte_90_long_bend = Convert.ToInt32(calculationModel.qte_90_long_bends.value);
            qte_90_mitered_bend = Convert.ToInt32(calculationModel.qte_90_mitered_bends.value);
            qte_45_normal_bend = Convert.ToInt32(calculationModel.qte_45_normal_bends.value);
            qte_45_long_bend = Convert.ToInt32(calculationModel.qte_45_long_bends.value);
            qte_45_mitered_bend = Convert.ToInt32(calculationModel.qte_45_mitered_bends.value);
            qte_180_normal_bend = Convert.ToInt32(calculationModel.qte_180_normal_bends.value);

            // The loop fills total_system_pressure_drop_result for every index, so whatever index
            // the outlet check later moves to already has an entry.
            double[] unknownValues = new double[nbDiametersStep];
            Debug.WriteLine(string.Format("Values for {0} exhaust flow :", exhaust_flow));
            for (int i = 0; i < nbDiametersStep; i++)
            {
                unknownValues[i] = CalculateUknownValue(pipe_diameter_mm[i], i);
                Debug.WriteLine(unknownValues[i]);
            }

            // A margin of exactly 0 counts as fitting: the drop then equals the 80% budget.
            double[] positiveValues = unknownValues.Where(x => x >= 0).ToArray();

            if (positiveValues.Count() > 0)
            {
                // Takes the first fitting diameter in table order, which is the smallest because
                // the tables are ascending; IndexOf returns the first occurrence of that value, so
                // the index matches.
                int index = Array.IndexOf(unknownValues, unknownValues.Where(x => x >= 0).First());
                GetMinValueUpperToEngineExhaustOutlet(ref index);
                // Each result array holds [kPa, inches of water, inches of mercury], in the order
                // CalculateUknownValue builds it.
                calculationModel.minimum_size_pipe = new PropertyModel { value = pipe_diameter_in[index] };
                calculationModel.total_system_pressure_drop_kpa = new PropertyModel { value = total_system_pressure_drop_result[index][0] };
                calculationModel.total_system_pressure_drop_h2o = new PropertyModel { value = total_system_pressure_drop_result[index][1] };
                calculationModel.total_system_pressure_drop_hg = new PropertyModel { value = total_system_pressure_drop_result[index][2] };
            } else
            {
                // No diameter, not even 26 in, meets the budget, so all four outputs become
                // PropertyModels with null values.
                calculationModel.minimum_size_pipe = new PropertyModel { value = null };
                calculationModel.total_system_pressure_drop_kpa = new PropertyModel { value = null };
                calculationModel.total_system_pressure_drop_h2o = new PropertyModel { value = null };
                calculationModel.total_system_pressure_drop_hg = new PropertyModel { value = null };
            }
        }

        /// <summary>
        /// Recursively steps the index up while the pipe is smaller than the engine outlet,
        /// stopping at the last entry. Example: index 0 (2 in) with a 3.5 in outlet moves past 2.5
        /// and 3 and stops at index 3 (3.5 in), since 3.5 &lt; 3.5 is false.
        /// </summary>
        private void GetMinValueUpperToEngineExhaustOutlet(ref int recommandedIndex)
        {
            double pipeDiameter = pipe_diameter_in[recommandedIndex];
            if (pipeDiameter < engine_exhaust_outlet && recommandedIndex < pipe_diameter_in.Length-1)
            {
                recommandedIndex++;
                GetMinValueUpperToEngineExhaustOutlet(ref recommandedIndex);
            }
        }

        /// <summary>
        /// Parallel tables: pipe_diameter_in[i] is the reported size and pipe_diameter_mm[i] the
        /// size used in the loss equations; nbDiametersStep must equal their length, 17.
        /// </summary>
        private double[] pipe_diameter_in = { 2, 2.5, 3, 3.5, 4, 5, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26 };
        private int[] pipe_diameter_mm = { 51, 64, 77, 89, 102, 127, 153, 204, 254, 305, 356, 406, 457, 508, 559, 610, 660 };
        private int nbDiametersStep = 17;
        private Dictionary<int, double[]> total_system_pressure_drop_result = new Dictionary<int, double[]>();
        /// <summary>
        /// Absolute roughness in millimetres, since CalculateRelativeRoughness divides it by the
        /// diameter in mm.
        /// </summary>
        private double surface_roughness = 0.0337590698465164;

        /// <summary>
        /// Returns the margin: 80% of the maximum allowable back pressure minus the total drop,
        /// both in kPa. Example: 10 kPa allowed and a 6.5 kPa drop give 8 − 6.5 = 1.5, so the
        /// diameter fits.
        /// </summary>
        private double CalculateUknownValue(double initial_diameter_mm, int index)
        {
            double total_system_pressure_drop_kpa = CalculateTotalSystemPressureDrop(initial_diameter_mm);
            double total_system_pressure_drop_english_unit = total_system_pressure_drop_kpa;
            // Scales the kPa value to inches of water and inches of mercury; Calculation reads the
            // array as [0], [1], [2] in this order.
            double total_system_pressure_drop_h2o = total_system_pressure_drop_english_unit * 4.01474213311;
            double total_system_pressure_drop_hg = total_system_pressure_drop_english_unit * 0.295;
            double[] total_system_pressure_drop = { total_system_pressure_drop_english_unit, total_system_pressure_drop_h2o, total_system_pressure_drop_hg };
            total_system_pressure_drop_result[index] = total_system_pressure_drop;
            double maximumPressureDropAllowed = CalculateMaximumPressureDropAllowed();
            return maximumPressureDropAllowed - total_system_pressure_drop_kpa;
        }

        private double CalculateTotalSystemPressureDrop(double initial_diameter_mm)
        {
            double headLoss = CalculateHeadLoss(initial_diameter_mm);
            double densityOfAir = CalculateDensityOfAir();
            double totalCircumference = CalculateTotalCircumference(initial_diameter_mm);
            double totalExpansion = CalculateTotalExpansion(initial_diameter_mm);
            // The helper terms are per unit mass (coefficient × v²/2, in m²/s²). Multiplying by
            // density gives Pa, and dividing by 1000 gives kPa, to which the silencer drop,
            // already in kPa, is added.
            return silencer_pressure_drop_kpa + densityOfAir * (headLoss + totalCircumference + totalExpansion) / 1000;
        }

        private double CalculateHeadLoss(double initial_diameter_mm)
        {
            double frictionFactor = CalculateFrictionFactor(initial_diameter_mm);
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            // Darcy–Weisbach f × (L/D) × v²/2, with L converted from feet to mm so that L/D is
            // dimensionless.
            return frictionFactor * ((pipe_lenght * 12 * 25.4 / initial_diameter_mm) * (Math.Pow(averageVelocity, 2) / 2));
        }

        /// <summary>
        /// One fixed-point step of the Colebrook–White equation, seeded with the Swamee–Jain
        /// estimate; squaring −1/(2·log10(...)) turns 1/√f back into f.
        /// </summary>
        private double CalculateFrictionFactor(double initial_diameter_mm)
        {
            double relativeRoughness = CalculateRelativeRoughness(initial_diameter_mm);
            double reynoldsNumber = CalculateReynoldsNumber(initial_diameter_mm);
            double initialGuess = CalculateInitialGuess(initial_diameter_mm);
            return Math.Pow(((-1) / (2 * Math.Log10((relativeRoughness / 3.7) + (2.51 / (reynoldsNumber * Math.Sqrt(initialGuess)))))), 2);
        }

        private double CalculateReynoldsNumber(double initial_diameter_mm)
        {
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            double dynamicViscocity = CalculateDynamicViscocity();
            double densityOfAir = CalculateDensityOfAir();
            // The diameter goes from mm to m, so Re is dimensionless with density in kg/m³,
            // velocity in m/s and viscosity in Pa·s.
            return densityOfAir * averageVelocity * (initial_diameter_mm / 1000) / dynamicViscocity;
        }

        private double CalculateAverageVelocity(double initial_diameter_mm)
        {
            // Takes flow in m³/min (÷60) and area in m², giving m/s. Example: 10 m³/min through
            // 102 mm gives 0.1667 / 0.008171 ≈ 20.4 m/s.
            return (exhaust_flow / 60) / (Math.PI / 4 * Math.Pow(initial_diameter_mm / 1000, 2));
        }

        private double CalculateRelativeRoughness(double initial_diameter_mm)
        {
            return surface_roughness / initial_diameter_mm;
        }

        private double CalculateInitialGuess(double initial_diameter_mm)
        {
            double reynoldsNumber = CalculateReynoldsNumber(initial_diameter_mm);
            double relativeRoughness = CalculateRelativeRoughness(initial_diameter_mm);
            // Swamee–Jain explicit approximation: 0.25 / log10(ε/3.7D + 5.74/Re^0.9)².
            return 0.25 * Math.Pow(Math.Log10((relativeRoughness / 3.7) + (5.74 / Math.Pow(reynoldsNumber, 0.9))), -2);
        }

        /// <summary>
        /// Sums fitting losses, meaning bends plus flex, each as friction factor × equivalent
        /// length × v²/2.
        /// </summary>
        private double CalculateTotalCircumference(double initial_diameter_mm)
        {
            double frictionFactor = CalculateFrictionFactor(initial_diameter_mm);
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            // Flex counts as twice its length-to-diameter ratio.
            double flexLenght = 2 * (this.flex_lenght / initial_diameter_mm);
            double pressureDropOn90NormalBend = CalculateTotalAngle(qte_90_normal_bend, 30, frictionFactor, averageVelocity);
            double pressureDropOn90LongBend = CalculateTotalAngle(qte_90_long_bend, 23, frictionFactor, averageVelocity);
            double pressureDropOn90MiteredBend = CalculateTotalAngle(qte_90_mitered_bend, 60, frictionFactor, averageVelocity);
            double pressureDropOn45NormalBend = CalculateTotalAngle(qte_45_normal_bend, 16, frictionFactor, averageVelocity);
            double pressureDropOn45LongBend = CalculateTotalAngle(qte_45_long_bend, 12, frictionFactor, averageVelocity);
            double pressureDropOn45MiteredBend = CalculateTotalAngle(qte_45_mitered_bend, 15, frictionFactor, averageVelocity);
            double pressureDropOn180NormalBend = CalculateTotalAngle(qte_180_normal_bend, 50, frictionFactor, averageVelocity);
            double pressureDropOnFlex = frictionFactor * flexLenght * Math.Pow(averageVelocity, 2) / 2;
            return pressureDropOn90NormalBend + pressureDropOn90LongBend + pressureDropOn90MiteredBend +
                    pressureDropOn45NormalBend + pressureDropOn45LongBend + pressureDropOn45MiteredBend +
                    pressureDropOn180NormalBend + pressureDropOnFlex;
        }

        /// <summary>
        /// Loss for qte bends of one kind, where factor is the equivalent length in diameters; a
        /// qte of 0 gives 0.
        /// </summary>
        private double CalculateTotalAngle(int qte, int factor, double frictionFactor, double averageVelocity)
        {
            return qte * (frictionFactor * factor) * Math.Pow(averageVelocity, 2) / 2;
        }

        /// <summary>
        /// Losses at the engine outlet → pipe and pipe → silencer inlet transitions, both using the
        /// pipe velocity. Each area ratio is the smaller area over the larger, so it is at most 1.
        /// A contraction uses 0.5·cos(π/2·ratio) and an expansion uses (ratio − 1)². Example: a 4
        /// in outlet (101.6 mm) into a 153 mm pipe gives ratio 0.441 and a coefficient of about
        /// 0.312. Equal sizes give a coefficient of practically 0.
        /// </summary>
        private double CalculateTotalExpansion(double initial_diameter_mm)
        {
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            double expansionRatio;
            if (initial_diameter_mm > engine_exhaust_outlet * 25.4)
            {
                expansionRatio = Math.Pow(engine_exhaust_outlet * 25.4, 2) / Math.Pow(initial_diameter_mm, 2);
            } else
            {
                expansionRatio = Math.Pow(initial_diameter_mm, 2) / Math.Pow(engine_exhaust_outlet * 25.4, 2);
            }

            double firstPressureDropRatio;
            if (engine_exhaust_outlet * 25.4 > initial_diameter_mm)
            {
                firstPressureDropRatio = 0.5 * Math.Cos((Math.PI / 2) * expansionRatio);
            } else
            {
                firstPressureDropRatio = Math.Pow(expansionRatio - 1, 2);
            }
            double pressureDropOnFirstTransitionSection = firstPressureDropRatio * Math.Pow(averageVelocity, 2) / 2;

            double secondExpansionRatio;
            if (initial_diameter_mm > silencer_inlet * 25.4)
            {
                secondExpansionRatio = Math.Pow(silencer_inlet * 25.4, 2) / Math.Pow(initial_diameter_mm, 2);
            }
            else
            {
                secondExpansionRatio = Math.Pow(initial_diameter_mm, 2) / Math.Pow(silencer_inlet * 25.4, 2);
            }

            double secondPressureDropRatio;
            if (silencer_inlet * 25.4 > initial_diameter_mm)
            {
                secondPressureDropRatio = Math.Pow(secondExpansionRatio - 1, 2);
            } else
            {
                secondPressureDropRatio = 0.5 * Math.Cos((Math.PI / 2) * secondExpansionRatio);
            }
            double pressureDropOnSecondTransitionSection = secondPressureDropRatio * Math.Pow(averageVelocity, 2) / 2;

            return pressureDropOnFirstTransitionSection + pressureDropOnSecondTransitionSection;
        }

        private double CalculateDensityOfAir()
        {
            // Ideal-gas density at 101325 Pa with R = 287.058 J/(kg·K), taking exhaust_temp in °C.
            // Example: 400 °C gives 101325 / (287.058 × 673) ≈ 0.5245 kg/m³.
            return 101325 / (287.058 * (exhaust_temp + 273));
        }

        private double CalculateMaximumPressureDropAllowed()
        {
            // Only 80% of the allowed back pressure is used as the budget.
            return max_allowable_back_pressure * 0.8;
        }

        private double CalculateDynamicViscocity()
        {
            // Sutherland's law for air (1.458e-6, S = 110.4 K), giving Pa·s, with °C converted to
            // kelvin by adding 273.
            return 1.458 * Math.Pow(10, -6) * (Math.Pow(exhaust_temp + 273, 1.5)) / (exhaust_temp + 273 + 110.4);
        }
    }
}
