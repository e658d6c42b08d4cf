/*
 * Rewrites project JSON text before it is deserialized. Assembly-qualified type names from older
 * models are replaced with the current serialization types, and ObservableCollection "$type"
 * entries are removed with a regex. Process stores the input in a static field, CheckAssemblyTypes
 * edits that field in place, and Process returns the edited text, so these steps must run in that
 * order within one call.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JSONManager
{
    public static class Checking
    {
        /// <summary>
        /// Text shared between Process and CheckAssemblyTypes; it holds the input until
        /// CheckAssemblyTypes replaces it with the rewritten version.
        /// </summary>
        private static string jsonString;

        public static string Process(string _jsonString)
        {
            jsonString = _jsonString;
            CheckAssemblyTypes();

            return jsonString;
        }

        private static void CheckAssemblyTypes()
        {
            var newAssemblyName = "QuickSizeBO"; //NEW ASSEMBLY NAME
            // Parsing first makes malformed JSON throw before any text is rewritten.
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(jsonString); //GET JSON OBJECT

            //SET CORRECT TYPES
            var correctMatchingFiles = new Dictionary<string, string>();
            // Each key is an old type string and each value is the current type's full name plus
            // the new assembly name. For example, either old FileLoadItem name becomes
            // "QuicksizeBO.Serialization.FileLoadItem, QuickSizeBO".
            correctMatchingFiles.Add("QuickSize.serialisationObject, PowerSolutionsCenter",
                typeof(QuicksizeBO.Serialization.SerialisationObject).ToString() + ", " + newAssemblyName);
            correctMatchingFiles.Add("JSONManager.Models.SerialisationObject, JSONManager",
                typeof(QuicksizeBO.Serialization.SerialisationObject).ToString() + ", " + newAssemblyName);
            correctMatchingFiles.Add("QuickSize.FileLoadItem, PowerSolutionsCenter",
                typeof(QuicksizeBO.Serialization.FileLoadItem).ToString() + ", " + newAssemblyName);
            correctMatchingFiles.Add("JSONManager.Models.FileLoadItem, JSONManager",
                typeof(QuicksizeBO.Serialization.FileLoadItem).ToString() + ", " + newAssemblyName);

            //CHECK TYPES FOR EACH KEY(WRONG) - VALUE(GOOD)
            foreach (var wrongTypeFile in correctMatchingFiles)
            {
                // This is a plain text Replace, so a key is replaced wherever it appears in the
                // text, not only inside "$type" values.
                jsonString = jsonString.Replace(wrongTypeFile.Key, wrongTypeFile.Value);
            }

            //REMOVE ALL OBSERVABLE COLLECTION!!!
            //RETRIEVE FORMAT WITH $type : System.Collections.ObjectModel.ObservableCollection`1[[QuickSizeBO.AModel, QuickSizeBO, Version, Culture, PublicKeyToken]], System
            Regex reg = new Regex("\"\\$type\": \"System\\.Collections\\.ObjectModel\\.ObservableCollection`1\\[\\[[A-z., ]+\\]\\], System\",");

            //REPLACE FORMAT WITH EMPTY STRING
            jsonString = reg.Replace(jsonString, String.Empty);//REMOVE THE OBSERVABLE COLLECTION
        }
    }

    public class Constantes
    {
        /// <summary>
        /// Written into every project's version_number when Serialize builds the object to save.
        /// </summary>
        public const Int32 FILEVERSION = 1;
    }
}
