/*
 * A ballast lookup. Clone is shallow, so the copy shares the ICHD array and the PropertyChanged
 * subscribers held by Translatable.
 */
namespace QuickSizeBO
{
    public class LightingBallastModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
        public double RPF { get; set; }
        public double SPF { get; set; }
        public double ITHD { get; set; }
        public double[] ICHD { get; set; }

        public LightingBallastModel Clone()
        {
            return (LightingBallastModel)this.MemberwiseClone();
        }
    }
}
