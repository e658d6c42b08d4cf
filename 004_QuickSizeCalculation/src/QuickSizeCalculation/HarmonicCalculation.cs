/*
 * Estimates the combined voltage harmonic distortion that a set of loads produces on the
 * generators. Each load's harmonic current ratios are copied into fresh objects, with missing
 * values treated as 0 and UPS input filtering applied. The ratios are then weighted by that load's
 * running kVA share per generator. For each odd harmonic order, the summed currents are multiplied
 * by the generator's subtransient reactance and the order. The result is the root of the sum of
 * the squares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickSizeBO;
using System.Collections.ObjectModel;

namespace QuickSizeCalculation
{
    public static class HarmonicCalculation
    {
        public static double Calculate(ProjectModel project_settings, GeneratorModel genset, List<ALoadInfos> listeLoads, int nbGenset)
        {
            double combinedIHD = 0;
            double IC = 0;
            // Index 0 holds the fundamental and indices 1 to 9 hold harmonic orders 3 to 19,
            // matching nOrder.
            double[] I = new double[10];
            double[] IHD = new double[10];
            double thdsum = 0;
            int[] nOrder = { 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 };

            foreach (ALoadInfos l in listeLoads)
            {
                if (l.individual_current_harmonics == null)
                    l.individual_current_harmonics = new IndividualCurrentHarmonic[9];
                if (l.CurrentHarmonics == null)
                {
                    l.CurrentHarmonics = new ObservableCollection<IndividualCurrentHarmonic>(); // fix NULL CurrentHarmonics for UPS
                    for (int i = 0; i < 9; i++)
                    {
                        l.CurrentHarmonics.Add(null);
                    }
                }

                // New objects are built on every call, so the 0.6 filter below never compounds on
                // the load's CurrentHarmonics values. A list shorter than 9, or a null entry,
                // gives 0.
                for (int i = 0; i < 9; i++)
                {
                    IndividualCurrentHarmonic ich = new IndividualCurrentHarmonic(null);
                    ich.index = i;
                    ich.value = i >= l.CurrentHarmonics.Count || l.CurrentHarmonics[i] == null ? 0 : l.CurrentHarmonics[i].value ?? 0;
                    l.individual_current_harmonics[i] = ich;
                }
                // Calculate the filtered load IHD
                if (l.GetType().ToString().Equals("QuickSizeBO.UPSLoad"))
                {
                    UPSLoad ups = (UPSLoad)l;
                    if (ups.input_filtering == true)
                    {
                        foreach (var ich in ups.individual_current_harmonics)
                        {
                            if (ich != null)
                                ich.value = ich.value * 0.6;
                        }
                    }
                }

               

                // The load's per-generator share of the generator's base kVA, assuming the running
                // kVA has a value.
                double rlA = l.calculation_result.RunningLoadCalculation.kVA.Value / nbGenset / genset.base_kva; // rated load A
                IC = IC + rlA;
                double[] weightedIHD = new double[10];

                for (int i = 0; i < 10; i++)
                {
                    if (i == 0)
                        weightedIHD[i] = rlA;
                    else
                        weightedIHD[i] = rlA * l.individual_current_harmonics[i - 1].value.Value;

                    I[i] = I[i] + weightedIHD[i]; //additional amps from each load, does not take into account fractional harmonics
                }
            }

            for (var h = 0; h < 10; h++)
            {
                // With no loads IC stays 0, so normalization is skipped and every term stays 0.
                if (IC > 0)
                    I[h] = I[h] / IC; /// normalized to one
                if (h == 0)
                    IHD[h] = 0;
                else
                {
                    // Multiplying by IC undoes the normalization, so this is the reactance times
                    // the order times the summed weighted current for that order.
                    IHD[h] = genset.sub_trans_react * nOrder[h] * I[h] * IC; // per harmonic value, does not take into account fractional harmonics
                    IHD[h] = Math.Pow(IHD[h], 2);
                    thdsum = thdsum + IHD[h];
                }
            }

            combinedIHD = Math.Sqrt(thdsum); // account for harmonic cancelation through the root of the sum of the squares

            return combinedIHD;
        }
    }
}
