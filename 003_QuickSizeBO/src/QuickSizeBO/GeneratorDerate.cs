/*
 * Holds altitude and temperature derate values and the derated kW, all defaulting to zero.
 */
namespace QuickSizeBO
{
    public class GeneratorDerate
    {
        public double altitude_derate { get; set; }

        public double temperature_derate { get; set; }

        public double derated_kw { get; set; }
    }
}
