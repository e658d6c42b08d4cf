/*
 * Exhaust sizing values are held as PropertyModel pairs, each an id and an untyped value, next to
 * raw numbers and unit labels. The class has no logic of its own.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Inputs and results of the exhaust pipe sizing
    /// </summary>
    public class ExhaustPipeSizingCalculatorModel : AdditionalToolModel
    {
        /// <summary>
        /// Inputs: engine and silencer connections, the flex and pipe lengths, exhaust flow and
        /// temperature at rated kW, and the allowed back pressures.
        /// </summary>
        public PropertyModel engine_exhaust_outlet { get; set; }
        public PropertyModel silencer_inlet { get; set; }
        public PropertyModel flex_lenght { get; set; }
        public PropertyModel exhaust_flow_rated_kw { get; set; }
        public PropertyModel exhaust_temp_rated_kw { get; set; }
        public PropertyModel silencer_back_pressure { get; set; }
        public PropertyModel max_allowable_back_pressure { get; set; }
        public PropertyModel pipe_type { get; set; }
        public PropertyModel pipe_lenght { get; set; }

        /// <summary>
        /// Counts of bends by angle and kind; 90° and 45° each have normal, long and mitered
        /// counts, while 180° has only a normal count.
        /// </summary>
        public PropertyModel qte_90_normal_bends { get; set; }
        public PropertyModel qte_90_long_bends { get; set; }
        public PropertyModel qte_90_mitered_bends { get; set; }
        public PropertyModel qte_45_normal_bends { get; set; }
        public PropertyModel qte_45_long_bends { get; set; }
        public PropertyModel qte_45_mitered_bends { get; set; }
        public PropertyModel qte_180_normal_bends { get; set; }

        /// <summary>
        /// Results: the minimum pipe size and the total system pressure drop, given once in kPa and
        /// once each in water and mercury column units.
        /// </summary>
        public PropertyModel minimum_size_pipe { get; set; }
        public PropertyModel total_system_pressure_drop_kpa { get; set; }
        public PropertyModel total_system_pressure_drop_h2o { get; set; }
        public PropertyModel total_system_pressure_drop_hg { get; set; }

        /// <summary>
        /// Values in the calculation's units (m³/min, °C, kPa, ft)
        /// </summary>
        public double UnconvertedExhaustFlowRated { get; set; }
        /// <summary>
        /// Unlike the other raw values, the temperature is an int, so it holds whole degrees only.
        /// </summary>
        public int UnconvertedExhaustTempRated { get; set; }
        public double UnconvertedFlexLenght { get; set; }
        public double UnconvertedSilencerBackPressure { get; set; }
        public double UnconvertedMaxAllowableBackPressure { get; set; }

        /// <summary>
        /// Unit labels for display; LittleLenghtUnit and LenghtUnit are two separate length units.
        /// </summary>
        public string LittleLenghtUnit { get; set; }
        public string LenghtUnit { get; set; }
        public string FlowUnit { get; set; }
        public string TempUnit { get; set; }
        public string PressureUnit { get; set; }

        /// <summary>
        /// Both strings go straight to the AdditionalToolModel constructor, and every PropertyModel
        /// stays null until something assigns it.
        /// </summary>
        public ExhaustPipeSizingCalculatorModel(string generator_model, string generator_engine) : base(generator_model, generator_engine)
        {
        }
    }
}
