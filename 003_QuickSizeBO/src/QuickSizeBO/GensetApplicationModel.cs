/*
 * Describes a genset application category by id and name. Constants pair each of four ids with a
 * name string, and GetApplicationNameFromID maps id to that string, returning null for any other
 * id. Clone gives a shallow member-by-member copy.
 */
namespace QuickSizeBO
{
    public class GensetApplicationModel : Translatable, System.ICloneable
    {
        public const int STATIONARY_EMERGENCY_ID = 1;
        public const int STATIONARY_NON_EMERGENCY_ID = 2;
		public const int STATIONARY_EMERGENCY_T4_ID = 4;
		public const int NONROAD_ID = 3;


		public const string STATIONARY_EMERGENCY = "STATIONARY_EMERGENCY";
        public const string STATIONARY_NON_EMERGENCY = "STATIONARY_NON_EMERGENCY";
		public const string STATIONARY_EMERGENCY_T4 = "STATIONARY_EMERGENCY_T4";
		public const string NONROAD = "NONROAD";

		public int id { get; set; }
        public string name { get; set; }

        public object Clone()
        {
            GensetApplicationModel clone = (GensetApplicationModel)this.MemberwiseClone();
            return clone;
        }
		
		/// <summary>
		/// Reads only id, not name; for example, id 4 returns "STATIONARY_EMERGENCY_T4" and id 0
		/// returns null.
		/// </summary>
		public string GetApplicationNameFromID()
		{
			switch (id)
			{
				case STATIONARY_EMERGENCY_ID:
					return STATIONARY_EMERGENCY;
				case STATIONARY_NON_EMERGENCY_ID:
					return STATIONARY_NON_EMERGENCY;
				case NONROAD_ID:
					return NONROAD;
				case STATIONARY_EMERGENCY_T4_ID:
					return STATIONARY_EMERGENCY_T4;
				default:
					return null;
			}
		}
    }
}
