/*
 * Loads the motor starting methods from a bundled JSON text asset. A new list is deserialized on
 * every call and returned unfiltered, with no caching.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class MotorStartingMethodsDAO
    {
        #region Get_methods
        public List<MotorStartingMethodModel> GetMotorStartingMethods()
        {
            var json_file = Resources.Load("Json_data/MotorStartingMethods", typeof(TextAsset)) as TextAsset;
           
            var motorstartingmethods = JsonConvert.DeserializeObject<List<MotorStartingMethodModel>>(json_file.text);

            return motorstartingmethods;
        }
        #endregion
    }

}
