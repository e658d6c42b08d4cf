/*
 * Reads the battery charger types from a JSON text asset bundled in Unity resources. When a phase
 * is given, it reshapes them so that each type keeps only the rectifiers of that phase. Nothing is
 * cached: every call loads and deserializes the asset again, so callers get fresh objects they can
 * change freely.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class BatteryChargerTypeDAO
    {
        #region Get_methods
        public List<BatteryChargerTypeModel> GetBatteryChargerTypes(int phase = 0)
        {
            var json_file = Resources.Load("Json_data/BatteryTypes", typeof(TextAsset)) as TextAsset;

            List<BatteryChargerTypeModel> phase_battery_charger_types = new List<BatteryChargerTypeModel>();
            List<BatteryChargerTypeModel> battery_charger_types = JsonConvert.DeserializeObject<List<BatteryChargerTypeModel>>(json_file.text);

            // Phase 0 means no filter, and the whole deserialized list is returned. Otherwise new
            // models are built. For example, type 1 with rectifiers of phases 1, 3 and 1, asked
            // for phase 1, yields one model with two rectifiers. A type with no matching rectifier
            // is left out.
            if (phase != 0)
            {
                foreach (var type in battery_charger_types)
                {
                    foreach (var rectifier in type.list_type_rectifiers)
                    {
                        if (rectifier.phase == phase)
                        {
                            //if the type already exists, append
                            if (phase_battery_charger_types.Exists(x => x.id == type.id))
                            {
                                phase_battery_charger_types.Find(x => x.id == type.id).list_type_rectifiers.Add(rectifier);
                            }
                            else
                            {
                                var temp_rectifiers = new List<BatteryChargerTypeRectifierModel>();
                                temp_rectifiers.Add(rectifier);

                                // Only id, name and the filtered rectifier list are set on the new
                                // model.
                                phase_battery_charger_types.Add(new BatteryChargerTypeModel
                                {
                                    id = type.id,
                                    name = type.name,
                                    list_type_rectifiers = temp_rectifiers
                                });
                            }
                        }
                    }
                }
                return phase_battery_charger_types;
            }

            return battery_charger_types;
        }
        #endregion
    }
}
