/*
 * Holds the inputs and result of an additional-tool calculation for one genset model and engine;
 * the constructor sets only those two strings, so every other member stays null or zero until
 * assigned.
 */
namespace QuickSizeBO
{
    public class AdditionalToolModel
    {
        public PropertyModel number_of_45_degree_elbows { get; set; }

        public PropertyModel additional_piping_length { get; set; }

        public string genset_model { get; set; }

        public string engine { get; set; }

        public AdditionalTools.BaseAdditionalToolsModel AdditionalToolsModelVM { get; set; }

        public decimal calculation_result { get; set; }

        public AdditionalToolModel(string generator_model, string generator_engine)
        {            
            genset_model = generator_model;       
            engine = generator_engine;
        }
    }
}
