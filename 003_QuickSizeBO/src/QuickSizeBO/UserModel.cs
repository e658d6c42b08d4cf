/*
 * Holds a user's account, contact details and four profile objects, with defaults set by the
 * constructor. Only the language property raises PropertyChanged, and the other properties change
 * silently. Clone gives a copy with its own profiles and no subscribers, while country and
 * language stay shared with the original.
 */
using System;
using System.ComponentModel;

namespace QuickSizeBO
{
    public class UserModel : ICloneable, INotifyPropertyChanged
    {
        private LanguageModel _language;

        public int id { get; set; }
        public string login { get; set; }
        public string password { get; set; }
        public int? id_web { get; set; }
        public bool is_active { get; set; }
        public bool mail_confirmed { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string address { get; set; }
        public string address_bis { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip_code { get; set; }
        public string email { get; set; }
        public string telephone { get; set; }
        public string job_title { get; set; }
        public string company_name { get; set; }
        public CountryModel country { get; set; }
        public LanguageModel language
        {
            get
            {
                return _language;
            }
            set
            {
                // Compared with !=, so assigning the value already held raises no event.
                if (_language != value)
                {
                    _language = value;
                    OnPropertyChanged("language");
                }
            }
        }
        public ProfileElectricalModel profile_electrical { get; set; }
        public ProfileEngineModel profile_engine { get; set; }
        public ProfileRequirementsModel profile_requirements { get; set; }
        public ProfileSiteModel profile_site { get; set; }
        public string default_project_path { get; set; }

        public UserModel()
        {
            is_active = true;
            country = new CountryModel() { id = 235 };
            // This assignment goes through the setter, but no handler can be attached yet inside
            // the constructor, so no event fires.
            language = new LanguageModel() { id = 1 };
            profile_electrical = new ProfileElectricalModel();
            profile_engine = new ProfileEngineModel();
            profile_requirements = new ProfileRequirementsModel();
            profile_site = new ProfileSiteModel();
        }

        public object Clone()
        {
            UserModel ShallowCopy = (UserModel)this.MemberwiseClone();
            // MemberwiseClone also copies the event's delegate field, so clearing it stops the
            // original's handlers from being called by changes to the copy.
            ShallowCopy.PropertyChanged = null;
            // Each profile is replaced by its own Clone result, so all four must be non-null here,
            // as the constructor leaves them.
            ShallowCopy.profile_electrical = (ProfileElectricalModel)this.profile_electrical.Clone();
            ShallowCopy.profile_engine = (ProfileEngineModel)this.profile_engine.Clone();
            ShallowCopy.profile_requirements = (ProfileRequirementsModel)this.profile_requirements.Clone();
            ShallowCopy.profile_site = (ProfileSiteModel)this.profile_site.Clone();
            return ShallowCopy;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Reading the event into a local keeps the null check and the call on the same
            // delegate even if a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
