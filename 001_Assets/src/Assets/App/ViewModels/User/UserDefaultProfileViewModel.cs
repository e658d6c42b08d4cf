/*
 * Shows the current user's profile for editing: names, company, contact details, postal address,
 * and a language and country chosen from lists in dataController. The constructor assigns both
 * lists and then calls ResetAndLoadUserData, which copies the text fields from CurrentUser and
 * matches language and country by id. Each setter notifies only when the value actually changes.
 */
using System.Collections.Generic;
using QuickSizeBO;
using System.Linq;
using Assets.App.Class;
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels.User
{
    public class UserDefaultProfileViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Option lists assigned once in the constructor from dataController directly, not from
        /// dataController.Load.
        /// </summary>
        private List<LanguageModel> languages;
        private List<CountryModel> countries;

        //value
        private string firstName;
        /// <summary>
        /// Text fields mirror CurrentUser; edits change only these copies until other code reads
        /// them back.
        /// </summary>
        private string lastName;
        private string companyName;
        private string jobTitle;
        private string email;
        private string telephone;
        private LanguageModel language;
        private CountryModel country;
        private string address;
        private string addressBis;
        private string city;
        private string state;
        private string zipCode;
        #endregion

        #region Traductions
        /// <summary>
        /// The first- and last-name labels use the account-creation keys; the other labels use keys
        /// with the FRM_USERDEFAULT_PFL prefix. Each is looked up on every read.
        /// </summary>
        public string FRM_AUTH_CREATE_FIRST_NAME => Traductions.GetTraduction("FRM_AUTH_CREATE_FIRST_NAME");
        public string FRM_AUTH_CREATE_LAST_NAME => Traductions.GetTraduction("FRM_AUTH_CREATE_LAST_NAME");
        public string FRM_USERDEFAULT_PFL_COMPANY_NAME => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_COMPANY_NAME");
        public string FRM_USERDEFAULT_PFL_JOB_TITLE => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_JOB_TITLE");
        public string FRM_USERDEFAULT_PFL_EMAIL => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_EMAIL");
        public string FRM_USERDEFAULT_PFL_PHONE => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_PHONE");
        public string FRM_USERDEFAULT_PFL_LANGUAGE => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_LANGUAGE");
        public string FRM_USERDEFAULT_PFL_COUNTRY => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_COUNTRY");
        public string FRM_USERDEFAULT_PFL_ADDRESS => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_ADDRESS");
        public string FRM_USERDEFAULT_PFL_CITY => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_CITY");
        public string FRM_USERDEFAULT_PFL_STATE => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_STATE");
        public string FRM_USERDEFAULT_PFL_ZIP => Traductions.GetTraduction("FRM_USERDEFAULT_PFL_ZIP");
        #endregion

        #region Getter / Setter
        /// <summary>
        /// Compared by reference, so assigning a different list with the same items still notifies.
        /// </summary>
        public List<LanguageModel> Languages
        {
            get { return languages; }
            set
            {
                if (languages != value)
                {
                    languages = value;
                    OnPropertyChanged("Languages");
                }
            }
        }

        public List<CountryModel> Countries
        {
            get { return countries; }
            set
            {
                if (countries != value)
                {
                    countries = value;
                    OnPropertyChanged("Countries");
                }
            }
        }

        /// <summary>
        /// String != compares content, so assigning an equal string raises no notification.
        /// </summary>
        public string FirstName
        {
            get { return firstName; }
            set
            {
                if (firstName != value)
                {
                    firstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                if (lastName != value)
                {
                    lastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        public string CompanyName
        {
            get { return companyName; }
            set
            {
                if (companyName != value)
                {
                    companyName = value;
                    OnPropertyChanged("CompanyName");
                }
            }
        }

        public string JobTitle
        {
            get { return jobTitle; }
            set
            {
                if (jobTitle != value)
                {
                    jobTitle = value;
                    OnPropertyChanged("JobTitle");
                }
            }
        }

        /// <summary>
        /// Stored as typed; no format check is done here.
        /// </summary>
        public string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        public string Telephone
        {
            get { return telephone; }
            set
            {
                if (telephone != value)
                {
                    telephone = value;
                    OnPropertyChanged("Telephone");
                }
            }
        }

        /// <summary>
        /// Compared with the model type's != operator; ResetAndLoadUserData assigns an element of
        /// Languages, or null.
        /// </summary>
        public LanguageModel Language
        {
            get { return language; }
            set
            {
                if (language != value)
                {
                    language = value;
                    OnPropertyChanged("Language");
                }
            }
        }

        /// <summary>
        /// Like Language, filled from Countries by id, or null when no id matches.
        /// </summary>
        public CountryModel Country
        {
            get { return country; }
            set
            {
                if (country != value)
                {
                    country = value;
                    OnPropertyChanged("Country");
                }
            }
        }

        /// <summary>
        /// Address and AddressBis are two independent free-text lines with no link between them.
        /// </summary>
        public string Address
        {
            get { return address; }
            set
            {
                if (address != value)
                {
                    address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        public string AddressBis
        {
            get { return addressBis; }
            set
            {
                if (addressBis != value)
                {
                    addressBis = value;
                    OnPropertyChanged("AddressBis");
                }
            }
        }

        public string City
        {
            get { return city; }
            set
            {
                if (city != value)
                {
                    city = value;
                    OnPropertyChanged("City");
                }
            }
        }

        /// <summary>
        /// Free text; it is not tied to Country.
        /// </summary>
        public string State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        public string ZipCode
        {
            get { return zipCode; }
            set
            {
                if (zipCode != value)
                {
                    zipCode = value;
                    OnPropertyChanged("ZipCode");
                }
            }
        }
        #endregion

        /// <summary>
        /// Lists must be set before ResetAndLoadUserData, because that method searches them.
        /// </summary>
        public UserDefaultProfileViewModel()
        {

            Languages = dataController.Languages;
            Countries = dataController.Countries;

            ResetAndLoadUserData();
        }

        /// <summary>
        /// Can be called again to discard edits and show the stored values. Requires CurrentUser,
        /// language and country to be non-null, since .id is read from each.
        /// </summary>
        public void ResetAndLoadUserData()
        {
            //algin current user value to display
            FirstName = dataController.User.CurrentUser.first_name;
            LastName = dataController.User.CurrentUser.last_name;
            CompanyName = dataController.User.CurrentUser.company_name;
            JobTitle = dataController.User.CurrentUser.job_title;
            Email = dataController.User.CurrentUser.email;
            Telephone = dataController.User.CurrentUser.telephone;
            // No match gives null, which leaves the language selection empty. For example, a user
            // language id not in Languages gives Language null.
            Language = Languages.FirstOrDefault(x => x.id == dataController.User.CurrentUser.language.id);
            Country = Countries.FirstOrDefault(x => x.id == dataController.User.CurrentUser.country.id);
            Address = dataController.User.CurrentUser.address;
            AddressBis = dataController.User.CurrentUser.address_bis;
            City = dataController.User.CurrentUser.city;
            State = dataController.User.CurrentUser.state;
            ZipCode = dataController.User.CurrentUser.zip_code;
        }
    }
}
