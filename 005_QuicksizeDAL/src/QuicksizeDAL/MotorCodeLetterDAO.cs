/*
 * Loads the motor code letters from a bundled JSON text asset, deserializing it afresh on every
 * call. The list is returned as stored, with no filtering or caching.
 */
using System.Collections.Generic;

using QuicksizeDAL.QuickSizeMobile;
using Newtonsoft.Json;
using UnityEngine;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class MotorCodeLetterDAO
    {
        #region Get_methods
        public List<MotorCodeLetterModel> GetMotorCodeLetters()
        {
            var json_file = Resources.Load("Json_data/MotorCodeLetters", typeof(TextAsset)) as TextAsset;

            var motor_code_letters = JsonConvert.DeserializeObject<List<MotorCodeLetterModel>>(json_file.text);

            return motor_code_letters;
        }
        #endregion
    }
}
