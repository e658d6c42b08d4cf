/*
 * Plain motor lookups: rows of the motor table with ratings and factors, NEMA code letters with
 * their locked-rotor kVA per HP, and the starting method, VFD and single-phase types that IMotor
 * exposes.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// One row of the motor table
    /// </summary>
    public class MotorDataModel
    {
        public double hp { get; set; }
        public double running_kw { get; set; }
        public double running_kva { get; set; }
        public double efficiency { get; set; }
        public double rpf { get; set; }
        public double spf { get; set; }
        public double iec_lrkva_multip { get; set; }
        public MotorCodeLetterModel letter_code { get; set; }
    }

    /// <summary>
    /// NEMA code letter with its locked rotor kVA per HP
    /// </summary>
    public class MotorCodeLetterModel
    {
        public string letter { get; set; }
        public double nema_lrkva_hp { get; set; }
    }

    /// <summary>
    /// Starting methods, VFD types and single-phase types inherit the translated name from
    /// Translatable. The table row and the code letter do not, so they raise no change events.
    /// </summary>
    public class MotorStartingMethodModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
        public double multiplier { get; set; }
    }

    public class MotorVFDTypeModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
        public double efficiency { get; set; }
        public double SPF { get; set; }
        public double ITHD { get; set; }
        public double[] ICHD { get; set; }
    }

    public class MotorSinglePhaseTypeModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
        public double RPF { get; set; }
    }
}
