using UnityEngine;

namespace Assets.App.Class
{
	public class UnitConverter
	{
		#region "From Imperial To Metric (Off Unit Vent)"
		public double GetTempCelcius(double fahrenheit_value)
		{
			// The 5.0 literal forces double division; integer 5 / 9 would be 0 and zero every
			// result. Example: 212 gives (5/9)*180 = 100.
			return (5.0 / 9) * (fahrenheit_value - 32);
		}
		#endregion
		#region "From Metric To Imperial (On Unit Vent)"
		public double GetTempFahrenheit(double celcius_value)
		{
			// 9.0 keeps the factor at 1.8; integer 9 / 5 would give 1. Example: 100 gives
			// 1.8*100+32 = 212.
			return (9.0 / 5) * celcius_value + 32;
		}
		#endregion

		#region "Conversion Longueur & Distance"
		// Converts feet To meter
		public double GetLenghtMeter(double feet_value)
		{
			return feet_value * 0.3048;
		}

		// Converts meter To feet
		public double GetLenghtFeet(double meter_value)
		{
			return meter_value / 0.3048;
		}

		// Converts inch to millimeter
		public double GetLenghtMillimeter(double inch_value)
		{
			return inch_value * 25.4;
		}

		// Converts millimeter to inch
		public double GetLenghtInch(double millimeter_value)
		{
			return millimeter_value / 25.4;
		}
		#endregion

		#region "Conversion Poids"
		// Converts kgs to pound
		public double GetKgsPounds(double kgs)
		{
			return kgs * 2.2046226;
		}

		// Converts pound to kgs
		public double GetPoundsKgs(double pounds)
		{
			return pounds / 2.2046226;
		}
		#endregion
		#region "Conversion Pression Statique"
		// Converts kpa To Inches Of Hg
		public double GetInchesOfHg(double kpa)
		{
			return kpa * 0.295;
		}

		// Converts Inches of Hg To kpa
		public double GetKpa(double InchesOfHG)
		{
			// Divides by the same factor GetInchesOfHg multiplies by, so a round trip returns the
			// start value.
			return InchesOfHG / 0.295;
		}
		#endregion
		#region "Conversion débit d'air"
		// convert from m3/min to cfm
		public double GetCFMValue(double m3min)
		{
			return (m3min * 35.315);
		}

		// convert from m3/h to cfh
		public double GetCFHValue(double m3hr)
		{
			return (m3hr * 35.315);
		}

		// convert from cfh to m3/h 
		public double GetM3HrValue(double cfhValue)
		{
			return cfhValue / 35.315;
		}
		#endregion
		#region "Conversion Pression gaine"
		//convert from inches of H2O To mm of H2O
		public double GetMMOfH2O(double inchesOfH2O)
		{
			return inchesOfH2O * 25.4;
		}

		//convert from mm of H2O To inches of H2O
		public double GetInchesOfH2O(double mmOfH2O)
		{
			return mmOfH2O / 25.4;
		}
		#endregion
	}
}
