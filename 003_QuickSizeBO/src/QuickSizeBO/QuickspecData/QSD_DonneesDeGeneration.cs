namespace QuickSizeBO.QuickspecData
{
    /// <summary>
    /// Data of one spec, sent to the web API's spec generator
    /// </summary>
    public class QSD_DonneesDeGeneration
    {
    }
}
