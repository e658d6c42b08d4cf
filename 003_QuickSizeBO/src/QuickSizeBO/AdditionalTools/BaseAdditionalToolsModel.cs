/*
 * A plain bag of project, customer and genset settings with no logic. The lookup-typed properties
 * hold whole model objects rather than ids, and Phase is a plain int.
 */
namespace QuickSizeBO.AdditionalTools
{
    /// <summary>
    /// Settings shared by the additional tools
    /// </summary>
    public class BaseAdditionalToolsModel
    {
        public string ProjectName { get; set; }
        public string CustomerName { get; set; }
        public string CustomerContact { get; set; }
        public VoltageModel Voltage { get; set; }
        public FrequencyModel Frequency { get; set; }
        public int Phase { get; set; }
        public FuelTypeModel FuelType { get; set; }
        public GensetApplicationModel GensetApplication { get; set; }
        public AltTempRiseDutyModel AltTempRiseDuty { get; set; }
        public UnitCategoryModel UnitCat { get; set; }
    }
}
