namespace QuickSizeBO
{
    /// <summary>
    /// View model that owns a load
    /// </summary>
    public interface IViewModel
    {
    }
}
