/*
 * Loads the motor data entries from a bundled JSON text asset, deserializing a new list on every
 * call and returning it unfiltered.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class MotorDataDAO
    {
        #region Get_methods
        public List<MotorDataModel> GetMotorDatas()
        {
            var json_file = Resources.Load("Json_data/MotorDataModels", typeof(TextAsset)) as TextAsset;
            
            var motor_datas = JsonConvert.DeserializeObject<List<MotorDataModel>>(json_file.text);
            
            return motor_datas;
        }
        #endregion
    }
}
