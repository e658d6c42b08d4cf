/*
 * Supplies the load units a user may pick for a given kind of load. GetLoadUnits reads every unit
 * row from the user SQLite database. GetLoadUnitsByLoadType calls it and keeps only the unit names
 * allowed for the load's runtime type, and for motors, fire pumps and elevators also for their
 * phase. A stored name is matched against the LoadUnitsEnum member name, so names in the database
 * must spell the enum members exactly.
 */
using System;
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;
using System.Text;
using System.Linq;



namespace QuicksizeDAL
{
    public class LoadUnitDAO : BaseDAO
    {



        public LoadUnitDAO(String dbPath) : base(dbPath) { }

        #region GetMethods
        public List<LoadUnitModel> GetLoadUnits()
        {
            this._dataTable = new QuicksizeDAL.QuickSizeMobile.DataTable();
            this._queryBuilder = new StringBuilder();

            // The aliases must produce the keys read in the loop below. The query has no ORDER BY,
            // so units come in whatever order SQLite returns them.
            this._queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", LOAD_UNIT_TABLE, ID);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", LOAD_UNIT_TABLE, NAME);
            this._queryBuilder.AppendFormat("FROM {0} ", LOAD_UNIT_TABLE);

            this._dataTable = new SqliteDatabase(this._user_connectionString).ExecuteQuery(this._queryBuilder.ToString());
            List<LoadUnitModel> result = new List<LoadUnitModel>();

            foreach (DataRow row in this._dataTable.Rows)
            {
                LoadUnitModel loadUnit = new LoadUnitModel()
                {
                    id = Convert.ToInt32(row["load_unit_id"]),
                    name = row["load_unit_name"].ToString()
                };
                result.Add(loadUnit);
            }
            return result;
        }

        public List<LoadUnitModel> GetLoadUnitsByLoadType(ALoadInfos load)
        {
            // Each call queries the database again through GetLoadUnits before filtering.
            List<LoadUnitModel> result = GetLoadUnits();

            // The switch compares the exact runtime type name, namespace included. A subclass of a
            // listed load, or any unlisted type, falls through to the end and gets every unit.
            // Because the name has already matched, the casts in the motor, fire pump and elevator
            // cases cannot fail.
            switch (load.GetType().ToString())
            {
                case "QuickSizeBO.LightingLoad":
                    // Where keeps the database order of the units it retains. A unit missing from
                    // the table simply does not appear.
                    return result.Where(x => x.name == LoadUnitsEnum.KW.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                // Battery chargers get the same three units as lighting, plus DC_VOLTAGE.
                case "QuickSizeBO.BatteryChargerLoad":
                    return result.Where(x => x.name == LoadUnitsEnum.KW.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString() ||
                                      x.name == LoadUnitsEnum.DC_VOLTAGE.ToString()).ToList();
                // Office equipment, UPS, medical equipment and welder loads all receive the full
                // unit list unfiltered.
                case "QuickSizeBO.OfficeEquipmentLoad":
                    return result;
                // Linear and non-linear miscellaneous loads share the lighting set of KW, KVA and
                // AMPS.
                case "QuickSizeBO.MiscLinearLoad":
                    return result.Where(x => x.name == LoadUnitsEnum.KW.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                case "QuickSizeBO.MiscNonLinearLoad":
                    return result.Where(x => x.name == LoadUnitsEnum.KW.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                case "QuickSizeBO.UPSLoad":
                    return result;
                case "QuickSizeBO.MedicalEquipmentLoad":
                    return result;
                case "QuickSizeBO.WelderLoad":
                    return result;
                case "QuickSizeBO.MotorLoad":
                    {
                        MotorLoad motorload = (MotorLoad)load;
                        // A three-phase motor may be given in HP, KWE, KWM, KVA or AMPS. Any other
                        // phase value, not only 1, drops KVA and keeps the remaining four.
                        if (motorload.phase == 3)
                        {
                            return result.Where(x => x.name == LoadUnitsEnum.HP.ToString() ||
                                      x.name == LoadUnitsEnum.KWE.ToString() ||
                                      x.name == LoadUnitsEnum.KWM.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                        }
                        return result.Where(x => x.name == LoadUnitsEnum.HP.ToString() ||
                                      x.name == LoadUnitsEnum.KWE.ToString() ||
                                      x.name == LoadUnitsEnum.KWM.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();

                    }
                // Air conditioners use cooling units: BTU_HR, TONS or AMPS.
                case "QuickSizeBO.AirConditionerLoad":
                    return result.Where(x => x.name == LoadUnitsEnum.BTU_HR.ToString() ||
                                      x.name == LoadUnitsEnum.TONS.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                case "QuickSizeBO.FirePumpLoad":
                    {
                        FirePumpLoad firepumpload = (FirePumpLoad)load;
                        // Fire pumps at phase 3 get the same five units as three-phase motors. Any
                        // other phase leaves only HP.
                        if (firepumpload.phase == 3)
                        {
                            return result.Where(x => x.name == LoadUnitsEnum.HP.ToString() ||
                                      x.name == LoadUnitsEnum.KWE.ToString() ||
                                      x.name == LoadUnitsEnum.KWM.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                        }
                        return result.Where(x => x.name == LoadUnitsEnum.HP.ToString()).ToList();

                    }
                case "QuickSizeBO.ElevatorLoad":
                    {
                        ElevatorLoad elevLoad = (ElevatorLoad)load;
                        // Elevators follow the fire pump rule: five units at phase 3, otherwise HP
                        // alone.
                        if (elevLoad.phase == 3)
                        {
                            return result.Where(x => x.name == LoadUnitsEnum.HP.ToString() ||
                                      x.name == LoadUnitsEnum.KWE.ToString() ||
                                      x.name == LoadUnitsEnum.KWM.ToString() ||
                                      x.name == LoadUnitsEnum.KVA.ToString() ||
                                      x.name == LoadUnitsEnum.AMPS.ToString()).ToList();
                        }
                        return result.Where(x => x.name == LoadUnitsEnum.HP.ToString()).ToList();
                    }
            }
            // Reached by any load type not named in the switch, and the full list is returned.
            return result;
        }

        #endregion
    }
}
