/*
 * Holds a named ISO 8528 entry with voltage and frequency dip values; Clone returns a shallow
 * MemberwiseClone copy.
 */
namespace QuickSizeBO
{
    public class Iso8528Model : System.ICloneable
    {
        public int id { get; set; }
        public string name { get; set; }
        public double voltage_dip { get; set; }
        public double frequency_dip { get; set; }

        public object Clone()
        {
            Iso8528Model clonedIso8528Model = (Iso8528Model)this.MemberwiseClone();
            return clonedIso8528Model;
        }
    }
}
