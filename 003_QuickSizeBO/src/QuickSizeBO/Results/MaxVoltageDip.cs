namespace QuickSizeBO
{
    /// <summary>
    /// A voltage dip limit set by a load
    /// </summary>
    public class MaxVoltageDip
    {
        public double Voltage { get; set; }
        public string LoadName { get; set; }

        public MaxVoltageDip(double voltage, string loadName)
        {
            Voltage = voltage;
            LoadName = loadName;
        }
    }
}
