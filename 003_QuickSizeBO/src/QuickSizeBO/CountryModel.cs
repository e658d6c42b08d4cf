/*
 * A record of an id, fips and name with an empty constructor; the memberwise clone shares only
 * immutable strings, so editing the copy leaves the source intact.
 */
using System;

namespace QuickSizeBO
{
    public class CountryModel : ICloneable
    {
        public int id { get; set; }

        public string fips { get; set; }

        public string name { get; set; }

        public CountryModel()
        {

        }

        public object Clone()
        {
            CountryModel clone = (CountryModel)this.MemberwiseClone();            
            return clone;
        }
    }
}
