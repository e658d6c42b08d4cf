/*
 * Carries outcome flags, a web id and error text from synchronizing a user account; the flags are
 * independent booleans, so nothing here stops several being true together.
 */
namespace QuickSizeBO.WebResult
{
    public class SyncUserAccountResult
    {
        public bool UserAccountAlreadyExists { get; set; }
        public bool UserAccountCreated { get; set; }
        public bool InvalidPassword { get; set; }
        public bool IsSynchronized { get; set; }
        public bool LoginPasswordAlreadyExists { get; set; }
        public bool EmailAlreadyExists { get; set; }
        public int IdWeb { get; set; }
        public string ErrorMessage { get; set; }
    }
}
