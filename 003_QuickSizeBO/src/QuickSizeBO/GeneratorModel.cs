/*
 * Holds one generator's catalogue data (ratings per temperature-rise duty, altitude and
 * temperature derate inputs, dip response arrays, and exhaust, dimension and fuel figures)
 * together with per-run sizing results such as derate, acceptance and per-step dip dictionaries.
 * SetRatedkW picks rated_kw from one of seven duty ratings by name. The five per-step dictionaries
 * carry JsonIgnore, so ReplaceDictionnaries turns them into a list of two-column key/value arrays,
 * and PutBackDictionnaries rebuilds the dictionaries from such a list; both use the same fixed
 * order of five entries. The constructor allocates every array, the derate and acceptance objects
 * and the dictionaries, but leaves regions and the voltage, fuel type and frequency models null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuickSizeBO
{
    public class GeneratorModel
    {

        public const int GENSETS_ID = 12;
        public const int STARTING_KVA_AT_35_PERCENT_ID = 26;
        public const int RATED_KW_150C_STANDBY_ID = 31;
        public const int RATED_KW_130C_STANDBY_ID = 32;
        public const int RATED_KW_125C_PRIME_ID = 33;
        public const int RATED_KW_105C_PRIME_ID = 34;


        public int id { get; set; }
        public string model { get; set; }
        public bool active { get; set; }
        public string brivetia_site_id { get; set; }
        public bool stationary_emergency { get; set; }
		public bool stationary_emergency_T4 { get; set; }
		public bool stationary_non_emergency { get; set; }
		public bool non_road { get; set; }
		public string emission_level { get; set; }
		public bool seismic { get; set; }
		public bool ul_2200 { get; set; }
		public bool CSA_certified { get; set; }
		public string alternator { get; set; }
		public string alternator_leads { get; set; }
		public double engine_displacement { get; set; }
		public double engine_bhp { get; set; }
		public string engine_model { get; set; }
		public int nb_cylinders { get; set; }
		public int RPM { get; set; }
		public string excitation_system { get; set; }
		public double model_kw { get; set; }
		public double base_kva { get; set; }
		public double starting_kva { get; set; }
		public double starting_kw { get; set; }
		public double sub_trans_react { get; set; }
		public double cstandby_150 { get; set; }
		public double cstandby_130 { get; set; }
		public double cprime_125 { get; set; }
		public double cprime_105 { get; set; }
		public double ccontinuous_125 { get; set; }
		public double ccontinuous_105 { get; set; }
		public double ccontinuous_80 { get; set; }
		public int base_alt { get; set; }
		public int base_alt_derate { get; set; }
		public double slope_alt_derate { get; set; }
		public int base_temp { get; set; }
		public int base_temp_derate { get; set; }
		public double slope_temp_derate { get; set; }
		public double base_freq_dip_kw { get; set; }
		public double base_freq_dip { get; set; }
		/// <summary>
		/// The constructor allocates this with four elements, all 0, as it does freq_X, alt_t_X and
		/// freq_t_X; the public setter lets any other array replace it.
		/// </summary>
		public double[] alt_X { get; set; }
		public double[] freq_X { get; set; }
		public double regen_KW { get; set; }
		public double alt_t { get; set; }
		public double[] alt_t_X { get; set; }
		public double freq_t { get; set; }
		public double[] freq_t_X { get; set; }
		public double volt_recovery_time { get; set; }
		public double freq_recovery_time { get; set; }
		public double engine_exhaust_outlet_in { get; set; }
		public double flex_lenght_in { get; set; }
		public double exhaust_flow_m3_min { get; set; }
		public int exhaust_temp_c { get; set; }
		public double max_back_pressure_kpa { get; set; }
		public double critical_silencer_inlet_diameter_in { get; set; }
		public double hospital_silencer_inlet_diameter_in { get; set; }
		public double critical_sieo_back_pressure_kpa { get; set; }
		public double hospital_sieo_back_pressure_kpa { get; set; }
		public double lenght { get; set; }
		public double width { get; set; }
		public double total_height_with_flex { get; set; }
		public double weight { get; set; }
		public double radiator_to_skid { get; set; }
		public double exhaust_offset_left_right { get; set; }
		public double exhaust_height { get; set; }
		public double rad_duct_height { get; set; }
        public double outlet_duct_area { get; set; }
        public double rad_duct_width { get; set; }
        public double inlet_duct_area { get; set; }
        public double inlet_duct_area1 { get; set; }
        public double skid_to_duct_flange_height { get; set; }
		public double fuel_supply_inlet { get; set; }
		public double fuel_consumption { get; set; }
		public double inlet_fuel_pressure { get; set; }
		public double gs_lenght { get; set; }
		public double gs_width { get; set; }
		public double gs_height { get; set; }
		public double k_factor { get; set; }
        /// <summary>
        /// Unlike duty ratings such as cstandby_150, this is nullable, so a missing
        /// temperature-rise value stays null instead of reading as 0.
        /// </summary>
        public double? alt_temp_rise_80C { get; set; }
        public double? alt_temp_rise_105C { get; set; }
        public double? alt_temp_rise_125C { get; set; }
        public double? alt_temp_rise_130C { get; set; }
        public double? alt_temp_rise_150C { get; set; }
        /// <summary>
        /// The constructor does not create this, so it is null until assigned.
        /// </summary>
        public List<int> regions { get; set; }


        public VoltageModel voltage { get; set; }
  


		public FuelTypeModel fuel_type { get; set; }


        public FrequencyModel frequency { get; set; }
 


        public int phase { get; set; }

        /// <summary>
        /// SetRatedkW writes this from the rating that matches the chosen duty, and sets it to 0
        /// when the duty name is not recognised.
        /// </summary>
        public double rated_kw { get; set; }


		/// <summary>
		/// The constructor creates this empty, as it does generator_acceptance, so both are
		/// non-null on a fresh instance.
		/// </summary>
		public GeneratorDerate generator_derate { get; set; }


		public GeneratorAcceptanceResult generator_acceptance { get; set; }
        public int nb_gensets { get; set; }
		public double? max_freq_dip { get; set; }
		public double? max_voltage_dip { get; set; }
		public double? max_vthd{ get; set; }

		public double? kw_used { get; set; }
		public double? genset_loaded { get; set; }
		/// <summary>
		/// JsonIgnore leaves the per-step dictionaries out of Newtonsoft JSON; their content can
		/// travel as the arrays built by ReplaceDictionnaries and be restored with
		/// PutBackDictionnaries.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public Dictionary<int, double?> step_freq_dip_dict { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public Dictionary<int, double?> step_voltage_dip_dict { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public Dictionary<int, double?> step_vthd_dict { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public Dictionary<int, double?> step_freq_time_dict { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public Dictionary<int, double?> step_volt_time_dict { get; set; }
		/// <summary>
		/// Defaults to " N/A " with a space on each side, as does calc_alt_temp_rise_bis, and is
		/// also left out of JSON.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
        public string calc_alt_temp_rise { get; set; } = " N/A ";
		[Newtonsoft.Json.JsonIgnore]
        public string calc_alt_temp_rise_bis { get; set; } = " N/A ";

        /// <summary>
        /// Every collection is created here, so callers can index the four-element arrays or add to
        /// the dictionaries straight away; regions, voltage, fuel_type and frequency are not set.
        /// </summary>
        public GeneratorModel()
        {
			alt_X = new double[4];
			freq_X = new double[4];
			alt_t_X = new double[4];
			freq_t_X = new double[4];
			generator_derate = new GeneratorDerate();
			generator_acceptance = new GeneratorAcceptanceResult();
			step_freq_dip_dict = new Dictionary<int, double?>();
			step_voltage_dip_dict = new Dictionary<int, double?>();
			step_vthd_dict = new Dictionary<int, double?>();
			step_freq_time_dict = new Dictionary<int, double?>();
			step_volt_time_dict = new Dictionary<int, double?>();
		}


        /// <summary>
        /// Compares altTempRise.name exactly and case-sensitively against seven duty names. For
        /// example, "130C_STANDBY" copies cstandby_130 into rated_kw, while any other name, null
        /// included, falls to the default and sets 0. A null altTempRise itself is dereferenced and
        /// throws.
        /// </summary>
        public void SetRatedkW(AltTempRiseDutyModel altTempRise)
        {
            switch (altTempRise.name)
            {
                case "150C_STANDBY":
                    rated_kw = cstandby_150;
                    break;
                case "130C_STANDBY":
                    rated_kw = cstandby_130;
                    break;
                case "125C_PRIME":
                    rated_kw = cprime_125;
                    break;
                case "105C_PRIME":
                    rated_kw = cprime_105;
                    break;
                case "125C_CONTINUOUS":
                    rated_kw = ccontinuous_125;
                    break;
                case "105C_CONTINUOUS":
                    rated_kw = ccontinuous_105;
                    break;
                case "80C_CONTINUOUS":
                    rated_kw = ccontinuous_80;
                    break;
                default:
                    rated_kw = 0;
                    break;
            }
        }


		/// <summary>
		/// Returns five two-column arrays in the order freq dip, voltage dip, VTHD, freq time, volt
		/// time; each row holds a key in column 0 and its value in column 1. It works on copies, so
		/// the live dictionaries keep their entries. All five must be non-null, since their Count
		/// is read directly when sizing the arrays.
		/// </summary>
		public List<double?[,]> ReplaceDictionnaries()
		{
			List<double?[,]> list = new List<double?[,]>();

			//Making copies of all dictionnaries
			Dictionary<int, double?> dico_step_freq_dip = CopyDictionary(this.step_freq_dip_dict);
			Dictionary<int, double?> dico_step_voltage_dip = CopyDictionary(this.step_voltage_dip_dict);
			Dictionary<int, double?> dico_step_vthd = CopyDictionary(this.step_vthd_dict);
			Dictionary<int, double?> dico_step_freq_time = CopyDictionary(this.step_freq_time_dict);
			Dictionary<int, double?> dico_step_volt_time = CopyDictionary(this.step_volt_time_dict);

			// Each array has one row per dictionary entry and two columns, so an empty dictionary
			// yields a 0 by 2 array.
			double?[,] copie_step_freq_dip = new double?[step_freq_dip_dict.Count, 2];
			double?[,] copie_step_voltage_dip = new double?[step_voltage_dip_dict.Count, 2];
			double?[,] copie_step_vthd = new double?[step_vthd_dict.Count, 2];
			double?[,] copie_step_freq_times = new double?[step_freq_time_dict.Count, 2];
			double?[,] copie_step_volt_times = new double?[step_volt_time_dict.Count, 2];

			// Each pass reads the copy's first entry, stores it in row i and removes it, so after
			// Count passes the copy is empty and the rows follow the dictionary's enumeration
			// order. For example, {1: 0.5, 2: null} gives rows [1, 0.5] and [2, null].
			int num_dico = dico_step_freq_dip.Count;
			for (int i = 0; i < num_dico; i++)
			{
				copie_step_freq_dip[i, 0] = dico_step_freq_dip.First().Key;
				copie_step_freq_dip[i, 1] = dico_step_freq_dip.First().Value;
				dico_step_freq_dip.Remove(dico_step_freq_dip.First().Key);
			}
			num_dico = dico_step_voltage_dip.Count;
			for (int i = 0; i < num_dico; i++)
			{
				copie_step_voltage_dip[i, 0] = dico_step_voltage_dip.First().Key;
				copie_step_voltage_dip[i, 1] = dico_step_voltage_dip.First().Value;
				dico_step_voltage_dip.Remove(dico_step_voltage_dip.First().Key);
			}
			num_dico = dico_step_vthd.Count;
			for (int i = 0; i < num_dico; i++)
			{
				copie_step_vthd[i, 0] = dico_step_vthd.First().Key;
				copie_step_vthd[i, 1] = dico_step_vthd.First().Value;
				dico_step_vthd.Remove(dico_step_vthd.First().Key);
			}
			num_dico = dico_step_freq_time.Count;
			for (int i = 0; i < num_dico; i++)
			{
				copie_step_freq_times[i, 0] = dico_step_freq_time.First().Key;
				copie_step_freq_times[i, 1] = dico_step_freq_time.First().Value;
				dico_step_freq_time.Remove(dico_step_freq_time.First().Key);
			}
			num_dico = dico_step_volt_time.Count;
			for (int i = 0; i < num_dico; i++)
			{
				copie_step_volt_times[i, 0] = dico_step_volt_time.First().Key;
				copie_step_volt_times[i, 1] = dico_step_volt_time.First().Value;
				dico_step_volt_time.Remove(dico_step_volt_time.First().Key);
			}

			// The add order fixes the indices that PutBackDictionnaries reads: 0 freq dip, 1
			// voltage dip, 2 VTHD, 3 freq time, 4 volt time.
			list.Add(copie_step_freq_dip);
			list.Add(copie_step_voltage_dip);
			list.Add(copie_step_vthd);
			list.Add(copie_step_freq_times);
			list.Add(copie_step_volt_times);
			return list;
		}


		/// <summary>
		/// Expects a list laid out as ReplaceDictionnaries returns it, with at least five arrays;
		/// fewer makes the indexing throw. All five dictionaries are replaced, so earlier content
		/// is lost even for entries absent from the arrays.
		/// </summary>
		public void PutBackDictionnaries(List<double?[,]> listes)
		{
			// New dictionaries are assigned instead of clearing the old ones, so anything still
			// holding the previous dictionaries keeps their old content.
			step_freq_dip_dict = new Dictionary<int, double?>();
			step_voltage_dip_dict = new Dictionary<int, double?>();
			step_vthd_dict = new Dictionary<int, double?>();
			step_freq_time_dict = new Dictionary<int, double?>();
			step_volt_time_dict = new Dictionary<int, double?>();

			double?[,] copie_step_freq_dip = listes[0];
			double?[,] copie_step_voltage_dip = listes[1];
			double?[,] copie_step_vthd = listes[2];
			double?[,] copie_step_freq_times = listes[3];
			double?[,] copie_step_volt_times = listes[4];

			// Length / 2 is the row count of a two-column array; a 3 by 2 array has Length 6 and
			// gives 3 rows. Rows with a null key are skipped. Each key goes through
			// Convert.ToInt16, which rounds fractional values and throws OverflowException outside
			// -32768..32767, and two rows that convert to the same key make Add throw
			// ArgumentException.
			for (int i = 0; i < copie_step_freq_dip.Length / 2; i++)
				if (copie_step_freq_dip[i, 0] != null)
					step_freq_dip_dict.Add(Convert.ToInt16(copie_step_freq_dip[i, 0]), copie_step_freq_dip[i, 1]);
			for (int i = 0; i < copie_step_voltage_dip.Length / 2; i++)
				if (copie_step_voltage_dip[i, 0] != null)
					step_voltage_dip_dict.Add(Convert.ToInt16(copie_step_voltage_dip[i, 0]), copie_step_voltage_dip[i, 1]);
			for (int i = 0; i < copie_step_vthd.Length / 2; i++)
				if (copie_step_vthd[i, 0] != null)
					step_vthd_dict.Add(Convert.ToInt16(copie_step_vthd[i, 0]), copie_step_vthd[i, 1]);
			for (int i = 0; i < copie_step_freq_times.Length / 2; i++)
				if (copie_step_freq_times[i, 0] != null)
					step_freq_time_dict.Add(Convert.ToInt16(copie_step_freq_times[i, 0]), copie_step_freq_times[i, 1]);
			for (int i = 0; i < copie_step_volt_times.Length / 2; i++)
				if (copie_step_volt_times[i, 0] != null)
					step_volt_time_dict.Add(Convert.ToInt16(copie_step_volt_times[i, 0]), copie_step_volt_times[i, 1]);

		}


		/// <summary>
		/// Copies each key/value pair into a new dictionary; the values are nullable doubles, so
		/// the copy shares nothing with the original. A null input returns null.
		/// </summary>
		private Dictionary<int, double?> CopyDictionary(Dictionary<int, double?> dico)
		{
			if (dico == null)
				return null;

			Dictionary<int, double?> copie_dico = new Dictionary<int, double?>();

			foreach (var element in dico)
			{
				copie_dico.Add(element.Key, element.Value);
			}
			return copie_dico;
		}
	}
}
