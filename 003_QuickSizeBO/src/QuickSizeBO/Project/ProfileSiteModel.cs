/*
 * Site settings of a project profile. They start with country id 235, application id 1, the
 * IMPERIAL_ID unit category, altitude 0 and max_ambiant_temp 77, which UnitModel labels °F for
 * that category. Clone is shallow, so the referenced models are shared.
 */
using System;

namespace QuickSizeBO
{
    public class ProfileSiteModel : ICloneable
    {
        public int id { get; set; }
        public CountryModel country { get; set; }
        public ApplicationModel application { get; set; }
        public UnitCategoryModel unit_category { get; set; }
        public double altitude { get; set; }
        public double max_ambiant_temp { get; set; }

        public ProfileSiteModel()
        {
            country = new CountryModel() { id = 235 };
            application = new ApplicationModel() { id = 1 };
            unit_category = new UnitCategoryModel() { id = UnitCategoryModel.IMPERIAL_ID };
            max_ambiant_temp = 77;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
