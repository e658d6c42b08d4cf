using System.Collections.Generic;

namespace Assets.App.Class
{
    public static class WwwUtility
    {
        /// <summary>
        /// En-têtes des requêtes à l'API web (corps JSON)
        /// </summary>
        public static Dictionary<string, string> GetWwwHeaders()
        {
            return new Dictionary<string, string> { { "Content-Type", "application/json" } };
        }
    }
}
