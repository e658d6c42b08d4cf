namespace QuickSizeBO
{
    /// <summary>
    /// How a load is connected: 3_PHASES, or LOAD_PHASE_AB/BC/AC (phase to phase), LOAD_PHASE_AN/BN/CN (phase to neutral)
    /// </summary>
    public class LoadConnectionModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }

        public LoadConnectionModel Clone()
        {
            return (LoadConnectionModel)this.MemberwiseClone();
        }

        public bool IsPhaseToNeutral()
        {
            return name != null && name.StartsWith("LOAD_PHASE_") && name.EndsWith("N");
        }
    }
}
