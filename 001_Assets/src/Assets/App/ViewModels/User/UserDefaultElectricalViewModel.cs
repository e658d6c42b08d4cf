/*
 * Shows the current user's default electrical settings as selections taken from option lists. The
 * constructor first copies five option lists from dataController.Load and then calls
 * ResetAndLoadUserData, which picks the entries matching the user's profile_electrical. Voltage,
 * frequency and alternator temperature-rise duty are looked up by id, so each selection is an
 * element of its list rather than the profile's own object. Phase and QteGens are plain ints
 * copied straight from the profile. The lists must be assigned before the lookup runs, because
 * ResetAndLoadUserData searches them.
 */
using System.Collections.Generic;
using QuickSizeBO;
using System.Linq;
using Assets.App.Class;
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels.User
{
    public class UserDefaultElectricalViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Option lists filled once by the constructor. Their setters compare by reference, so only
        /// assigning a different list notifies.
        /// </summary>
        private List<VoltageModel> voltages;
        private List<int> phases;
        private List<FrequencyModel> frequencies;
        private List<AltTempRiseDutyModel> altTempRiseDuties;
        private List<int> qtesGens;

        //value
        private VoltageModel voltage;
        /// <summary>
        /// Current selections. phase and qteGens are stored as given and are not checked against
        /// Phases or QtesGens.
        /// </summary>
        private int phase;
        private FrequencyModel frequency;
        private AltTempRiseDutyModel altTempRiseDuty;
        private int qteGens;

        #endregion

        #region Traductions
        /// <summary>
        /// Each label calls Traductions.GetTraduction on every read, with a key equal to the
        /// property name.
        /// </summary>
        public string FRM_USERDEFAULT_ELC_VOLTAGE => Traductions.GetTraduction("FRM_USERDEFAULT_ELC_VOLTAGE");
        public string FRM_USERDEFAULT_ELC_PHASE => Traductions.GetTraduction("FRM_USERDEFAULT_ELC_PHASE");
        public string FRM_USERDEFAULT_ELC_FREQUENCY => Traductions.GetTraduction("FRM_USERDEFAULT_ELC_FREQUENCY");
        public string FRM_USERDEFAULT_ELC_ALT_TEMP_RISE => Traductions.GetTraduction("FRM_USERDEFAULT_ELC_ALT_TEMP_RISE");
        public string FRM_USERDEFAULT_ELC_QTE_GENS => Traductions.GetTraduction("FRM_USERDEFAULT_ELC_QTE_GENS");
        #endregion

        #region Getter / Setter
        public List<VoltageModel> Voltages
        {
            get { return voltages; }
            set
            {
                if (voltages != value)
                {
                    voltages = value;
                    OnPropertyChanged("Voltages");
                }
            }
        }

        public List<int> Phases
        {
            get { return phases; }
            set
            {
                if (phases != value)
                {
                    phases = value;
                    OnPropertyChanged("Phases");
                }
            }
        }

        public List<FrequencyModel> Frequencies
        {
            get { return frequencies; }
            set
            {
                if (frequencies != value)
                {
                    frequencies = value;
                    OnPropertyChanged("Frequencies");
                }
            }
        }

        public List<AltTempRiseDutyModel> AltTempRiseDuties
        {
            get { return altTempRiseDuties; }
            set
            {
                if (altTempRiseDuties != value)
                {
                    altTempRiseDuties = value;
                    OnPropertyChanged("AltTempRiseDuties");
                }
            }
        }

        public List<int> QtesGens
        {
            get { return qtesGens; }
            set
            {
                if (qtesGens != value)
                {
                    qtesGens = value;
                    OnPropertyChanged("QtesGens");
                }
            }
        }

        /// <summary>
        /// Normally assigned by ResetAndLoadUserData, so it holds an instance from Voltages, or
        /// null.
        /// </summary>
        public VoltageModel Voltage
        {
            get { return voltage; }
            set
            {
                if (voltage != value)
                {
                    voltage = value;
                    OnPropertyChanged("Voltage");
                }
            }
        }

        /// <summary>
        /// An int, so a profile value missing from Phases is still stored and shown.
        /// </summary>
        public int Phase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;
                    OnPropertyChanged("Phase");
                }
            }
        }

        public FrequencyModel Frequency
        {
            get { return frequency; }
            set
            {
                if (frequency != value)
                {
                    frequency = value;
                    OnPropertyChanged("Frequency");
                }
            }
        }

        public AltTempRiseDutyModel AltTempRiseDuty
        {
            get { return altTempRiseDuty; }
            set
            {
                if (altTempRiseDuty != value)
                {
                    altTempRiseDuty = value;
                    OnPropertyChanged("AltTempRiseDuty");
                }
            }
        }

        public int QteGens
        {
            get { return qteGens; }
            set
            {
                if (qteGens != value)
                {
                    qteGens = value;
                    OnPropertyChanged("QteGens");
                }
            }
        }
        #endregion

        /// <summary>
        /// Lists are assigned before ResetAndLoadUserData because the id lookups run against them.
        /// </summary>
        public UserDefaultElectricalViewModel()
        {

            Voltages = dataController.Load.Voltages;
            Phases = dataController.Load.Phases;
            Frequencies = dataController.Load.Frequencies;
            AltTempRiseDuties = dataController.Load.AltTempRiseDuties;
            QtesGens = dataController.Load.Qtes;

            ResetAndLoadUserData();
        }
        
        /// <summary>
        /// Can be called again to throw away unsaved edits and show the stored profile. Reading .id
        /// requires profile_electrical and its voltage, frequency and alt_temp_rise_duty to be
        /// non-null. If an id has no match, FirstOrDefault gives null and that selection is left
        /// empty. For example, a profile voltage id absent from Voltages sets Voltage to null.
        /// </summary>
        public void ResetAndLoadUserData()
        {
            //algin current user value to display
            Voltage = Voltages.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.voltage.id);
            // Copied directly, with no lookup.
            Phase = dataController.User.CurrentUser.profile_electrical.phase;
            Frequency = Frequencies.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.frequency.id);
            AltTempRiseDuty = AltTempRiseDuties.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.alt_temp_rise_duty.id);
            QteGens = dataController.User.CurrentUser.profile_electrical.qte_gens;
        }
    }
}
