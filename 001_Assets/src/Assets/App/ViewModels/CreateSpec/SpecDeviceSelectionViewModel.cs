/*
 * Holds three mutually exclusive device-type flags bound to the view, behaving like a radio group.
 * Setting one flag to true clears the other two through their setters and then raises
 * ChangeContent. Setting a flag to false clears only that flag and raises no event. The
 * constructor selects the generator, so one type is selected from the start.
 */
using System;
using Assets.App.Class;
using Assets.App.Class.MVVM;


namespace Assets.App.ViewModels.CreateSpec
{
    public class SpecDeviceSelectionViewModel : BaseViewModel
    {
        private bool generatorChecked;
        private bool switchGearChecked;
        private bool transferSwitchChecked;
        
        /// <summary>
        /// Raised only when a flag turns true, and only after the other two flags have been
        /// cleared, so handlers see the final selection.
        /// </summary>
        public event EventHandler ChangeContent;

        public string DEVICE_TYPE       { get { return Traductions.GetTraduction("DEVICE_TYPE"); } }
        public string GENERATOR         { get { return Traductions.GetTraduction("GENERATOR"); } }
        public string SWITCHGEAR        { get { return Traductions.GetTraduction("SWITCHGEAR"); } }
        public string TRANSFER_SWITCH   { get { return Traductions.GetTraduction("TRANSFER_SWITCH"); } }


        #region Properties

        public bool GeneratorChecked
        {
            get { return generatorChecked; }
            set
            {
                if (generatorChecked != value)
                {
                    generatorChecked = value;
                    OnPropertyChanged("GeneratorChecked");

                    // The other flags are cleared through their setters, which raise their own
                    // notifications; because they are set to false, their clearing branches do not
                    // run, so there is no recursion.
                    if (value == true)
                    {
                        SwitchGearChecked = false;
                        TransferSwitchChecked = false;

                        // Fire event
                        if (ChangeContent != null)
                        {
                            ChangeContent(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public bool SwitchGearChecked
        {
            get { return switchGearChecked; }
            set
            {
                if (switchGearChecked != value)
                {
                    switchGearChecked = value;
                    OnPropertyChanged("SwitchGearChecked");

                    if (value == true)
                    {
                        GeneratorChecked = false;
                        TransferSwitchChecked = false;

                        // Fire event
                        if (ChangeContent != null)
                        {
                            ChangeContent(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public bool TransferSwitchChecked
        {
            get { return transferSwitchChecked; }
            set
            {
                if (transferSwitchChecked != value)
                {
                    transferSwitchChecked = value;
                    OnPropertyChanged("TransferSwitchChecked");

                    // Example: with the generator checked, selecting transfer switch sets
                    // GeneratorChecked to false (one notification), leaves SwitchGearChecked
                    // unchanged (no notification), then fires ChangeContent once.
                    if (value == true)
                    {
                        GeneratorChecked = false;
                        SwitchGearChecked = false;

                        // Fire event
                        if (ChangeContent != null)
                        {
                            ChangeContent(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visibility of the switchgear option follows DataController.IsDev; no change notification
        /// is ever raised for it.
        /// </summary>
        public bool SwitchGearVisible { get { return DataController.IsDev; } }

        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public SpecDeviceSelectionViewModel()
        {
            // Runs before any handler can subscribe to ChangeContent, so this initial selection
            // fires no event.
            GeneratorChecked = true;
        }
    }
}
