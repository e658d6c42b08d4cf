using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO;
using System.Collections.Generic;
using System.Linq;

namespace Assets.App.ViewModels.User
{
    /// <summary>
    /// Edits the user's default requirements. Choosing an ISO 8528 entry or a required/not-required
    /// option updates other fields, so the order of assignments in ResetAndLoadUserData matters.
    /// </summary>
    public class UserDefaultRequirementsViewModel : BaseViewModel
    {
        /// <summary>
        /// Le set ISO
        /// </summary>
        private List<Iso8528Model> isos8528;

        /// <summary>
        /// The required or not
        /// </summary>
        private List<GenericTranslatableString> requiredOrNot;

        /// <summary>
        /// The iso 8528
        /// </summary>
        private Iso8528Model iso8528;

        /// <summary>
        /// The voltage dip
        /// </summary>
        private double voltageDip;

        /// <summary>
        /// The frequency dip
        /// </summary>
        private double frequencyDip;

        /// <summary>
        /// The harmonic distorsion
        /// </summary>
        private GenericTranslatableString harmonicDistortion;

        /// <summary>
        /// The harmonic distorsion value
        /// </summary>
        private double? harmonicDistortionValue;

        /// <summary>
        /// The seismic
        /// </summary>
        private GenericTranslatableString seismic;

        /// <summary>
        /// The has requirement ul2200
        /// </summary>
        private GenericTranslatableString ul2200;

        /// <summary>
        /// The csa
        /// </summary>
        private GenericTranslatableString csa;

        /// <summary>
        /// The enable iso change
        /// </summary>
        private bool isoUserDefined;

        /// <summary>
        /// The enable harmonic distortion
        /// </summary>
        private bool harmonicDistortionRequired;

        /// <summary>
        /// Frms the userdefault requise iso8528.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise iso8528.
        /// </value>
        public string FRM_USERDEFAULT_REQ_ISO8528
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_ISO8528"); }
        }

        /// <summary>
        /// Frms the userdefault requise voltage dip.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise voltage dip.
        /// </value>
        public string FRM_USERDEFAULT_REQ_VOLTAGE_DIP
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_VOLTAGE_DIP"); }
        }

        /// <summary>
        /// Frms the userdefault requise frequency dip.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise frequency dip.
        /// </value>
        public string FRM_USERDEFAULT_REQ_FREQUENCY_DIP
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_FREQUENCY_DIP"); }
        }

        /// <summary>
        /// Frms the userdefault requise harmonic distorsion.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise harmonic distorsion.
        /// </value>
        public string FRM_USERDEFAULT_REQ_HARMONIC_DISTORSION
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_HARMONIC_DISTORSION"); }
        }

        /// <summary>
        /// Frms the userdefault requise seismic.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise seismic.
        /// </value>
        public string FRM_USERDEFAULT_REQ_SEISMIC
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_SEISMIC"); }
        }

        /// <summary>
        /// Frms the userdefault requise UL2200.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise UL2200.
        /// </value>
        public string FRM_USERDEFAULT_REQ_UL_2200
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_UL_2200"); }
        }

        /// <summary>
        /// Frms the userdefault requise c.
        /// </summary>
        /// <value>
        /// The FRM userdefault requise c.
        /// </value>
        public string FRM_USERDEFAULT_REQ_CSA
        {
            get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_CSA"); }
        }


        /// <summary>
        /// Gets or sets the set ISO.
        /// </summary>
        /// <value>The set ISO.</value>
        public List<Iso8528Model> Isos8528
        {
            get
            {
                return isos8528;
            }
            set
            {
                if (isos8528 != value)
                {
                    isos8528 = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the required or not.
        /// </summary>
        /// <value>The required or not.</value>
        public List<GenericTranslatableString> RequiredOrNot
        {
            get
            {
                return requiredOrNot;
            }
            set
            {
                if (requiredOrNot != value)
                {
                    requiredOrNot = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the iso 8528.
        /// </summary>
        /// <value>The iso 8528.</value>
        public Iso8528Model Iso8528
        {
            get
            {
                return iso8528;
            }
            set
            {
                if (iso8528 != value)
                {
                    iso8528 = value;
                    OnPropertyChanged();

                    // Id 0 marks the user-defined entry. It makes the dips editable and keeps
                    // their current values. Any other id copies that entry's dips over them. The
                    // value must not be null, because its id is read after the field is stored and
                    // the change is raised.
                    if (iso8528.id == 0)
                    {
                        IsoUserDefined = true;
                    }
                    else
                    {
                        IsoUserDefined = false;

                        // The dips are copied only when the selection changes. Editing the dips
                        // afterwards does not change the selected entry.
                        FrequencyDip = iso8528.frequency_dip;
                        VoltageDip = iso8528.voltage_dip;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the voltage dip.
        /// </summary>
        /// <value>The voltage dip.</value>
        public double VoltageDip
        {
            get
            {
                return voltageDip;
            }
            set
            {
                double newValue = value;
                // SetRange receives newValue by ref with bounds 0 and 1. The comparison and the
                // stored value use what it leaves there, so an input that ends up equal to the
                // current value raises no notification.
                SetRange(ref newValue, 0, 1);

                if (voltageDip != newValue)
                {
                    voltageDip = newValue;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the frequency dip.
        /// </summary>
        /// <value>The frequency dip.</value>
        public double FrequencyDip
        {
            get
            {
                return frequencyDip;
            }
            set
            {
                double newValue = value;
                // Uses the same 0 to 1 bounds and by-ref handling as VoltageDip.
                SetRange(ref newValue, 0, 1);

                if (frequencyDip != newValue)
                {
                    frequencyDip = newValue;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the harmonic distortion.
        /// </summary>
        /// <value>The harmonic distortion.</value>
        public GenericTranslatableString HarmonicDistortion
        {
            get
            {
                return harmonicDistortion;
            }
            set
            {
                if (harmonicDistortion != value)
                {
                    harmonicDistortion = value;
                    OnPropertyChanged();

                    // Setting null changes neither the required flag nor the value. Both keep
                    // their earlier state.
                    if (harmonicDistortion != null)
                    {
                        // Only the key "REQUIRED" enables the value. Any other key clears it to
                        // null. Switching to required starts at 0.2, which is the upper bound
                        // passed to SetRange in HarmonicDistortionValue.
                        if (harmonicDistortion.Key == "REQUIRED")
                        {
                            HarmonicDistortionRequired = true;
                            HarmonicDistortionValue = 0.2;
                        }
                        else
                        {
                            HarmonicDistortionRequired = false;
                            HarmonicDistortionValue = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the harmonic distortion value.
        /// </summary>
        /// <value>The harmonic distortion value.</value>
        public double? HarmonicDistortionValue
        {
            get
            {
                return harmonicDistortionValue;
            }
            set
            {
                // The 0.05 to 0.2 bounds are applied to the nullable value itself, which is then
                // compared and stored. Null is how the HarmonicDistortion setter marks the value
                // as not required.
                SetRange(ref value, 0.05, 0.2);

                if (harmonicDistortionValue != value)
                {
                    harmonicDistortionValue = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the seismic.
        /// </summary>
        /// <value>The seismic.</value>
        public GenericTranslatableString Seismic
        {
            get
            {
                return seismic;
            }
            set
            {
                if (seismic != value)
                {
                    seismic = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the UL2200.
        /// </summary>
        /// <value>The UL2200.</value>
        public GenericTranslatableString UL2200
        {
            get
            {
                return ul2200;
            }
            set
            {
                if (ul2200 != value)
                {
                    ul2200 = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the CSA.
        /// </summary>
        /// <value>The CSA.</value>
        public GenericTranslatableString CSA
        {
            get
            {
                return csa;
            }
            set
            {
                if (csa != value)
                {
                    csa = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the iso user defined.
        /// </summary>
        /// <value><c>true</c> if [iso user defined]; otherwise, <c>false</c>.</value>
        public bool IsoUserDefined
        {
            get
            {
                return isoUserDefined;
            }
            set
            {
                if (isoUserDefined != value)
                {
                    isoUserDefined = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the harmonic distortion required.
        /// </summary>
        /// <value><c>true</c> if [harmonic distortion required]; otherwise, <c>false</c>.</value>
        public bool HarmonicDistortionRequired
        {
            get
            {
                return harmonicDistortionRequired;
            }
            set
            {
                if (harmonicDistortionRequired != value)
                {
                    harmonicDistortionRequired = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefaultRequirementsViewModel" /> class.
        /// </summary>
        public UserDefaultRequirementsViewModel()
        {
            // Isos 8528
            Isos8528 = dataController.Load.Isos8528;

            // RequiredOrNot
            RequiredOrNot = dataController.Load.RequiredOrNot;

            // Charge les données utilisateur
            ResetAndLoadUserData();
        }

        /// <summary>
        /// Resets the and load user datas.
        /// </summary>
        public void ResetAndLoadUserData()
        {
            // ISO 8528
            if (dataController.User.CurrentUser.profile_requirements.iso_8528 != null)
            {
                // Iso8528 must be set before the dips. For a catalogue entry its setter copies
                // that entry's dips, and the two assignments below then replace them with the
                // saved profile values. If no entry has the saved id, the selection is null.
                Iso8528 = Isos8528.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_requirements.iso_8528.id);
            }
            else
            {
                // With no saved ISO entry, the id 0 entry is chosen, which marks the dips as
                // user-defined.
                Iso8528 = Isos8528.FirstOrDefault(x => x.id == 0);
            }

            // VoltageDip
            VoltageDip = dataController.User.CurrentUser.profile_requirements.voltage_dip;

            // FrequencyDip
            FrequencyDip = dataController.User.CurrentUser.profile_requirements.frequency_dip;

            // HarmonicDistortion and HarmonicDistortionValue
            if (dataController.User.CurrentUser.profile_requirements.harmonic_distorsion != null)
            {
                // A change to required makes the setter put 0.2 in the value, and the next line
                // replaces it with the saved value. The value is assigned here even when the
                // selection was already required, because the setter then does nothing.
                HarmonicDistortion = RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");
                HarmonicDistortionValue = dataController.User.CurrentUser.profile_requirements.harmonic_distorsion;
            }
            else
            {
                // The explicit null on the next line is needed when the selection was already not
                // required, because the setter then skips clearing the value.
                HarmonicDistortion = RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                HarmonicDistortionValue = null;
            }

            // Seismic
            Seismic = (dataController.User.CurrentUser.profile_requirements.seismic) ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");

            // Ul2200
            UL2200 = (dataController.User.CurrentUser.profile_requirements.ul_2200) ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");

            // CSA
            CSA = (dataController.User.CurrentUser.profile_requirements.csa) ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");

        }
    }
}
