/*
 * Rescales a generator's published sound levels, measured at a calibrated distance of 23, to a
 * user-chosen distance. The correction uses an effective distance offset that depends on the
 * generator's kW.
 */
using QuickSizeBO;
using System;

namespace QuickSizeCalculation
{
    public class SoundLevelCalculation
    {
        /// <summary>
        /// With a null sound level an empty model is returned; with a null distance only the
        /// generator's reference values are filled in.
        /// </summary>
        public SoundLevelCalculatorModel Calculation(ModelSoundLevel soundLevel, decimal? userDistance, double gensetKw)
        {
            int calibratedDistance = 23;
            SoundLevelCalculatorModel model = new SoundLevelCalculatorModel();
            if (soundLevel != null)
            {
                model.GensetDistance = calibratedDistance;
                model.GensetWeather = soundLevel.WeatherSoundLevel;
                model.GensetSoundLevel1 = soundLevel.SoundLevel1;
                model.GensetSoundLevel2 = soundLevel.SoundLevel2;

                model.UserDistance = userDistance;
                if (userDistance != null)
                {
                    // sound level correction function of the kW equipment size
                    double k = calibratedDistance + ((-0.00000085448 * Math.Pow(gensetKw, 2)) + (0.0046 * gensetKw) + 2.4496);

                    // The same kW-based offset is added to both distances, and 20·log10 of their
                    // ratio gives the correction. At 1000 kW the offset is about 6.195, so a
                    // distance of 46 gives x ≈ 29.195 / 52.195 ≈ 0.559 and a correction of about
                    // −5.05, while a distance of 23 gives 0.
                    double x = k / ((double)userDistance.Value + ((-0.00000085448 * Math.Pow(gensetKw, 2)) + (0.0046 * gensetKw) + 2.4496));
                    double soundLevelCorrection = 20 * (Math.Log10(x));
                    if (soundLevel.WeatherSoundLevel != null)
                    {
                        // Each level is corrected only when it exists and is rounded to one
                        // decimal place.
                        model.UserWeather = Math.Round((decimal)soundLevelCorrection + model.GensetWeather.Value, 1);
                    }
                    if (soundLevel.SoundLevel1 != null)
                    {
                        model.UserSoundLevel1 = Math.Round((decimal)soundLevelCorrection + model.GensetSoundLevel1.Value, 1);
                    }
                    if (soundLevel.SoundLevel2 != null)
                    {
                        model.UserSoundLevel2 = Math.Round((decimal)soundLevelCorrection + model.GensetSoundLevel2.Value, 1);
                    }
                }
            }
            return model;
        }
    }
}
