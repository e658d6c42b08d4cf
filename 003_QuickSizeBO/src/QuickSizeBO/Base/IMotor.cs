/*
 * Contract between a motor load and the motor calculations. Get-only members are the inputs: the
 * motor table, code letters, phase, limits, and the single-phase, starting and VFD types. Settable
 * members are the values the calculations store back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuickSizeBO
{
    /// <summary>
    /// What the motor calculations read and write on a motor load
    /// </summary>
    public interface IMotor
    {
        double LoadFactor { get; }
        CalculationResult calculation_result { get; }
        ObservableCollection<IndividualCurrentHarmonic> CurrentHarmonics { get; }
        int phase { get; }
        bool nema { get; }
        bool loaded { get; }
        double skva_limit { get; }
        double soft_start_current_limit { get; }
        List<MotorDataModel> motor_data { get; }
        List<MotorCodeLetterModel> liste_letters { get; }
        MotorSinglePhaseTypeModel motor_single_phase_carac { get; }
        MotorStartingMethodModel starting_method { get; }
        MotorVFDTypeModel vfd_type { get; }

        /// <summary>
        /// Five of these are double? and can stay null, whereas bhp is a plain double and ithd a
        /// string.
        /// </summary>
        double? RPF { get; set; }
        double? SPF { get; set; }
        double? efficiency { get; set; }
        double? vfd_efficiency { get; set; }
        double? starting_power { get; set; }
        double bhp { get; set; }
        string ithd { get; set; }
        MotorCodeLetterModel letter_code { get; set; }
    }
}
