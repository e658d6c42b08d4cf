/*
 * Sizes a fuel supply pipe by trying eleven standard diameters from smallest to largest and
 * picking the smallest one whose computed pressure drop stays within the allowed drop. Calculation
 * copies the model's inputs into fields, and every helper reads those fields, so the helpers only
 * give meaningful results after Calculation has loaded them. For each diameter, the drop is the
 * sum of straight-pipe friction, fitting losses and an inlet expansion or contraction loss, all
 * scaled by the gas density. Per-diameter drops are cached by index in a dictionary and read back
 * for whichever diameter is finally chosen.
 */
using QuickSizeBO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuickSizeCalculation
{
    public class FuelLineSizingCalculator
    {
        // inlet pipe diameter in inches
        private double fuel_inlet_diameter;
        private double inlet_fuel_pressure;
        private double fuel_consumption;
        /// <summary>
        /// Length is taken in feet: CalculateHeadLoss multiplies it by 12 and by 25.4 to get
        /// millimetres.
        /// </summary>
        private double pipe_lenght;
        /// <summary>
        /// Fitting counts; each one is multiplied by its own loss factor in
        /// CalculateTotalCircumference.
        /// </summary>
        private int qte_90_normal_bend;
        private int qte_90_long_bend;
        private int qte_45_normal_bend;
        private int qte_180_normal_bend;
        private int qte_tees_line_flow;
        private int qte_tees_branch_flow;
        private int qte_union;
        private int qte_globe_valves;
        private int qte_angle_valves;
        private int qte_ball_valves;
        private int qte_gate_valves;
        private double fuel_supply_inlet_pressure;
        private GasType gas_type;

        // inches
        private double[] pipe_diameter_in = new double[11] { 0.5, 0.75, 1, 1.25, 1.5, 2, 2.5, 3, 4, 6, 8 };
        // mm
        private double[] pipe_diameter_mm = new double[11] { 12.7, 19.05, 25.4, 31.75, 38.1, 51, 64, 76, 102, 152, 203 };

        /// <summary>
        /// Maps a diameter index to its drop in kPa, inches of water and inches of mercury. Entries
        /// are overwritten by index on each call, so one instance keeps only the last run's values.
        /// </summary>
        private Dictionary<int, double[]> total_system_pressure_drop_result = new Dictionary<int, double[]>();
        /// <summary>
        /// Must match the length of both diameter arrays, which are parallel by index.
        /// </summary>
        private int nbDiametersStep = 11;
        /// <summary>
        /// Roughness is divided by the diameter in mm, so this is in mm as well.
        /// </summary>
        private double surface_roughness = 0.26;
        /// <summary>
        /// Added to 273 to give Kelvin in CalculateDensityOfAir.
        /// </summary>
        private double ambiant_temperature = 25;

        public void Calculation(FuelLineSizingCalculatorModel calculationModel)
        {
            fuel_inlet_diameter = Convert.ToDouble(calculationModel.fuel_inlet_diameter.value);
            inlet_fuel_pressure = Convert.ToDouble(calculationModel.inlet_fuel_pressure.value);
            fuel_consumption = calculationModel.UnconvertedFuelConsumption;
            pipe_lenght = Convert.ToDouble(calculationModel.pipe_lenght.value);
            qte_90_normal_bend = Convert.ToInt32(calculationModel.qte_90_normal_bends.value);
            qte_90_long_bend = Convert.ToInt32(calculationModel.qte_90_long_bends.value);
            qte_45_normal_bend = Convert.ToInt32(calculationModel.qte_45_normal_bends.value);
            qte_180_normal_bend = Convert.ToInt32(calculationModel.qte_180_normal_bends.value);
            qte_tees_line_flow = Convert.ToInt32(calculationModel.qte_tees_line_flow.value);
            qte_tees_branch_flow = Convert.ToInt32(calculationModel.qte_tees_branch_flow.value);
            qte_union = Convert.ToInt32(calculationModel.qte_union.value);
            qte_globe_valves = Convert.ToInt32(calculationModel.qte_globe_valves.value);
            qte_angle_valves = Convert.ToInt32(calculationModel.qte_angle_valves.value);
            qte_ball_valves = Convert.ToInt32(calculationModel.qte_ball_valves.value);
            qte_gate_valves = Convert.ToInt32(calculationModel.qte_gate_valves.value);
            fuel_supply_inlet_pressure = Convert.ToDouble(calculationModel.supply_fuel_pressure.value);
            gas_type = calculationModel.gas_type;

            // Each entry is the margin (allowed drop minus computed drop) for the same index in
            // the diameter arrays; a value of zero or more means that diameter is acceptable.
            double[] total_pressure_result = new double[nbDiametersStep];
            for (int z = 0; z < nbDiametersStep; z++)
            {
                total_pressure_result[z] = CalculateUknownValue(pipe_diameter_mm[z], z);
            }

            // Margins of exactly zero count as acceptable.
            var total_pressure_result_filtered_by_positive_number = total_pressure_result.Where(x => x >= 0).ToArray();
            int index_recommanded_result;
            if (total_pressure_result_filtered_by_positive_number.Count() > 0)
                index_recommanded_result = Array.IndexOf(total_pressure_result, total_pressure_result.Where(x => x >= 0).Min());
            else
                index_recommanded_result = Array.IndexOf(total_pressure_result, total_pressure_result.Last());

            // Because diameters rise with the index, the first non-negative margin belongs to the
            // smallest diameter that is adequate.
            if (total_pressure_result_filtered_by_positive_number.Count() > 0)
            {
                // get the index of the first positive number in the result
                index_recommanded_result = Array.IndexOf(total_pressure_result, total_pressure_result.Where(x => x >= 0).First());
                // we make sure that this diameter is greater than the inlet fuel diameter, if not we choose the lower
                // diameter unitl we got the minimal size greater than the fuel inlet diameter
                GetMinValueUpperToFuelInlineDiameter(ref index_recommanded_result);

                // The drops reported come from the dictionary at the final index, which may have
                // been raised past the first acceptable one; that index's drops were also filled
                // in by the loop.
                calculationModel.minimum_size_pipe = new PropertyModel
                {
                    value = pipe_diameter_in[index_recommanded_result]
                };

                calculationModel.total_system_pressure_drop_kpa = new PropertyModel
                {
                    value = total_system_pressure_drop_result[index_recommanded_result][0]
                };
                calculationModel.total_system_pressure_drop_h2o = new PropertyModel
                {
                    value = total_system_pressure_drop_result[index_recommanded_result][1]
                };
                calculationModel.total_system_pressure_drop_hg = new PropertyModel
                {
                    value = total_system_pressure_drop_result[index_recommanded_result][2]
                };
            }
            else
            {
                // No diameter up to 8 in keeps the drop within the limit, so all four outputs are
                // cleared to null.
                calculationModel.minimum_size_pipe = new PropertyModel
                {
                    value = null
                };

                calculationModel.total_system_pressure_drop_kpa = new PropertyModel
                {
                    value = null
                };
                calculationModel.total_system_pressure_drop_h2o = new PropertyModel
                {
                    value = null
                };
                calculationModel.total_system_pressure_drop_hg = new PropertyModel
                {
                    value = null
                };
            }
        }

        /// <summary>
        /// Steps the index up one size at a time until the diameter in inches is at least the fuel
        /// inlet diameter, or until the last (8 in) size is reached. For example, with a first
        /// acceptable size of 1 in (index 2) and a 1.5 in inlet, the index moves from 2 to 3 to 4.
        /// </summary>
        private void GetMinValueUpperToFuelInlineDiameter(ref int recommandedIndex)
        {
            double diameterInch = pipe_diameter_in[recommandedIndex];
            if (diameterInch < fuel_inlet_diameter && recommandedIndex < (pipe_diameter_in.Length - 1))
            {
                recommandedIndex = recommandedIndex + 1;
                GetMinValueUpperToFuelInlineDiameter(ref recommandedIndex);
            }
        }

        // finding the appropriate diameter 
        // the margin (maximalPressureDrop - totalPressureDrop) is returned
        private double CalculateUknownValue(double initial_diameter_mm, int index)
        {
            double totalPressureDrop = CalculateTotalSystemPressureDrop(initial_diameter_mm);
            double totalPressureDropKpa = totalPressureDrop;
            // Uses the factors for converting kPa to inches of water (about 4.015) and to inches
            // of mercury (about 0.295).
            double totalPressureDropH2o = totalPressureDropKpa * 4.01474213311;
            double totalPressureDropHg = totalPressureDropKpa * 0.295;
            double[] total_system_pressure_drop_result_arr = new double[3] { totalPressureDropKpa, totalPressureDropH2o, totalPressureDropHg };
            total_system_pressure_drop_result[index] = total_system_pressure_drop_result_arr;

            // The allowed drop depends only on the input pressures, so it is the same for every
            // diameter.
            double maximalPressureDrop = CalculateMaximumPressureDropAllowed();
            return (maximalPressureDrop - totalPressureDrop);
        }

        private double CalculateTotalSystemPressureDrop(double initial_diameter_mm)
        {
            double headLoss = CalculateHeadLoss(initial_diameter_mm);
            double airDensity = CalculateDensityOfAir();
            double totalCircumference = CalculateTotalCircumference(initial_diameter_mm);
            double totalExpansion = CalculateTotalExpansion(initial_diameter_mm);

            // Density times the summed losses (each velocity squared over 2), divided by 1000;
            // CalculateUknownValue treats the result as kPa.
            return airDensity * (headLoss + totalCircumference + totalExpansion) / 1000;
        }

        private double CalculateHeadLoss(double initial_diameter_mm)
        {
            double frictionFactor = CalculateFrictionFactor(initial_diameter_mm);
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);

            // Friction factor times length over diameter times velocity squared over 2; both
            // length and diameter are in mm, so their ratio has no unit.
            return frictionFactor * ((pipe_lenght * 12 * 25.4 / initial_diameter_mm) * (Math.Pow(averageVelocity, 2) / 2));
        }

        private double CalculateFrictionFactor(double initial_diameter_mm)
        {
            double relativeRoughness = CalculateRelativeRoughness(initial_diameter_mm);
            double reynoldsNumber = CalculateReynoldsNumber(initial_diameter_mm);
            double initialGuess = CalculateInitialGuess(initial_diameter_mm);
            // Applies the Colebrook equation once, seeded with the explicit estimate from
            // CalculateInitialGuess, instead of iterating until it converges.
            return Math.Pow(-1.0 / (2.0 * Math.Log10(relativeRoughness / 3.7 + 2.51 / (reynoldsNumber * Math.Sqrt(initialGuess)))), 2);
        }

        private double CalculateReynoldsNumber(double initial_diameter_mm)
        {
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            double dynmaicViscosity = CalculateDynamicViscocity();
            double airDensity = CalculateDensityOfAir();

            // The diameter is divided by 1000 to convert mm to metres, matching the velocity in
            // metres per second.
            return airDensity * averageVelocity * (initial_diameter_mm / 1000) / dynmaicViscosity;
        }

        private double CalculateAverageVelocity(double initial_diameter_mm)
        {
            // Divides consumption by 3600 (per hour to per second), then by the pipe's
            // cross-section area in square metres.
            return fuel_consumption / 3600 / ((Math.PI / 4) * Math.Pow(initial_diameter_mm / 1000, 2));
        }

        private double CalculateRelativeRoughness(double initial_diameter_mm)
        {
            return surface_roughness / initial_diameter_mm;
        }

        private double CalculateInitialGuess(double initial_diameter_mm)
        {
            double reynoldsNumber = CalculateReynoldsNumber(initial_diameter_mm);
            double relativeRoughness = CalculateRelativeRoughness(initial_diameter_mm);

            // Gives an explicit friction factor estimate from roughness and Reynolds number, which
            // seeds the single Colebrook step.
            return 0.25 * Math.Pow(Math.Log10(relativeRoughness / 3.7 + 5.74 / (Math.Pow(reynoldsNumber, 0.9))), -2);
        }

        /// <summary>
        /// Each fitting type adds its count times its loss factor times velocity squared over 2.
        /// For example, two 90° normal bends at 10 m/s add 2 × 1.5 × 50 = 150.
        /// </summary>
        private double CalculateTotalCircumference(double initial_diameter_mm)
        {
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            double total_90_normal_bend = CalculateTotalAngle(qte_90_normal_bend, 1.5, averageVelocity);
            double total_90_long_bend = CalculateTotalAngle(qte_90_long_bend, 0.7, averageVelocity);
            double total_45_normal_bend = CalculateTotalAngle(qte_45_normal_bend, 0.4, averageVelocity);
            double total_180_normal_bend = CalculateTotalAngle(qte_180_normal_bend, 1.5, averageVelocity);
            double total_tees_line_flow = CalculateTotalAngle(qte_tees_line_flow, 0.9, averageVelocity);
            double total_tees_branch_flow = CalculateTotalAngle(qte_tees_branch_flow, 2, averageVelocity);
            double total_union = CalculateTotalAngle(qte_union, 0.08, averageVelocity);
            double total_globe_valves = CalculateTotalAngle(qte_globe_valves, 10, averageVelocity); ;
            double total_angle_valves = CalculateTotalAngle(qte_angle_valves, 2, averageVelocity);
            double total_ball_valves = CalculateTotalAngle(qte_ball_valves, 0.05, averageVelocity);
            double total_gate_valves = CalculateTotalAngle(qte_gate_valves, 0.15, averageVelocity);

            return total_90_normal_bend + total_90_long_bend + total_45_normal_bend + total_180_normal_bend + total_tees_line_flow
                + total_tees_branch_flow + total_union + total_globe_valves + total_angle_valves + total_ball_valves + total_gate_valves;
        }

        private double CalculateTotalAngle(int qte, double factor, double averageVelocity)
        {
            return qte * (factor * (Math.Pow(averageVelocity, 2) / 2));
        }

        /// <summary>
        /// Compares the pipe with the fuel inlet, converting the inlet diameter from inches to mm.
        /// The ratio is the smaller area over the larger area, so it is at most 1.
        /// </summary>
        private double CalculateTotalExpansion(double initial_diameter_mm)
        {
            double averageVelocity = CalculateAverageVelocity(initial_diameter_mm);
            double ratio;
            if (initial_diameter_mm > (fuel_inlet_diameter * 25.4))
                ratio = Math.Pow(fuel_inlet_diameter * 25.4, 2) / Math.Pow(initial_diameter_mm, 2);
            else
                ratio = Math.Pow(initial_diameter_mm, 2) / Math.Pow(fuel_inlet_diameter * 25.4, 2);

            double expansion;
            // If the inlet is larger, the loss is a contraction, 0.5 × cos(π/2 × ratio). Otherwise
            // it is an expansion, (ratio − 1)². With equal diameters the ratio is 1, which gives a
            // loss of 0.
            if ((fuel_inlet_diameter * 25.4) > initial_diameter_mm)
                expansion = 0.5 * Math.Cos((Math.PI / 2) * ratio);
            else
                expansion = Math.Pow(ratio - 1, 2);

            return expansion * Math.Pow(averageVelocity, 2) / 2;
        }

        private double CalculateMaximumPressureDropAllowed()
        {
            double totalBackPressureAllowed = CalculateTotalAllowableBackpressure();
            // Allows 80% of the available pressure difference; the factor 0.24884 converts inches
            // of water to kPa so the limit can be compared with the kPa drop.
            return totalBackPressureAllowed * 0.8 * 0.24884;
        }

        private double CalculateTotalAllowableBackpressure()
        {
            // If the supply pressure is not above the inlet pressure, this is zero or negative, so
            // every margin is negative and no size is recommended.
            return fuel_supply_inlet_pressure - inlet_fuel_pressure;
        }

        private double CalculateDensityOfAir()
        {
            /*
            absolute pressure in Pa
            Gas constant in KJ/(KG.K)
            Temperature in Kelvin */
            return 101325 / (gas_type.individual_gas_constant * (ambiant_temperature + 273));
        }

        /// <summary>
        /// The viscosity comes straight from the gas type and is used only by the Reynolds number.
        /// </summary>
        private double CalculateDynamicViscocity()
        {
            return gas_type.dynamic_viscosity;
        }
    }
}
