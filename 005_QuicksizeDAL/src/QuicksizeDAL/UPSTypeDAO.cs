/*
 * Loads UPS types from a bundled JSON text asset. It can optionally override their power factors
 * for non-linear loads and filter them by phase.
 */
using System.Collections.Generic;
using System.Linq;

using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;
using Newtonsoft.Json;
using UnityEngine;

namespace QuicksizeDAL
{
    public class UPSTypeDAO
    {
        #region GetMethods

        public List<UPSTypeModel> GetUPSTypes(int phase = 0, bool non_linear = false)
        {
            var json_file = Resources.Load("Json_data/UPSTypes", typeof(TextAsset)) as TextAsset;
            
            List<UPSTypeModel> ups_types = JsonConvert.DeserializeObject<List<UPSTypeModel>>(json_file.text);

            // Both RPF and SPF become 0.9 on every entry before the phase filter runs. Because the
            // list is freshly deserialized on each call, the change never carries over to later
            // calls.
            if (non_linear)
            {
                foreach (var ups in ups_types)
                {
                    ups.RPF = 0.9;
                    ups.SPF = 0.9;
                }
            }

            // Phase 0 returns every type, and any other value keeps only entries with that exact
            // phase.
            if (phase != 0)
            {
                return ups_types.Where(x => x.phase == phase).ToList();
            }
            else
                return ups_types;

        }
        #endregion
    }
}
