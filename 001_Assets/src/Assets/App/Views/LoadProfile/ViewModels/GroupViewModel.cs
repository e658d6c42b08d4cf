/*
 * Exposes the current project's engine, site, electrical and requirement settings as bindable
 * properties and keeps a group summary renderer in step with the electrical profile. Choice lists
 * come from dataController.Load, and each setter writes the chosen value straight into the
 * matching profile of the current project before raising a notification, so the view model keeps
 * little state of its own. The constructor resolves each stored project value to the list entry
 * with the same id. InitGroup, reached from both init overrides, fills the renderer once and then
 * follows later electrical changes through a PropertyChanged subscription.
 */
using Assets.App.Class;
using Newtonsoft.Json;
using QuickSizeBO;
using QuickSizeCalculation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class GroupViewModel : GenericLoadViewModel
    {
        #region View Accessors
        /// <summary>
        /// Casts on every read, so the Renderer attached to this view model must be a GroupRenderer
        /// or the cast throws.
        /// </summary>
        public GroupRenderer ThisRenderer { get { return (GroupRenderer)Renderer; } }
        /// <summary>
        /// Resolved on every access, so it refers to whatever project dataController holds at call
        /// time rather than one captured at construction.
        /// </summary>
        private ProjectModel ThisProject
        { get { return dataController.Project.CurrentProject; } }
        #endregion

        #region Base
        public List<GensetApplicationModel> GensetApplications
        {
            // Choice lists are read through dataController on each access, so they reflect
            // whatever lists are loaded there at that moment.
            get { return dataController.Load.GensetApplications; }
        }
        private GensetApplicationModel gensetApplication;
        public GensetApplicationModel genset_application
        {
            get
            {
                return gensetApplication;
            }
            set
            {
                // Comparing before assigning keeps a repeated assignment of the same value from
                // rewriting the profile and raising another notification; the other selection
                // setters below follow the same compare, write-through, notify pattern.
                if (gensetApplication != value)
                {
                    gensetApplication = value;
                    // The chosen entry is written into the current project's engine profile, so
                    // the project, and not only this view model, carries the choice.
                    dataController.Project.CurrentProject.profile_engine.genset_application = value;
                    OnPropertyChanged("genset_application");
                }
            }
        }

        #region Application
        public List<ApplicationModel> Applications
        {
            get { return dataController.Load.Applications; }
        }

        private ApplicationModel application;
        public ApplicationModel Application
        {
            get { return this.application; }
            set
            {
                if (this.application != value)
                {
                    this.application = value;
                    // Unlike the engine settings, the application is stored on the site profile.
                    dataController.Project.CurrentProject.profile_site.application = value;
                    this.OnPropertyChanged("Application");
                }
            }
        }
        #endregion

        #region Electrical
        public List<VoltageModel> Voltages
        {
            get
            {
                return dataController.Load.Voltages;
            }
        }
        private VoltageModel voltage = null;
        public VoltageModel Voltage
        {
            get
            {
                return this.voltage;
            }
            set
            {
                if (this.voltage != value)
                {
                    // The renderer's voltage label does not listen to this notification; it is
                    // refreshed by profile_electrical_PropertyChanged when the profile reports
                    // "voltage".
                    this.voltage = value;
                    dataController.Project.CurrentProject.profile_electrical.voltage = value;
                    this.OnPropertyChanged("Voltage");
                }
            }
        }

        //Phase
        public List<int> Phases
        {
            get { return dataController.Load.Phases; }
        }
        /// <summary>
        /// No backing field and no change check: reads and writes go straight to
        /// profile_electrical, and this view model raises no notification itself. The group image
        /// changes only if profile_electrical raises "phase", which
        /// profile_electrical_PropertyChanged handles.
        /// </summary>
        public int phase
        {
            get
            {
                return dataController.Project.CurrentProject.profile_electrical.phase;
            }
            set
            {
                dataController.Project.CurrentProject.profile_electrical.phase = value;
            }
        }

        //Frequency
        public List<FrequencyModel> Frequencies { get { return dataController.Load.Frequencies; } }
        private FrequencyModel _frequency;
        public FrequencyModel frequency
        {
            get
            {
                return this._frequency;
            }
            set
            {
                if (_frequency != value)
                {
                    this._frequency = value;
                    // As with voltage, the frequency label is refreshed from the profile's
                    // "frequency" event, not from this view model's notification.
                    dataController.Project.CurrentProject.profile_electrical.frequency = value;
                    this.OnPropertyChanged("frequency");
                }
            }
        }

        //Alt and temp rise
        public List<AltTempRiseDutyModel> AltTempRiseList { get { return dataController.Load.AltTempRiseDuties; } }
        private AltTempRiseDutyModel alt_tmp_rise;
        public AltTempRiseDutyModel alt_temp_rise_duty
        {
            get
            {
                return this.alt_tmp_rise;
            }
            set
            {
                if (this.alt_tmp_rise != value)
                {
                    this.alt_tmp_rise = value;
                    dataController.Project.CurrentProject.profile_electrical.alt_temp_rise_duty = value;
                    this.OnPropertyChanged("alt_temp_rise_duty");
                }
            }
        }

        //qte gens
        public List<int> Qtes { get { return dataController.Load.Qtes; } }
        /// <summary>
        /// Same direct pass-through as phase, on qte_gens; the quantity label depends on
        /// profile_electrical reporting "qte_gens".
        /// </summary>
        public int qte
        {
            get { return dataController.Project.CurrentProject.profile_electrical.qte_gens; }
            set
            {
                dataController.Project.CurrentProject.profile_electrical.qte_gens = value;
            }
        }
        #endregion

        #region Site

        //Altitude
        public double altitude
        {
            get
            {
                return dataController.Project.CurrentProject.profile_site.altitude;
            }
            set
            {
                // Numeric site and requirement values keep no local copy: the getter reads the
                // profile, and the setter compares with the stored value so a notification fires
                // only on an actual change.
                if (dataController.Project.CurrentProject.profile_site.altitude != value)
                {
                    dataController.Project.CurrentProject.profile_site.altitude = value;
                    this.OnPropertyChanged("altitude");
                }
            }
        }

        
        //Max ambiant temp
        public double max_ambiant_temp
        {
            get
            {
                return dataController.Project.CurrentProject.profile_site.max_ambiant_temp;
            }
            set
            {
                if (dataController.Project.CurrentProject.profile_site.max_ambiant_temp != value)
                {
                    dataController.Project.CurrentProject.profile_site.max_ambiant_temp = value;
                    this.OnPropertyChanged("max_ambiant_temp");
                }
            }
        }
        #endregion

        #region Requirements

        //Iso 
        public List<Iso8528Model> Iso8528Models { get { return dataController.Load.Isos8528; } }
        private Iso8528Model _iso8528;
        public Iso8528Model Iso8528
        {
            get
            {
                return _iso8528;
            }
            set
            {
                if(_iso8528 != value)
                {
                    _iso8528 = value;
                    dataController.Project.CurrentProject.profile_requirements.iso_8528 = value;
                    this.OnPropertyChanged("Iso8528");
                }
            }
        }

        //Voltage Dip
        public double voltage_dip
        {
            get
            {
                return dataController.Project.CurrentProject.profile_requirements.voltage_dip;
            }
            set
            {
                if (dataController.Project.CurrentProject.profile_requirements.voltage_dip != value)
                {
                    dataController.Project.CurrentProject.profile_requirements.voltage_dip = value;
                    this.OnPropertyChanged("voltage_dip");
                }
            }
        }

        //Frequency Dip
        public double frequency_dip
        {
            get
            {
                return dataController.Project.CurrentProject.profile_requirements.frequency_dip;
            }
            set
            {
                if (dataController.Project.CurrentProject.profile_requirements.frequency_dip != value)
                {
                    dataController.Project.CurrentProject.profile_requirements.frequency_dip = value;
                    this.OnPropertyChanged("frequency_dip");
                }
            }
        }


        //Min Load
        public double min_load
        {
            // min_load and max_load are stored on the engine profile, while the dip and distortion
            // values are stored on the requirements profile.
            get
            {
                return dataController.Project.CurrentProject.profile_engine.min_load;
            }
            set
            {
                if (dataController.Project.CurrentProject.profile_engine.min_load != value)
                {
                    dataController.Project.CurrentProject.profile_engine.min_load = value;
                    this.OnPropertyChanged("min_load");
                }
            }
        }

        //Max Load
        public double max_load
        {
            get
            {
                return dataController.Project.CurrentProject.profile_engine.max_load;
            }
            set
            {
                if (dataController.Project.CurrentProject.profile_engine.max_load != value)
                {
                    dataController.Project.CurrentProject.profile_engine.max_load = value;
                    this.OnPropertyChanged("max_load");
                }
            }
        }

        //Harmonic Distorsion
        public double? harmonic_distorsion
        {
            get
            {
                return dataController.Project.CurrentProject.profile_requirements.harmonic_distorsion;
            }
            set
            {
                // Nullable comparison: null against a number counts as a change, and null against
                // null does not, so clearing a value that is already empty raises nothing.
                if (dataController.Project.CurrentProject.profile_requirements.harmonic_distorsion != value)
                {
                    dataController.Project.CurrentProject.profile_requirements.harmonic_distorsion = value;
                    this.OnPropertyChanged("harmonic_distorsion");
                }
            }
        }

        //Fuel Type
        private FuelTypeModel _fuel_type;
        public List<FuelTypeModel> FuelTypes { get { return dataController.Load.FuelTypes; } }
        public FuelTypeModel fuel_type
        {
            get
            {
                return _fuel_type;
            }
            set
            {
                if(_fuel_type != value)
                {
                    _fuel_type = value;
                    dataController.Project.CurrentProject.profile_engine.fuel_type = value;
                    OnPropertyChanged("fuel_type");
                }
            }
        }

        //Seismic
        public List<GenericTranslatableString> RequiredOrNot { get { return dataController.Load.RequiredOrNot; } }
        /// <summary>
        /// Presents the boolean seismic flag as one of the RequiredOrNot entries, looked up by Key;
        /// if the list has no entry with that Key, the getter returns null.
        /// </summary>
        public GenericTranslatableString seismic
        {
            get
            {
                if (!dataController.Project.CurrentProject.profile_requirements.seismic)
                    return RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                else
                    return RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");
            }
            set
            {
                // Only an entry whose Key is exactly "REQUIRED" sets the flag; any other Key,
                // including "NOT_REQUIRED", clears it. The setter reads value.Key, so it needs a
                // non-null entry.
                bool seism = (value.Key == "REQUIRED") ? true : false;

                if (dataController.Project.CurrentProject.profile_requirements.seismic != seism)
                {
                    dataController.Project.CurrentProject.profile_requirements.seismic = seism;
                    this.OnPropertyChanged("seismic");
                }
            }
        }

        //ul_2200
        public GenericTranslatableString ul_2200
        {
            get
            {
                if (!dataController.Project.CurrentProject.profile_requirements.ul_2200)
                    return RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                else
                    return RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");
            }
            set
            {
                // Same Key mapping as seismic, applied to the ul_2200 flag.
                bool ul2200 = (value.Key == "REQUIRED") ? true : false;
                
                if (dataController.Project.CurrentProject.profile_requirements.ul_2200 != ul2200)
                {
                    dataController.Project.CurrentProject.profile_requirements.ul_2200 = ul2200;
                    this.OnPropertyChanged("ul_2200");
                }
            }
        }

        //CSA
        public GenericTranslatableString CSA
        {
            get
            {
                if (!dataController.Project.CurrentProject.profile_requirements.csa)
                    return RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                else
                    return RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");
            }
            set
            {
                bool csa = (value.Key == "REQUIRED") ? true : false;

                if (dataController.Project.CurrentProject.profile_requirements.csa != csa)
                {
                    dataController.Project.CurrentProject.profile_requirements.csa = csa;
                    // The notification name is "CSA", the property name, while the stored field is
                    // csa.
                    this.OnPropertyChanged("CSA");
                }
            }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Maps each stored profile value to the list entry with the same id. Every backing field
        /// starts null, so a match passes the change check and the setter writes that list entry
        /// back into the profile, replacing the stored object. If no id matches, FirstOrDefault
        /// returns null, the check compares null with null, and the profile keeps its original
        /// object.
        /// </summary>
        public GroupViewModel() : base(null)
        {
            //Init ViewModel Values
            this.genset_application = GensetApplications.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_engine.genset_application.id);
            this.Application = Applications.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_site.application.id);
            this.Voltage = Voltages.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.voltage.id);
            this.frequency = Frequencies.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.frequency.id);
            this.alt_temp_rise_duty = AltTempRiseList.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.alt_temp_rise_duty.id);
            // A project without an ISO 8528 requirement leaves Iso8528 null instead of
            // dereferencing it.
            this.Iso8528 = (dataController.Project.CurrentProject.profile_requirements.iso_8528 == null) ? null :  Iso8528Models.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_requirements.iso_8528.id);
            this.fuel_type = FuelTypes.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_engine.fuel_type.id);
            // seismic, ul_2200 and CSA are given the entry that already matches their flag, so
            // their setters find no change and leave the profile untouched.
            this.seismic = dataController.Project.CurrentProject.profile_requirements.seismic ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            this.ul_2200 = dataController.Project.CurrentProject.profile_requirements.ul_2200 ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            this.CSA = dataController.Project.CurrentProject.profile_requirements.csa ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
        }
        #endregion

        #region Methods
        /// <summary>
        /// New and existing groups are prepared the same way, and both go through InitGroup.
        /// </summary>
        public override void InitNewLoad()
        {
            InitGroup();
        }
        
        public override void InitCreatedLoad()
        {
            InitGroup();
        }

        /// <summary>
        /// Fills the renderer from the current electrical profile, then subscribes to that
        /// profile's changes. Each call adds one more subscription, and the handler stays on the
        /// profile object that was current when it subscribed.
        /// </summary>
        void InitGroup()
        {

            ThisProject.profile_electrical.PropertyChanged += profile_electrical_PropertyChanged;

            // Only phase 1 selects the single-phase sprite; any other value, such as 3 or 0, shows
            // Phase_3.
            if (ThisProject.profile_electrical.phase == 1)
            {
                ThisRenderer.GroupImage.sprite = ThisRenderer.Phase_1;
            }
            else
            {
                ThisRenderer.GroupImage.sprite = ThisRenderer.Phase_3;
            }

            // The label is the voltage name with a V suffix; for example, a name of "480" displays
            // as "480V".
            ThisRenderer.Voltage.text = ThisProject.profile_electrical.voltage.name + "V";

            ThisRenderer.Frequency.text = ThisProject.profile_electrical.frequency.name;

            // A qte_gens of 2 displays as "2x".
            ThisRenderer.Quantity.text = ThisProject.profile_electrical.qte_gens + "x";
        }

        /// <summary>
        /// Refreshes only the renderer element that matches the changed property name. Names must
        /// equal the profile_electrical property names exactly, and any other name, such as
        /// alt_temp_rise_duty, changes nothing.
        /// </summary>
        private void profile_electrical_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Null arguments carry no property name, so there is nothing to refresh.
            if (e == null) return;
            if (e.PropertyName == "phase")
            {
                if (ThisProject.profile_electrical.phase == 1)
                {
                    ThisRenderer.GroupImage.sprite = ThisRenderer.Phase_1;
                }
                else
                {
                    ThisRenderer.GroupImage.sprite = ThisRenderer.Phase_3;
                }
            }
            if (e.PropertyName == "voltage") ThisRenderer.Voltage.text = ThisProject.profile_electrical.voltage.name + "V";
            if (e.PropertyName == "frequency") ThisRenderer.Frequency.text = ThisProject.profile_electrical.frequency.name;
            if (e.PropertyName == "qte_gens") ThisRenderer.Quantity.text = ThisProject.profile_electrical.qte_gens + "x";
        }
        #endregion

        #region Traductions

        /// <summary>
        /// Each label getter looks up its key through Traductions on every read, and each key
        /// string is identical to its property name.
        /// </summary>
        public string FRM_USERDEFAULT_ENG_EMISSION_LEVEL { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_EMISSION_LEVEL"); } }

        public string FRM_USERDEFAULT_SITE_APPLICATION { get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_APPLICATION"); } }

        public string FRM_USERDEFAULT_ELC_VOLTAGE { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_VOLTAGE"); } }

        public string FRM_USERDEFAULT_ELC_PHASE { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_PHASE"); } }
        
        public string FRM_USERDEFAULT_ELC_FREQUENCY { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_FREQUENCY"); } }
        
        public string FRM_USERDEFAULT_ELC_ALT_TEMP_RISE { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_ALT_TEMP_RISE"); } }

        public string FRM_USERDEFAULT_ELC_QTE_GENS { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_QTE_GENS"); } }
        public string FRM_USERDEFAULT_SITE_ALTITUDE { get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_ALTITUDE"); } }

        public string FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP { get { return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP"); } }

        public string FRM_USERDEFAULT_REQ_ISO8528 { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_ISO8528"); } }

        public string FRM_USERDEFAULT_REQ_VOLTAGE_DIP { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_VOLTAGE_DIP"); } }

        public string FRM_USERDEFAULT_REQ_FREQUENCY_DIP { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_FREQUENCY_DIP"); } }

        public string FRM_USERDEFAULT_REQ_HARMONIC_DISTORSION { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_HARMONIC_DISTORSION"); } }

        public string FRM_USERDEFAULT_ENG_FUEL_TYPE { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_FUEL_TYPE"); } }

        public string FRM_USERDEFAULT_ENG_MIN_LOAD { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_MIN_LOAD"); } }

        public string FRM_USERDEFAULT_ENG_MAX_LOAD { get { return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_MAX_LOAD"); } }

        public string FRM_USERDEFAULT_REQ_SEISMIC { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_SEISMIC"); } }

        public string FRM_USERDEFAULT_REQ_UL_2200 { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_UL_2200"); } }

        public string FRM_USERDEFAULT_REQ_CSA { get { return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_CSA"); } }

        #endregion
    }
}
