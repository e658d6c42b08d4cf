/*
 * A cloneable, translatable record of an id, a name and a temperature, plus constants that pair
 * ids 1 to 7 with string keys, each combining a temperature and a duty such as STANDBY, PRIME or
 * CONTINUOUS.
 */
using System;

namespace QuickSizeBO
{
    public class AltTempRiseDutyModel : Translatable, ICloneable
    {
        public int id { get; set; }

        public String name { get; set; }

        public Decimal temp { get; set; }

        /// <summary>
        /// Each id constant pairs with the string constant of the same stem below, but nothing in
        /// the class ties id or name to either set, so callers must match them.
        /// </summary>
        public const Int32 CSTANDYBY150_ID = 1;
        public const Int32 CSTANDBY130_ID = 2;
        public const Int32 CPRIME125_ID = 3;
        public const Int32 CPRIME105_ID = 4;
        public const Int32 CCONTINUOUS125_ID = 5;
        public const Int32 CCONTINUOUS105_ID = 6;
        public const Int32 CCONTINUOUS80_ID = 7;

        public const String CSTANDYBY150 = "150C_STANDBY";
        public const String CSTANDBY130 = "130C_STANDBY";
        public const String CPRIME125 = "125C_PRIME";
        public const String CPRIME105 = "105C_PRIME";
        public const String CCONTINUOUS125 = "125C_CONTINUOUS";
        public const String CCONTINUOUS105 = "105C_CONTINUOUS";
        public const String CCONTINUOUS80 = "80C_CONTINUOUS";
        /// <summary>
        /// STANDBY and PRIME are duty-only keys with no numeric id counterpart.
        /// </summary>
        public const String STANDBY = "STANDBY";
        public const String PRIME = "PRIME";


        /// <summary>
        /// MemberwiseClone makes a shallow copy; with only an int, an immutable string and a
        /// decimal, the copy shares nothing that can change.
        /// </summary>
        public object Clone()
        {
            AltTempRiseDutyModel clone = (AltTempRiseDutyModel)this.MemberwiseClone();
            return clone;
        }
    }
}
