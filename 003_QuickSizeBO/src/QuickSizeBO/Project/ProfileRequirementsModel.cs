/*
 * Requirement settings of a project profile. The dips are fractions and start at 0.35 for voltage
 * and 0.1 for frequency, harmonic_distorsion stays null until it is set, and the flags start
 * false. Clone is shallow, so iso_8528 is shared.
 */
using System;

namespace QuickSizeBO
{
    public class ProfileRequirementsModel : ICloneable
    {
        public int id { get; set; }
        public Iso8528Model iso_8528 { get; set; }
        /// <summary>
        /// Fractions (0.35 = 35 %)
        /// </summary>
        public double voltage_dip { get; set; }
        public double frequency_dip { get; set; }
        public double? harmonic_distorsion { get; set; }
        public bool seismic { get; set; }
        public bool ul_2200 { get; set; }
        public bool csa { get; set; }

        public ProfileRequirementsModel()
        {
            voltage_dip = 0.35;
            frequency_dip = 0.1;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
