/*
 * Engine settings of a project profile. Fuel type and genset application default to the DIESEL and
 * STATIONARY_EMERGENCY entries, and the load range to 0.3 through 1 of the derated kW. Clone is
 * shallow, so the copy shares the fuel type and application objects with the original.
 */
using System;

namespace QuickSizeBO
{
    public class ProfileEngineModel : ICloneable
    {
        public int id { get; set; }
        public FuelTypeModel fuel_type { get; set; }
        public GensetApplicationModel genset_application { get; set; }
        /// <summary>
        /// Fractions of the derated kW
        /// </summary>
        public double min_load { get; set; }
        public double max_load { get; set; }

        public ProfileEngineModel()
        {
            fuel_type = new FuelTypeModel() { id = FuelTypeModel.ID_DIESEL, name = FuelTypeModel.DIESEL };
            genset_application = new GensetApplicationModel() { id = GensetApplicationModel.STATIONARY_EMERGENCY_ID, name = GensetApplicationModel.STATIONARY_EMERGENCY };
            min_load = 0.3;
            max_load = 1;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
