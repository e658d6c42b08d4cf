using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
namespace Assets.App.Class
{
    /// <summary>
    /// Description résumée pour Traductions
    /// </summary>
    public static  class Traductions
    {
        #region "Attributes"
        /// <summary>
        /// This stays null until Initialize has run. It is then replaced whole and never edited in
        /// place.
        /// </summary>
        private static Dictionary<string, string> traductions;
        #endregion
        #region "Methods"
        /// <summary>Méthode statique permettant aux controllers d'initialiser les traductions.</summary>
        public static void Initialize(string lang)
        {
            // The entries are collected in a local dictionary and assigned at the end, so a load
            // that throws leaves the previous translations in use.
            Dictionary<string, string> dicTraductions = new Dictionary<string, string>();
            // Resource names are lower case, so "FR" loads "Traductions/Resources.fr". A language
            // with no file falls back to "Traductions/Resources".
            lang = lang.ToLower();

            var ressource = (TextAsset)Resources.Load("Traductions/Resources." + lang);
            if (ressource == null)
                ressource = (TextAsset)Resources.Load("Traductions/Resources");

            //Lecture du fichier XML
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities in the file are not fetched.
            xmlDoc.XmlResolver = null;
            // If both resources are missing, ressource is null and reading its text throws here
            // too. That case is logged and rethrown like a parse error.
            try
            {
                xmlDoc.LoadXml(ressource.text);
            }
            catch (Exception)
            {
                (Singleton<MainController>.Instance.GetController("DataController") as DataController).Log("#Traductions non trouvées");

                throw;
            }
            

            // Only the direct children of /root are read, and among them only nodes named data.
            XmlNodeList entryList = xmlDoc.DocumentElement.SelectSingleNode("/root").ChildNodes;
            foreach (XmlNode node in entryList)
            {

                //recherche des datas
                if (node.Name == "data")
                {
                    //Récupération de la clé
                    string key = node.Attributes["name"].Value.ToUpper();

                    // This removes the literal four-character text \r\n, not real line breaks, and
                    // then trims the surrounding whitespace.
                    string value = node.InnerText.Replace(@"\r\n", string.Empty).Trim();

                    //Ajout au dictionnaire uniquement si la clé n'existe pas encore
                    if (!dicTraductions.ContainsKey(key))
                        dicTraductions.Add(key, value);
                    else
                        Debug.LogError(key + " => DOUBLON de traduction !");
                }
            }
            //Mise à jour des traductions en cours
            traductions = dicTraductions;
        }

        /// <summary>
        /// Méthode de récupération d'une traduction dans le fichier XML
        /// </summary>
        /// <param name="key">Clé de la traduction</param>
        public static string GetTraduction(string key)
        {
            // Lookup keys are normalised the same way the stored keys are upper-cased, with spaces
            // also removed. "Request Quote" becomes "REQUESTQUOTE".
            key = key.ToUpper().Replace(" ","");
            // The method returns a visible marker instead of throwing when Initialize was never
            // called.
            if (traductions == null)
                return "NOT_INITIALIZED";

    

            // A missing key returns the normalised key plus " NOT_FOUND", so the gap shows in the
            // UI.
            if (traductions.ContainsKey(key))
                return traductions[key];
            else
                return key + " NOT_FOUND";
        }

        #endregion
    }
}
