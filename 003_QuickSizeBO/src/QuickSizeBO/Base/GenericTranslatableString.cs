/*
 * Adds a string Key to the Translatable base, so a translatable entry can be identified by a
 * string.
 */
namespace QuickSizeBO
{
    public class GenericTranslatableString : Translatable
    {
        public string Key { get; set; }
    }
}
