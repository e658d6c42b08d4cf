/*
 * Picks one welder specification from a bundled JSON text asset, chosen by phase and by AC/DC
 * kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class WelderSpecsDAO
    {
        #region Get_methods
        public WelderSpecs GetWelderType(int phase = 0, string ACDC = "AC")
        {
            var json_file = Resources.Load("Json_data/WelderSpecs", typeof(TextAsset)) as TextAsset;
            var welder_options = JsonConvert.DeserializeObject<List<WelderSpecs>>(json_file.text);

            // Phase 0 ignores ACDC and returns the first entry, or null if the list is empty.
            if (phase != 0)
            {
                // ACDC is compared case-sensitively. First throws InvalidOperationException when
                // no entry matches both the phase and the kind.
                return welder_options.Where(x => x.phase == phase && x.ACDC.Equals(ACDC)).First();
            }
            else
                return welder_options.FirstOrDefault();

        }
        #endregion
    }
}
