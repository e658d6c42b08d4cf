/*
 * Loads the single-phase motor types from a bundled JSON text asset. A new list is deserialized on
 * every call and returned unfiltered, with no caching.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class MotorSinglePhaseTypeDAO
    {
        #region Get_methods
        public List<MotorSinglePhaseTypeModel> GetMotorSinglePhaseTypes()
        {
            var json_file = Resources.Load("Json_data/MotorSinglePhaseTypes", typeof(TextAsset)) as TextAsset;

             var motor_single_phase_types = JsonConvert.DeserializeObject<List<MotorSinglePhaseTypeModel>>(json_file.text);

            return motor_single_phase_types;
        }
        #endregion
    }
}
