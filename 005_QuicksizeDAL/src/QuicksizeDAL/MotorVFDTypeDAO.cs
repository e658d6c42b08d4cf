/*
 * Loads the motor VFD types from a bundled JSON text asset, deserializing a new list on every call
 * and returning it unfiltered.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class MotorVFDTypeDAO
    {
        #region Get_methods
        public List<MotorVFDTypeModel> GetMotorVFDTypes()
        {
            var json_file = Resources.Load("Json_data/MotorVFDTypes", typeof(TextAsset)) as TextAsset;

            var motorVFDtypes = JsonConvert.DeserializeObject<List<MotorVFDTypeModel>>(json_file.text);

            return motorVFDtypes;
        }
        #endregion
    }

}
