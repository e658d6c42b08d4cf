using System.Collections.Generic;

namespace QuickSizeBO
{
    /// <summary>
    /// One start-up step of the load profile and its totals
    /// </summary>
    public class LoadStepModel
    {
        public int id { get; set; }
        /// <summary>
        /// The last step, made of the loads that can turn on and off
        /// </summary>
        public bool isVirtual { get; set; }

        public List<ALoadInfos> listeLoads { get; set; }

        public CalculationResultStatic powerCalculationResult { get; set; }
        public CalculationResultStatic cumulativePowerCalculationResult { get; set; }

        public double phase_A { get; set; }
        public double phase_B { get; set; }
        public double phase_C { get; set; }

        public double cumulative_phase_A { get; set; }
        public double cumulative_phase_B { get; set; }
        public double cumulative_phase_C { get; set; }

        public MaxVoltageDip overridenMaxVoltageDip { get; set; }

        public LoadStepModel()
        {
            listeLoads = new List<ALoadInfos>();
            powerCalculationResult = new CalculationResultStatic();
            cumulativePowerCalculationResult = new CalculationResultStatic();
        }
    }
}
