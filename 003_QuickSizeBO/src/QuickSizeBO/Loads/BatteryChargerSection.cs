/*
 * Holds the catalogue data for battery chargers. Each charger type owns a list of rectifier
 * entries. Each rectifier carries the RPF, SPF, efficiency and nine-slot ICHD array that
 * BatteryChargerLoad reads when that rectifier is picked.
 */
using System;
using System.Collections.Generic;

namespace QuickSizeBO {
	public class BatteryChargerTypeModel : Translatable {
		public int id { get; set; }
		public String name { get; set; }

		/// <summary>
		/// Starts with an empty list, so rectifiers can be added without a null check.
		/// </summary>
		public BatteryChargerTypeModel() {
            _list_type_rectifiers = new List<BatteryChargerTypeRectifierModel>();
		}

		private List<BatteryChargerTypeRectifierModel> _list_type_rectifiers;
		public List<BatteryChargerTypeRectifierModel> list_type_rectifiers {
			get { return _list_type_rectifiers; }
			set {	if(this._list_type_rectifiers != value){
					this._list_type_rectifiers = value;
					OnPropertyChanged("list_type_rectifiers");
				}
			 }
		}
	}


	public class BatteryChargerTypeRectifierModel : Translatable {
		public const string TELECOM = "TELECOM";
		public int id { get; set; }
		public String name { get; set; }

		public int phase { get; set; }

		public double RPF { get; set; }
		public double SPF { get; set; }
		public double efficiency { get; set; }

		public double ITHD { get; set; }
		public double[] ICHD { get; set; }
			

		public BatteryChargerTypeRectifierModel(){
			// Nine slots, matching the nine IndividualCurrentHarmonic entries that
			// BatteryChargerLoad allocates.
			ICHD = new double[9];
		}
		
		/// <summary>
		/// Returns false for null. Only efficiency, id, name, RPF and SPF are compared, so entries
		/// that differ only in phase, ITHD or ICHD count as equal.
		/// </summary>
		public bool IsEqual(BatteryChargerTypeRectifierModel item){
			if(item==null) return false;
			return( (this.efficiency == item.efficiency) &&
				(this.id == item.id) &&
				(this.name == item.name) &&
				(this.RPF == item.RPF) &&
				(this.SPF == item.SPF) );
		}
	}
}
