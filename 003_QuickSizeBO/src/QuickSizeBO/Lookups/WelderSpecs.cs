/*
 * Plain data holder for a welder: a phase number, an "AC" or "DC" string, three doubles and an
 * array of doubles.
 */
namespace QuickSizeBO
{
    public class WelderSpecs
    {
        public int phase { get; set; }
        /// <summary>
        /// "AC" or "DC"
        /// </summary>
        public string ACDC { get; set; }
        public double RPF { get; set; }
        public double SPF { get; set; }
        public double ITHD { get; set; }
        public double[] ICHD { get; set; }
    }
}
