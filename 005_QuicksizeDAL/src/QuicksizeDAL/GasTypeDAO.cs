/*
 * Builds a new list of two gas types, natural gas and propane, whose viscosity and gas constant
 * values are written into the code instead of being read from a database. Each call creates fresh
 * objects.
 */
using System.Collections.Generic;

namespace QuicksizeDAL
{
    public class GasTypeDAO
    {
        public List<QuickSizeBO.GasType> GetGasTypes()
        {
            List<QuickSizeBO.GasType> gasTypes = new List<QuickSizeBO.GasType>();

            gasTypes.Add(new QuickSizeBO.GasType
            {
                name = "NATURAL_GAS",
                dynamic_viscosity = 1.04e-5,
                individual_gas_constant = 518.3
            });
            gasTypes.Add(new QuickSizeBO.GasType
            {
                name = "PROPANE",
                dynamic_viscosity = 8.0e-6,
                individual_gas_constant = 189.0
            });

            return gasTypes;
        }

    }
}
