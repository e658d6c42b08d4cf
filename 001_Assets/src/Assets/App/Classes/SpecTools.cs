/*
 * Formats a double with the current thread's culture and the "n" format, giving grouped digits and
 * that culture's decimal count.
 */
using System;

namespace Assets.App.Classes
{
    public class SpecTools
    {

        #region Formatage des informations

        public static String FormatDoubleValue(double doubleValue)
        {
            return string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:n}", doubleValue);
        }

        #endregion
    }
}
