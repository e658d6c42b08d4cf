/*
 * Gives unit labels for a unit category. METRIC_ID gives "m" and "°C", while null or any other id
 * gives "ft" and "°F".
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Unit labels of a unit category
    /// </summary>
    public class UnitModel
    {
        public string GetLenghtLibelle(UnitCategoryModel unitCategory)
        {
            return IsMetric(unitCategory) ? "m" : "ft";
        }

        public string GetTempLibelle(UnitCategoryModel unitCategory)
        {
            return IsMetric(unitCategory) ? "°C" : "°F";
        }

        private static bool IsMetric(UnitCategoryModel unitCategory)
        {
            return unitCategory != null && unitCategory.id == UnitCategoryModel.METRIC_ID;
        }
    }
}
