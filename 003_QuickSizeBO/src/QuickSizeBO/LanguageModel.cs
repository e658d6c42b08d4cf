/*
 * Describes a language by id, two- and three-letter ISO codes and name; Clone returns a shallow
 * member-by-member copy.
 */
namespace QuickSizeBO
{
    public class LanguageModel : System.ICloneable
    {
        public int id { get; set; }
        public string iso_two_letters { get; set; }
        public string iso_three_letters { get; set; }
        public string name { get; set; }

        public object Clone()
        {
            LanguageModel clonedLanguageModel = (LanguageModel)this.MemberwiseClone();
            return clonedLanguageModel;
        }
    }
}
