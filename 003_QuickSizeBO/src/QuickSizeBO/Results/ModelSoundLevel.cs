namespace QuickSizeBO
{
    /// <summary>
    /// Sound levels of a genset model (dB(A))
    /// </summary>
    public class ModelSoundLevel
    {
        public int GeneratorId { get; set; }
        public decimal? WeatherSoundLevel { get; set; }
        public decimal? SoundLevel1 { get; set; }
        public decimal? SoundLevel2 { get; set; }
    }
}
