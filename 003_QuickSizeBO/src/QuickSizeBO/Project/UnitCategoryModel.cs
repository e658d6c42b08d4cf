/*
 * Id and name of a unit category; IMPERIAL_ID is 1 and METRIC_ID is 2.
 */
namespace QuickSizeBO
{
    public class UnitCategoryModel
    {
        public const int IMPERIAL_ID = 1;
        public const int METRIC_ID = 2;

        public int id { get; set; }
        public string name { get; set; }
    }
}
