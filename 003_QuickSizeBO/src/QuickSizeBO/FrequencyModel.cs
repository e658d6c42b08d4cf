/*
 * An id-and-name record; the memberwise clone is independent because both members are an int and
 * an immutable string.
 */
using System;

namespace QuickSizeBO
{
    public class FrequencyModel : ICloneable
    {
        public int id { get; set; }

        public string name { get; set; }


        public object Clone()
        {
            FrequencyModel clone = (FrequencyModel)this.MemberwiseClone();
            return clone;
        }
    }
}
