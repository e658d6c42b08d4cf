/*
 * Loads the lighting types from a bundled JSON text asset and deserializes them into a new list on
 * every call, with no filtering or caching.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class LightingTypeDAO
    {
        #region GetMethods
        public static List<LightingTypeModel> GetLightingTypes()
        {
            var json_file = Resources.Load("Json_data/lightingTypes", typeof(TextAsset)) as TextAsset;

            return JsonConvert.DeserializeObject<List<LightingTypeModel>>(json_file.text);
        }
        #endregion
    }
}
