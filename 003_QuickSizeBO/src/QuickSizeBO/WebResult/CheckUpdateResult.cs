/*
 * Holds two flags from an update check: whether updating is permitted and whether an update
 * exists.
 */
namespace QuickSizeBO.WebResult
{
    public class CheckUpdateResult
    {
        public bool CanUpdate { get; set; }
        public bool UpdateAvailable { get; set; }
    }
}
