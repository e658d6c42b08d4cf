/*
 * Voltage entry with an id and a name, where Clone returns a member-by-member copy of the same
 * type.
 */
using System;

namespace QuickSizeBO
{
    public class VoltageModel : Translatable, ICloneable
    {
        public int id { get; set; }
        public string name { get; set; }

        public object Clone()
        {
            VoltageModel ShallowCopy = (VoltageModel)this.MemberwiseClone();
            return ShallowCopy;
        }
    }
}
