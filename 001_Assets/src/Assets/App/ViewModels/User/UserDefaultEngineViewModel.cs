/*
 * Shows the current user's default engine settings: fuel type and genset application chosen from
 * lists in dataController.Load, plus minimum and maximum load fractions. MinLoad is clamped to [0,
 * 0.5] and MaxLoad to [0.5, 1]. Because the two ranges meet at 0.5, MinLoad can never exceed
 * MaxLoad. ResetAndLoadUserData matches the list selections by id and passes the load values
 * through the clamping setters.
 */
using System.Collections.Generic;
using QuickSizeBO;
using System.Linq;
using Assets.App.Class;
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels.User
{
    public class UserDefaultEngineViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Option lists assigned once in the constructor.
        /// </summary>
        private List<FuelTypeModel> fuelTypes;
        private List<GensetApplicationModel> gensetApplications;

        //value
        private FuelTypeModel fuelType;
        private GensetApplicationModel gensetApplication;
        /// <summary>
        /// Always kept within [0, 0.5] by MinLoad; maxLoad is kept within [0.5, 1] by MaxLoad.
        /// </summary>
        private double minLoad;
        private double maxLoad;
        #endregion

        #region Traductions
        /// <summary>
        /// Labels read through Traductions on every access.
        /// </summary>
        public string FRM_USERDEFAULT_ENG_FUEL_TYPE => Traductions.GetTraduction("FRM_USERDEFAULT_ENG_FUEL_TYPE");
        public string FRM_USERDEFAULT_ENG_EMISSION_LEVEL => Traductions.GetTraduction("FRM_USERDEFAULT_ENG_EMISSION_LEVEL");
        public string FRM_USERDEFAULT_ENG_MAX_LOAD => Traductions.GetTraduction("FRM_USERDEFAULT_ENG_MAX_LOAD");
        public string FRM_USERDEFAULT_ENG_MIN_LOAD => Traductions.GetTraduction("FRM_USERDEFAULT_ENG_MIN_LOAD");
        #endregion

        #region Getter / Setter
        public List<FuelTypeModel> FuelTypes
        {
            get { return fuelTypes; }
            set
            {
                if (fuelTypes != value)
                {
                    fuelTypes = value;
                    OnPropertyChanged("FuelTypes");
                }
            }
        }

        public List<GensetApplicationModel> GensetApplications
        {
            get { return gensetApplications; }
            set
            {
                if (gensetApplications != value)
                {
                    gensetApplications = value;
                    OnPropertyChanged("GensetApplications");
                }
            }
        }

        public FuelTypeModel FuelType
        {
            get { return fuelType; }
            set
            {
                if (fuelType != value)
                {
                    fuelType = value;
                    OnPropertyChanged("FuelType");
                }
            }
        }

        public GensetApplicationModel GensetApplication
        {
            get { return gensetApplication; }
            set
            {
                if (gensetApplication != value)
                {
                    gensetApplication = value;
                    OnPropertyChanged("GensetApplication");
                }
            }
        }

        public double MinLoad
        {
            get { return minLoad; }
            set
            {
                // Clamping happens before the change test. For example, 0.8 becomes 0.5 and -0.2
                // becomes 0, and setting 0.7 while minLoad is already 0.5 raises no notification.
                if (value > 0.5)
                {
                    value = 0.5;
                }
                else if (value < 0)
                {
                    value = 0;
                }
                if (minLoad != value)
                {
                    minLoad = value;
                    OnPropertyChanged("MinLoad");
                }
            }
        }

        public double MaxLoad
        {
            get { return maxLoad; }
            set
            {
                // For example, 1.2 becomes 1 and 0.3 becomes 0.5. The bound is applied before the
                // comparison, just as in MinLoad.
                if (value > 1)
                {
                    value = 1;
                }
                else if (value < 0.5)
                {
                    value = 0.5;
                }
                if (maxLoad != value)
                {
                    maxLoad = value;
                    OnPropertyChanged("MaxLoad");
                }
            }
        }
        #endregion

        /// <summary>
        /// Lists are assigned first because ResetAndLoadUserData searches them.
        /// </summary>
        public UserDefaultEngineViewModel()
        {

            FuelTypes = dataController.Load.FuelTypes;
            GensetApplications = dataController.Load.GensetApplications;            

            ResetAndLoadUserData();
        }

        /// <summary>
        /// Requires profile_engine, fuel_type and genset_application to be non-null. A stored id
        /// with no match gives a null selection. Profile loads outside the ranges are displayed
        /// clamped, for example min_load 0.6 shows as 0.5, while the profile itself is left
        /// unchanged here.
        /// </summary>
        public void ResetAndLoadUserData()
        {
            //algin current user value to display
            FuelType = FuelTypes.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_engine.fuel_type.id);
            GensetApplication = GensetApplications.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_engine.genset_application.id);
            MinLoad = dataController.User.CurrentUser.profile_engine.min_load;
            MaxLoad = dataController.User.CurrentUser.profile_engine.max_load;
        }
    }
}
