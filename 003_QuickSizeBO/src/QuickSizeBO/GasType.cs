/*
 * A translatable gas record that holds a name, an individual gas constant and a dynamic viscosity;
 * nothing here links the two key constants to name.
 */
using System;

namespace QuickSizeBO
{
    public class GasType : Translatable
    {
        public String name { get; set; }

        public const string NATURAL_GAS = "NATURAL_GAS";
        public const string PROPANE = "PROPANE";

        public double individual_gas_constant { get; set; }

        public double dynamic_viscosity { get; set; }
    }
}
