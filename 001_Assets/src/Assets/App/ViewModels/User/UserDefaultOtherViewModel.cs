/*
 * Supplies translated labels and three password boxes for the change-password section. Reset
 * replaces all three with new PasswordBox instances, which drops anything typed. The constructor
 * calls Reset, so the properties are never null after construction.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Noesis;

namespace Assets.App.ViewModels.User
{
    public class UserDefaultOtherViewModel : BaseViewModel
    {
        #region Traductions
        public string FRM_USER_DEFAULTS_ACCOUNT_ACTIVATED => Traductions.GetTraduction("FRM_USER_DEFAULTS_ACCOUNT_ACTIVATED");
        public string PASSWORD_CHANGE => Traductions.GetTraduction("PASSWORD_CHANGE");
        public string PASSWORD_OLD => Traductions.GetTraduction("PASSWORD_OLD");
        public string PASSWORD_NEW => Traductions.GetTraduction("PASSWORD_NEW");
        public string PASSWORD_CONFIRM => Traductions.GetTraduction("PASSWORD_CONFIRM");
        #endregion

        public PasswordBox OldPassword { get; set; }
        public PasswordBox NewPassword { get; set; }
        public PasswordBox NewPasswordConfirm { get; set; }
        public UserDefaultOtherViewModel()
        {
            Reset();
        }

        /// <summary>
        /// Creates new controls instead of clearing the existing ones, so anything holding the old
        /// boxes keeps their content.
        /// </summary>
        public void Reset()
        {
            OldPassword = new PasswordBox();
            NewPassword = new PasswordBox();
            NewPasswordConfirm = new PasswordBox();
        }
    }
}
