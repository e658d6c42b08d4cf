/*
 * Edits the signed-in user's saved defaults across six pages, each a view bound to its own child
 * view model held here. Navigation swaps CurrentView and updates the step highlight and the
 * prev/next buttons; Cancel resets the pages. Submit runs in a fixed order: field validation, an
 * optional local password change, building a copy of the current user from the page values, then a
 * JSON post to the web API with a 45-second timeout. Every outcome except a reply saying the email
 * already exists saves that copy locally through UserDAO and makes it the current user.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;

using Assets.App.ViewModels.Shared;
using Assets.App.Views.User;

using Newtonsoft.Json;

using Noesis;

using QuickSizeBO;
using QuickSizeBO.WebResult;

using System;
using System.Collections.Generic;

using UniRx;
using UnityEngine;
using UnityEngine.Networking;

using QuicksizeDAL;


namespace Assets.App.ViewModels.User
{
    public class UserDefaultViewModel : BaseViewModel
    {
        public string FRM_USERDEFAULT_TITLE
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_TITLE"); }
        }

        public string FRM_USERDEFAULT_PROFILE
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_PROFILE"); }
        }

        public string FRM_USERDEFAULT_ELECTRICAL
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_ELECTRICAL"); }
        }

        public string FRM_USERDEFAULT_ENGINE
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_ENGINE"); }
        }

        public string FRM_USERDEFAULT_SITE
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE"); }
        }

        public string FRM_USERDEFAULT_REQUIREMENTS
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQUIREMENTS"); }
        }

        public string FRM_USERDEFAULT_OTHER
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_OTHER"); }
        }
        
        public string FRM_USERDEFAULT_RESET
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_RESET"); }
        }
        
        public string FRM_USERDEFAULT_SUBMIT
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_SUBMIT"); }
        }

        /// <summary>
        /// Shows the page for CurrentViewIndex. It is assigned only in ChangeView, from the Views
        /// dictionary.
        /// </summary>
        private UserControl currentView;
        public UserControl CurrentView
        {
            set
            {
                if (this.currentView != value)
                {
                    this.currentView = value;
                    this.OnPropertyChanged("CurrentView");
                }
            }
            get { return this.currentView; }
        }

        /// <summary>
        /// The step highlight for the page, set in ChangeView as 2 × index + 1: page 0 gives 1,
        /// page 3 gives 7, page 5 gives 11.
        /// </summary>
        private int selectedColumnIndex;
        public int SelectedColumnIndex
        {
            set
            {
                if(this.selectedColumnIndex != value)
                {
                    this.selectedColumnIndex = value;
                    this.OnPropertyChanged("SelectedColumnIndex");
                }
            }
            get { return this.selectedColumnIndex; }
        }
        
        /// <summary>
        /// Off only on page 0; NextButtonEnabled is off only on page 5.
        /// </summary>
        private bool prevButtonEnabled;
        public bool PrevButtonEnabled
        {
            set
            {
                if (this.prevButtonEnabled != value)
                {
                    this.prevButtonEnabled = value;
                    this.OnPropertyChanged("PrevButtonEnabled");
                }
            }
            get { return this.prevButtonEnabled; }
        }
        
        private bool nextButtonEnabled;
        public bool NextButtonEnabled
        {
            set
            {
                if (this.nextButtonEnabled != value)
                {
                    this.nextButtonEnabled = value;
                    this.OnPropertyChanged("NextButtonEnabled");
                }
            }
            get { return this.nextButtonEnabled; }
        }

        /// <summary>
        /// NavigateCommand takes "next", "prev" or a page number from "0" to "5" as text.
        /// </summary>
        public DelegateCommand NavigateCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }
        public DelegateCommand SubmitCommand { get; protected set; }

        /// <summary>
        /// Keys run from 0 to 5 with no gaps. Navigate relies on this when it treats Views.Count -
        /// 1 as the last page.
        /// </summary>
        Dictionary<int, UserControl> Views;

        /// <summary>
        /// Index of the page shown. Only ChangeView changes it, and Navigate reads it for next and
        /// prev.
        /// </summary>
        int CurrentViewIndex;

        /// <summary>
        /// These same instances are the pages' DataContext. What the user edits on a page is
        /// therefore what Cancel resets and what DataIsValid and BuildUserModel read.
        /// </summary>
        UserDefaultProfileViewModel profileVM;
        UserDefaultElectricalViewModel electricalVM;
        UserDefaultEngineViewModel engineVM;
        UserDefaultSiteViewModel siteVM;
        UserDefaultRequirementsViewModel requirementsVM;
        UserDefaultOtherViewModel otherVM;

        public UserDefaultViewModel() : base()
        {
            this.NavigateCommand = new DelegateCommand(this.Navigate);
            this.CancelCommand = new DelegateCommand(this.Cancel);
            this.SubmitCommand = new DelegateCommand(this.Submit);

            // The child view models must exist before the views below, which receive them as
            // DataContext. UserDefaultOther is also passed otherVM in its constructor.
            this.profileVM = new UserDefaultProfileViewModel();
            this.electricalVM = new UserDefaultElectricalViewModel();
            this.engineVM = new UserDefaultEngineViewModel();
            this.siteVM = new UserDefaultSiteViewModel();
            this.requirementsVM = new UserDefaultRequirementsViewModel();
            this.otherVM = new UserDefaultOtherViewModel();

            this.Views = new Dictionary<int, UserControl>();
            this.Views.Add(0, new UserDefaultProfile() { DataContext = profileVM });
            this.Views.Add(1, new UserDefaultElectrical() { DataContext = electricalVM });
            this.Views.Add(2, new UserDefaultEngine() { DataContext = engineVM });
            this.Views.Add(3, new UserDefaultSite() { DataContext = siteVM });
            this.Views.Add(4, new UserDefaultRequirements() { DataContext = requirementsVM });
            this.Views.Add(5, new UserDefaultOther(this.otherVM) { DataContext = otherVM });

            // Runs last because ChangeView reads Views. It opens on the profile page with Prev
            // disabled.
            this.ChangeView(0);
        }
        
        private void Navigate(object parameter)
        {
            // ToString on a null parameter throws. Strings not listed below are ignored and leave
            // the page as it is.
            switch (parameter.ToString())
            {
                case "next":
                    // Nothing changes at the ends: "next" on page 5 or "prev" on page 0 is a
                    // no-op.
                    if (this.CurrentViewIndex < this.Views.Count - 1)
                    {
                        this.ChangeView(this.CurrentViewIndex + 1);
                    }
                    break;
                case "prev":
                    if (this.CurrentViewIndex > 0)
                    {
                        this.ChangeView(this.CurrentViewIndex - 1);
                    }
                    break;
                case "0":
                    this.ChangeView(0);
                    break;
                case "1":
                    this.ChangeView(1);
                    break;
                case "2":
                    this.ChangeView(2);
                    break;
                case "3":
                    this.ChangeView(3);
                    break;
                case "4":
                    this.ChangeView(4);
                    break;
                case "5":
                    this.ChangeView(5);
                    break;
            }
        }

        private void Cancel(object parameter)
        {
            // Five pages are reset and reloaded from stored user data, while the other page is
            // only reset. The page shown does not change.
            this.profileVM.ResetAndLoadUserData();
            this.electricalVM.ResetAndLoadUserData();
            this.engineVM.ResetAndLoadUserData();
            this.requirementsVM.ResetAndLoadUserData();
            this.siteVM.ResetAndLoadUserData();
            this.otherVM.Reset();
        }
        
        private void Submit(object parameter)
        {
            // Each failed check shows its own error message before returning false, so Submit just
            // stops here.
            if (!this.DataIsValid())
            {
                return;
            }
            // Runs before BuildUserModel because it may store a new encrypted password on
            // CurrentUser. The clone then carries that password to the server and to the local
            // save.
            if (!this.CheckAndChangeLocalPassword())
            {
                return;
            }
            // modifiedUser is captured by both handlers below and is saved locally on every
            // outcome except an existing email.
            UserModel modifiedUser = this.BuildUserModel();
            // The loading animation stays up until one of the two handlers below stops it.
            this.DisplayLoadingAnimation();

            // Posts the model as UTF-8 JSON to user/SynchronizeUserAccount. If no response arrives
            // within 45 seconds, the timeout error goes to the error handler.
            Observable
                .Timeout(
                    ObservableWWW.Post(
                        WebController.WEBAPIURL + "user/SynchronizeUserAccount",
                        System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(modifiedUser)),
                        WwwUtility.GetWwwHeaders()
                    ),
                    TimeSpan.FromSeconds(45)
                )
                .Subscribe(
                    (synchroResult) =>
                    {
                        // Only an email already in use on the server blocks the local save. The
                        // user is told, and the form keeps its values.
                        var onlineSyncResult = JsonConvert.DeserializeObject<SyncUserAccountResult>(synchroResult);
                        if (onlineSyncResult.EmailAlreadyExists)
                        {
                            StopDisplayLoadingAnimation();

                            this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_EMAIL_ALREADY_EXISTS")));
                            return;
                        }
                        
                        StopDisplayLoadingAnimation();

                        // Saves locally, makes the copy the current user and clears the other
                        // page's fields.
                        this.UpdateLocalUser(modifiedUser);
                        this.otherVM.Reset();
                    },
                    (onError) =>
                    {
                        // Any failure, including the timeout, still saves the changes locally, so
                        // edits made without a connection are kept on the device.
                        StopDisplayLoadingAnimation();

                        this.UpdateLocalUser(modifiedUser);
                        this.otherVM.Reset();
                    }
                );
        }

        /// <summary>
        /// Unknown indexes are ignored. The index is stored before CurrentView so that Navigate
        /// sees the new page on its next call.
        /// </summary>
        private void ChangeView(int index)
        {
            if (!this.Views.ContainsKey(index))
            {
                return;
            }
            this.CurrentViewIndex = index;
            this.CurrentView = this.Views[index];
            switch (index)
            {
                case 0:
                    this.SelectedColumnIndex = 1;
                    this.PrevButtonEnabled = false;
                    this.NextButtonEnabled = true;
                    break;
                case 1:
                    this.SelectedColumnIndex = 3;
                    this.PrevButtonEnabled = true;
                    this.NextButtonEnabled = true;
                    break;
                case 2:
                    this.SelectedColumnIndex = 5;
                    this.PrevButtonEnabled = true;
                    this.NextButtonEnabled = true;
                    break;
                case 3:
                    this.SelectedColumnIndex = 7;
                    this.PrevButtonEnabled = true;
                    this.NextButtonEnabled = true;
                    break;
                case 4:
                    this.SelectedColumnIndex = 9;
                    this.PrevButtonEnabled = true;
                    this.NextButtonEnabled = true;
                    break;
                case 5:
                    this.SelectedColumnIndex = 11;
                    this.PrevButtonEnabled = true;
                    this.NextButtonEnabled = false;
                    break;
            }
        }
        
        private bool DataIsValid()
        {
            // The three password fields decide which password is validated: if any of them is
            // empty, the stored value on CurrentUser is used instead.
            string oldPassword = this.otherVM.OldPassword.Password;
            string newPassword;
            if (string.IsNullOrEmpty(oldPassword) ||
                string.IsNullOrEmpty(this.otherVM.NewPassword.Password) ||
                string.IsNullOrEmpty(this.otherVM.NewPasswordConfirm.Password))
            {
                // The stored password is the encrypted form that CheckAndChangeLocalPassword
                // compares against, so it need not match the plain format rules.
                newPassword = this.dataController.User.CurrentUser.password;
            }
            else
            {
                newPassword = this.otherVM.NewPassword.Password;
            }
            // Validates the login, the chosen password and the profile fields from profileVM in
            // one call; only the flags checked below are acted on.
            UserDataValidationResult onlineResult =
                Authentification_Validator.DataValidation(
                    this.dataController.User.CurrentUser.login,
                    newPassword,
                    this.profileVM.Email,
                    this.profileVM.FirstName,
                    this.profileVM.LastName,
                    this.profileVM.CompanyName,
                    this.profileVM.JobTitle,
                    this.profileVM.Telephone,
                    this.profileVM.ZipCode
                );
            // A password format error counts only when a new password was typed. Example: with all
            // three fields empty, newPassword equals the stored value and this condition is false.
            if (onlineResult.InvalidPasswordFormat && newPassword != this.dataController.User.CurrentUser.password)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD_FORMAT")));
                return false;
            }
            // The checks stop at the first failure. The contact fields, from first name to zip
            // code, share one message.
            if (onlineResult.InvalidMailFormat)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_MAIL_FORMAT")));
                return false;
            }
            if (onlineResult.InvalidFirstName)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }
            if (onlineResult.InvalidLastName)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }
            if (onlineResult.InvalidCompanyName)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }
            if (onlineResult.InvalidJobTitle)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }
            if (onlineResult.InvalidPhone)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }
            if (onlineResult.InvalidZipCode)
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONTACT_INFORMATION")));
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns true with no change when the new password field is empty, even if an old
        /// password was typed. Otherwise the new and confirm fields must match exactly, the new
        /// password must pass the format check, and the encrypted old password must equal the
        /// stored one. Each failure shows its own message and returns false.
        /// </summary>
        private bool CheckAndChangeLocalPassword()
        {
            string oldPassword = this.otherVM.OldPassword.Password;
            string newPassword = this.otherVM.NewPassword.Password;
            string newPasswordConfirm = this.otherVM.NewPasswordConfirm.Password;
            if (string.IsNullOrEmpty(newPassword))
            {
                return true;
            }
            if (newPassword.Equals(newPasswordConfirm))
            {
                if (Authentification_Validator.PasswordFormatIsValid(newPassword))
                {
                    // The typed old password goes through Crypt.Encrypt so it can be compared with
                    // the stored encrypted value.
                    if (Crypt.Encrypt(oldPassword, true).Equals(this.dataController.User.CurrentUser.password))
                    {
                        // CurrentUser.password is replaced before the save, so it stays changed in
                        // memory whatever UpdateUserAccount returns. That return value becomes the
                        // result.
                        this.dataController.User.CurrentUser.password = Crypt.Encrypt(newPassword, true);
                        UserDAO dao = new UserDAO(null);
                        return dao.UpdateUserAccount(this.dataController.User.CurrentUser);
                    }
                    else
                    {
                        this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_USERDEFAULT_PASSWORD_ERROR")));
                    }
                }
                else
                {
                    this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_INCORRECT_PASSWORD_FORMAT")));
                }
            }
            else
            {
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_CONFIRM_PASSWORD")));
            }
            return false;
        }
        
        /// <summary>
        /// Both Submit handlers call this with the built copy. The current user, notifications and
        /// language change only when the local save succeeds.
        /// </summary>
        private void UpdateLocalUser(UserModel user)
        {
            UserDAO dao = new UserDAO(null);
            if (dao.UpdateUserAccount(user))
            {
                // Met à jour
                this.dataController.User.CurrentUser = user;
                // Tells the app event controller that the user changed, after CurrentUser has been
                // replaced.
                this.SendMessageToAppEventController("UpdateUser", null);

                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Success, Traductions.GetTraduction("FRM_USERDEFAULT_USER_UPDATE_OK")));

                // Si c'était le premier démarrage
                if (this.dataController.User.GetUserFirstOpening() == this.dataController.User.CurrentUser.id)
                {
                    // Reached when the stored first-opening marker equals this user's id: the
                    // marker is cleared to 0 and the project list is shown.
                    this.dataController.User.SetUserFirstOpening(0);
                    this.SendMessageToRendererController("DisplayProjects", null);
                }

                // Languages are compared by id, so the language switches only when the chosen one
                // differs from the one in use.
                if (user.language.id != this.dataController.CurrentLanguage.id)
                {
                    this.dataController.ChangeLanguage(user.language);
                }
            }
            else
            {
                // Shown when the local save fails; CurrentUser keeps its previous value.
                this.DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_LOGIN_SYNCHRO_PROBLEM")));
            }
        }
        
        /// <summary>
        /// Starts from a Clone of CurrentUser, so fields the pages do not edit keep their current
        /// values. The current user is replaced only later, by UpdateLocalUser, after a successful
        /// local save.
        /// </summary>
        private UserModel BuildUserModel()
        {
            UserModel user = (this.dataController.User.CurrentUser.Clone() as UserModel);
            user.first_name = this.profileVM.FirstName;
            user.last_name = this.profileVM.LastName;
            user.company_name = this.profileVM.CompanyName;
            user.job_title = this.profileVM.JobTitle;
            user.email = this.profileVM.Email;
            user.telephone = this.profileVM.Telephone;
            user.language = this.profileVM.Language;
            user.country = this.profileVM.Country;
            user.address = this.profileVM.Address;
            user.address_bis = this.profileVM.AddressBis;
            user.city = this.profileVM.City;
            user.state = this.profileVM.State;
            user.zip_code = this.profileVM.ZipCode;
            // Electrical, engine and most requirement values are copied as the pages hold them,
            // with no unit conversion.
            user.profile_electrical.voltage = this.electricalVM.Voltage;
            user.profile_electrical.phase = this.electricalVM.Phase;
            user.profile_electrical.frequency = this.electricalVM.Frequency;
            user.profile_electrical.alt_temp_rise_duty = this.electricalVM.AltTempRiseDuty;
            user.profile_electrical.qte_gens = this.electricalVM.QteGens;
            user.profile_engine.fuel_type = this.engineVM.FuelType;
            user.profile_engine.genset_application = this.engineVM.GensetApplication;
            user.profile_engine.min_load = this.engineVM.MinLoad;
            user.profile_engine.max_load = this.engineVM.MaxLoad;
            // Altitude and temperature are stored in feet and Fahrenheit. When the current unit is
            // metric, the page values are converted; otherwise they are copied as entered.
            user.profile_site.altitude = dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? new UnitConverter().GetLenghtFeet(this.siteVM.Altitude) : this.siteVM.Altitude;
            user.profile_site.application = this.siteVM.Application;
            user.profile_site.country = this.siteVM.Country; 
            user.profile_site.max_ambiant_temp = dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? new UnitConverter().GetTempFahrenheit(this.siteVM.Temperature) : this.siteVM.Temperature;
            user.profile_site.unit_category = this.siteVM.UnitCategory;
            // CSA, Seismic and UL2200 are true only when the selected entry's Key is exactly
            // "REQUIRED"; any other key gives false.
            user.profile_requirements.csa = this.requirementsVM.CSA.Key == "REQUIRED";
            user.profile_requirements.frequency_dip = this.requirementsVM.FrequencyDip;
            user.profile_requirements.harmonic_distorsion = this.requirementsVM.HarmonicDistortionValue;
            user.profile_requirements.iso_8528 = this.requirementsVM.Iso8528;
            user.profile_requirements.seismic = this.requirementsVM.Seismic.Key == "REQUIRED";
            user.profile_requirements.ul_2200 = this.requirementsVM.UL2200.Key == "REQUIRED";
            user.profile_requirements.voltage_dip = this.requirementsVM.VoltageDip;
            return user;
        }
    }
}
