/*
 * Plain data holders for the choices of the spec configurators. Every class except
 * BookmarkDocumentModel derives from Translatable and has an int id. Each of those except
 * FuelTankModel also has a name.
 */
namespace QuickSizeBO.Quickspec
{
    // Choices of the spec configurators, read from the genset database (QuickspecDAO)

    public class OptionModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
        public bool is_accessory { get; set; }
        /// <summary>
        /// is_accessory and is_selected are plain flags that start false; nothing in these classes
        /// sets or checks them.
        /// </summary>
        public bool is_selected { get; set; }
    }

    public class EnclosureModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
        public int soundLevel { get; set; }
        /// <summary>
        /// soundLevel is held as an int and dba as a string, and nothing ties the two together, so
        /// code that changes one must keep the other in step.
        /// </summary>
        public string dba { get; set; }
    }

    public class FuelTankModel : Translatable
    {
        public int id { get; set; }
        /// <summary>
        /// Nullable, so a tank without a gallon count stays null rather than 0. Readers must check
        /// HasValue before doing arithmetic with it.
        /// </summary>
        public int? numberOfGallons { get; set; }
        public bool stateTank { get; set; }
        public bool engineeringSpecialOnly { get; set; }
    }

    public class BookmarkDocumentModel
    {
        /// <summary>
        /// Pairs one bookmark name with one document name. Nothing here keys the pairs, so several
        /// pairs can name the same bookmark.
        /// </summary>
        public string bookmark { get; set; }
        public string document { get; set; }
    }

    public class WarrantyModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class SilencerModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class LiteratureKitModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class EnclosureMaterialModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class CoolingSystemModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class ControllerModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class AirCleanerModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class CircuitBreakerRatingModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class ContactKitModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class TransferSwitchModel : Translatable
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
