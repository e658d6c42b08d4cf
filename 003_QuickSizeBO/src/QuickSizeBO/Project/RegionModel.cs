/*
 * Plain holder of an id and a name for a region.
 */
namespace QuickSizeBO
{
    public class RegionModel
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
