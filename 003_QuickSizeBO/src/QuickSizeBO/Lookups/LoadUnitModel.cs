/*
 * A translatable load unit whose name converts to LoadUnitsEnum.
 */
using System;

namespace QuickSizeBO
{
    public class LoadUnitModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }

        /// <summary>
        /// The unit named by name
        /// </summary>
        public LoadUnitsEnum GetEnum()
        {
            // The parse is case-sensitive, and it throws on a null name or on one that matches no
            // member.
            return (LoadUnitsEnum)Enum.Parse(typeof(LoadUnitsEnum), name);
        }
    }
}
