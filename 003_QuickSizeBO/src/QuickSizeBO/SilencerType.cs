/*
 * A translatable silencer type with a name and three key constants, CRITICAL, HOSPITAL and USER,
 * which nothing here links to name.
 */
using System;

namespace QuickSizeBO
{
    public class SilencerType : Translatable
    {
        public String name { get; set; }

        public const string SILENCER_CRITICAL = "CRITICAL";
        public const string SILENCER_HOSPITAL = "HOSPITAL";
        public const string SILENCER_USER = "USER";
    }
}
