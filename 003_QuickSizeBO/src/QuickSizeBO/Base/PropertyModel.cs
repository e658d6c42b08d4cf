namespace QuickSizeBO
{
    /// <summary>
    /// One value of an additional tool (input or result)
    /// </summary>
    public class PropertyModel
    {
        public int id { get; set; }

        public object value { get; set; }
    }
}
