namespace QuickSizeBO
{
    /// <summary>
    /// Rectifier of a UPS or of a non-linear load
    /// </summary>
    public class UPSTypeModel : GenericTypeRectifierModel
    {
        public double efficiency { get; set; }
    }
}
