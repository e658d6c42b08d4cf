/*
 * Holds one display row of plain data, pairing most values with a Noesis SolidColorBrush so a
 * bound view can color each cell separately. The class has no logic and raises no change
 * notifications, so a bound view does not see changes made after binding. Values are mixed types:
 * some are doubles or ints, others are preformatted strings.
 */
using Noesis;

namespace Assets.App.ViewModels.SelectGenset
{
    public class GensetItem
    {
        public int ID { get; set; }
        public double Rating { get; set; }
        public SolidColorBrush RatingColor { get; set; }
        public double Derating { get; set; }
        public SolidColorBrush DeratingColor { get; set; }
        public string CalAltTempRise { get; set; }
        public string CalAltTempRiseBis { get; set; }
        /// <summary>
        /// This one brush colors both CalAltTempRise and CalAltTempRiseBis; the two values have no
        /// brush of their own.
        /// </summary>
        public SolidColorBrush CalAltTempRiseColor { get; set; }
        public int Qte { get; set; }
        public SolidColorBrush QteColor { get; set; }
        public double BHP { get; set; }
        public SolidColorBrush BHPColor { get; set; }
        public double StartingKW { get; set; }
        public SolidColorBrush StartingKWColor { get; set; }
        public double StartingKVA { get; set; }
        public SolidColorBrush StartingKVAColor { get; set; }
        public string MaxStepVoltDip { get; set; }
        public SolidColorBrush MaxStepVoltDipColor { get; set; }
        public string MaxStepFreqDip { get; set; }
        public SolidColorBrush MaxStepFreqDipColor { get; set; }
        public string MaxVTHD { get; set; }
        public SolidColorBrush MaxVTHDColor { get; set; }
        public string AvailableKW { get; set; }
        public SolidColorBrush AvailableKWColor { get; set; }
        public string Model { get; set; }
        public SolidColorBrush ModelColor { get; set; }
        public string Alternator { get; set; }
        public SolidColorBrush AlternatorColor { get; set; }
        public string Acceptance { get; set; }
        public SolidColorBrush AcceptanceColor { get; set; }
    }
}
