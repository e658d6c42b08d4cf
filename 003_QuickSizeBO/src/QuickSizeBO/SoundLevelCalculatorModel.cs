/*
 * Holds distance, weather and two sound level inputs for a genset, plus a matching set for the
 * user; the nullable decimals let an unset input stay null instead of reading as zero.
 */
using System;

namespace QuickSizeBO
{
    public class SoundLevelCalculatorModel
    {
        public Nullable<decimal> GensetDistance { get; set; }

        public Nullable<decimal> GensetWeather { get; set; }

        public Nullable<decimal> GensetSoundLevel1 { get; set; }

        public Nullable<decimal> GensetSoundLevel2 { get; set; }

        public Nullable<decimal> UserDistance { get; set; }

        public Nullable<decimal> UserWeather { get; set; }

        public Nullable<decimal> UserSoundLevel1 { get; set; }

        public Nullable<decimal> UserSoundLevel2 { get; set; }
    }
}
