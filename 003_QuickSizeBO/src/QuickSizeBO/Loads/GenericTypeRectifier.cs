using System;

namespace QuickSizeBO {

	/// <summary>
	/// Plain data record for a rectifier entry with translated header and name. Nothing initialises
	/// ICHD, so it stays null until set.
	/// </summary>
	public class GenericTypeRectifierModel : Translatable {
		public int id{ get; set; }
		public string header{ get; set; }
		public string trad_header{ get; set; }
		public String name{ get; set; }
		public string trad_name{ get; set; }
		public int phase{ get; set; }
		public double RPF{ get; set; }
		public double SPF{ get; set; }
		public double ITHD{ get; set; }
		public double[] ICHD { get; set; }
	}
}
