/*
 * Drives a five-step additional tools wizard: a settings page followed by the sound pressure,
 * exhaust, pipe and room tools. Each step is a view paired with a child view model that receives
 * this object as its parent. Navigation moves by index through ChangeView, which swaps the
 * displayed view, highlights a header column and sets the previous and next buttons, stepping over
 * the pipe tool when the selected fuel hides it. The shared settings in BaseAdditionalTools filter
 * the genset list that the child view models reload from. The report button shows only away from
 * the settings page, and only when the web API answers a ping.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Assets.App.Views.AdditionalTools;
using Noesis;
using QuickSizeBO;
using QuickSizeBO.AdditionalTools;
using QuicksizeDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.App.ViewModels.AdditionalTools
{
    //AdditionalToolsViewModel
    public class AdditionalToolsViewModel : BaseViewModel
    {
        /// <summary>
        /// Maps each step index, 0 to 4 in step order, to its view; its Count bounds the next
        /// command.
        /// </summary>
        private Dictionary<int, UserControl> Views;
        /// <summary>
        /// Index of the step on screen; Report and the internet status handler both read it.
        /// </summary>
        private int CurrentViewIndex;

        private UserControl currentView;
        private int selectedColumnIndex;
        private bool prevButtonEnabled;
        private bool nextButtonEnabled;
        private bool isPipeSizingCalculatorHidden;
        private Visibility reportVisibility;

        private AdditionalToolsSettingsViewModel settingsVM;
        private AdditionalToolsExhaustViewModel exhaustVM;
        private AdditionalToolsPipeViewModel pipeVM;
        private AdditionalToolsRoomViewModel roomVM;
        private AdditionalToolsSoundPressureViewModel soundPressureVM;

        /// <summary>
        /// Settings shared with the child view models; UpdateGensets needs its voltage, frequency,
        /// phase, duty and fuel fields to be set.
        /// </summary>
        public BaseAdditionalToolsModel BaseAdditionalTools;

        private List<GeneratorModel> gensets;

        public string FRM_ADDITIONAL_TOOLS_TITLE { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_TITLE"); } }
        public string FRM_SELECT_GENSET_REPORT { get { return Traductions.GetTraduction("FRM_SELECT_GENSET_REPORT"); } }
        public string FRM_ADDITIONAL_TOOLS_SETTINGS { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_SETTINGS"); } }
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_TITLE { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_TITLE"); } }
        public string FRM_ADDITIONAL_TOOLS_PIPE_TITLE { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_PIPE_TITLE"); } }
        public string FRM_ADDITIONAL_TOOLS_ROOM_TITLE { get { return Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_TITLE"); } }
        public string REPORT_INTERNET_CONNECTION { get { return Traductions.GetTraduction("REPORT_INTERNET_CONNECTION"); } }
        public string GENERATOR_SOUND_LEVEL_CALCULATOR { get { return Traductions.GetTraduction("GENERATOR_SOUND_LEVEL_CALCULATOR"); } }

        public UserControl CurrentView
        {
            get { return currentView; }
            set
            {
                if (currentView != value)
                {
                    currentView = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }
        /// <summary>
        /// Column highlighted in the step header; ChangeView sets it to 1, 3, 5, 7 or 9 for steps 0
        /// to 4.
        /// </summary>
        public int SelectedColumnIndex
        {
            get { return selectedColumnIndex; }
            set
            {
                if (selectedColumnIndex != value)
                {
                    selectedColumnIndex = value;
                    OnPropertyChanged("SelectedColumnIndex");
                }
            }
        }
        public bool PrevButtonEnabled
        {
            get { return prevButtonEnabled; }
            set
            {
                if (prevButtonEnabled != value)
                {
                    prevButtonEnabled = value;
                    OnPropertyChanged("PrevButtonEnabled");
                }
            }
        }
        public bool NextButtonEnabled
        {
            get { return nextButtonEnabled; }
            set
            {
                if (nextButtonEnabled != value)
                {
                    nextButtonEnabled = value;
                    OnPropertyChanged("NextButtonEnabled");
                }
            }
        }
        /// <summary>
        /// Starts true and becomes the inverse of IsPipeSizingCalculatorHidden whenever that flag
        /// changes.
        /// </summary>
        public bool PipeSizingEnabled
        {
            get { return pipeSizingEnabled; }
            set
            {
                if (pipeSizingEnabled != value)
                {
                    pipeSizingEnabled = value;
                    OnPropertyChanged("PipeSizingEnabled");
                }
            }
        }

        public bool IsPipeSizingCalculatorHidden
        {
            get { return isPipeSizingCalculatorHidden; }
            set
            {
                if (isPipeSizingCalculatorHidden != value)
                {
                    isPipeSizingCalculatorHidden = value;
                    OnPropertyChanged("IsPipeSizingCalculatorHidden");
                    // The enabled flag is tied to the hidden flag here, so callers only ever set
                    // IsPipeSizingCalculatorHidden.
                    PipeSizingEnabled = !value;
                }
            }
        }

        public Visibility ReportVisibility
        {
            get { return reportVisibility; }
            set
            {
                if(reportVisibility != value)
                {
                    reportVisibility = value;
                    OnPropertyChanged("ReportVisibility");
                }
            }
        }

        public DelegateCommand NavigateCommand { get; protected set; }
        public DelegateCommand ReportCommand { get; protected set; }

        /// <summary>
        /// Filtered genset list, one per model, read by the child view models when they reload
        /// their selection.
        /// </summary>
        public List<GeneratorModel> Gensets { get { return gensets; } set { if (gensets != value) { gensets = value; OnPropertyChanged(nameof(Gensets)); } } }

        private bool pipeSizingEnabled = true;

        /// <summary>
        /// Child view models are created before the views that take them as DataContext, and the
        /// views must exist before ChangeView(0) can select step 0.
        /// </summary>
        public AdditionalToolsViewModel()
        {
            NavigateCommand = new DelegateCommand(Navigate);
            ReportCommand = new DelegateCommand(Report);

            BaseAdditionalTools = new BaseAdditionalToolsModel();

            settingsVM = new AdditionalToolsSettingsViewModel(this);
            exhaustVM = new AdditionalToolsExhaustViewModel(this);
            pipeVM = new AdditionalToolsPipeViewModel(this);
            roomVM = new AdditionalToolsRoomViewModel(this);
            soundPressureVM = new AdditionalToolsSoundPressureViewModel(this);

            Views = new Dictionary<int, UserControl>();
            Views.Add(0, new AdditionalToolsSettings { DataContext = settingsVM });
            Views.Add(1, new AdditionalToolsSoundPressure { DataContext = soundPressureVM });
            Views.Add(2, new AdditionalToolsExhaust { DataContext = exhaustVM });
            Views.Add(3, new AdditionalToolsPipe { DataContext = pipeVM });
            Views.Add(4, new AdditionalToolsRoom { DataContext = roomVM });

            ChangeView(0);

            // Links to Internet Status Changed
            WebController webController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            // Runs the handler once for the current status before subscribing; while step 0 is
            // shown it leaves the report button collapsed.
            WebController_UpdateInternetStatusEvent(this, null); // call methode to check the status
            webController.UpdateInternetStatusEvent += WebController_UpdateInternetStatusEvent;

        }

        /// <summary>
        /// Shows the report button when the ping succeeded and hides it when it failed; an unknown
        /// status, or the settings step, leaves the visibility as it is.
        /// </summary>
        private void WebController_UpdateInternetStatusEvent(object sender, EventArgs e)
        {
            WebController webController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            bool? canConnect = webController.canPingWebAPI;

            if(canConnect != null && CurrentViewIndex != 0) // check
            {
                ReportVisibility = canConnect.Value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handles the step buttons: a digit jumps to that step, and next or prev move by one,
        /// stepping over pipe step 3 while it is hidden. For example, from step 2 with the pipe
        /// tool hidden, next goes to 4, and from 4 prev goes back to 2. Any other parameter does
        /// nothing.
        /// </summary>
        private void Navigate(object parameter)
        {
            string p = parameter.ToString();

            switch (p)
            {
                case "0":
                case "1":
                case "2":
                case "4":
                    ChangeView(int.Parse(p));
                    break;
                case "3":
                    // A direct jump to the pipe step is ignored while that step is hidden.
                    if(!IsPipeSizingCalculatorHidden)
                    {
                        ChangeView(3);
                    }
                    break;
                case "next":
                    if (CurrentViewIndex < Views.Count - 1)
                    {
                        int index = CurrentViewIndex + 1;

                        if (index == 3 && IsPipeSizingCalculatorHidden)
                        {
                            index = index + 1;
                        }

                        ChangeView(index);
                    }
                    break;
                case "prev":
                    if (CurrentViewIndex > 0)
                    {
                        int index = CurrentViewIndex - 1;

                        if (index == 3 && IsPipeSizingCalculatorHidden)
                        {
                            index = index - 1;
                        }

                        ChangeView(index);
                    }
                    break;
                default:
                    break;
            }
        }

        private void Report(object parameter)
        {
            // Sends the report request to the child for the step on screen; step 0 falls to
            // default and has no report.
            switch (CurrentViewIndex)
            {
                
                case 1:
                    soundPressureVM.GenerateReport();
                    break;
                case 2:
                    exhaustVM.GenerateRapport();
                    break;
                case 3:
                    pipeVM.GenerateRapport();
                    break;
                case 4:
                    roomVM.GenerateReport();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reloads gensets only when every required setting is present; otherwise Gensets keeps its
        /// previous list.
        /// </summary>
        public void UpdateGensets()
        {
            // Check to see if all info are there
            if (BaseAdditionalTools != null && BaseAdditionalTools.Voltage != null && BaseAdditionalTools.Frequency != null && BaseAdditionalTools.Phase != 0 && BaseAdditionalTools.AltTempRiseDuty != null && BaseAdditionalTools.FuelType != null)
            {
                // GroupBy on model keeps the first generator returned for each model, so the list
                // has one entry per model name, which the children match on.
                this.Gensets =
                    new GeneratorDAO().GetAllGenerators(dataController.User.CurrentUser.country.id, false,
                       BaseAdditionalTools.Voltage,
                       BaseAdditionalTools.Frequency,
                       BaseAdditionalTools.Phase,
                       BaseAdditionalTools.FuelType,
                       BaseAdditionalTools.GensetApplication,
                       BaseAdditionalTools.AltTempRiseDuty,
                       false, false, false)
                    .GroupBy(x => x.model).Select(y => y.First()).ToList();
            }
        }

        /// <summary>
        /// Hides pipe sizing for the Fuel_Diesel, Fuel_CarbonMonoxyde, Fuel_Gasoline and
        /// Fuel_Maritime ids, then reloads each child's genset selection; the pipe tool reloads
        /// only when it stays visible.
        /// </summary>
        public void FuelChanged()
        {
            FuelTypeModel fuelType = BaseAdditionalTools.FuelType;
            IsPipeSizingCalculatorHidden = fuelType.id == (int)AttributeType.Fuel_Diesel
                || fuelType.id == (int)AttributeType.Fuel_CarbonMonoxyde
                || fuelType.id == (int)AttributeType.Fuel_Gasoline
                || fuelType.id == (int)AttributeType.Fuel_Maritime;
            Debug.Log(IsPipeSizingCalculatorHidden);
            Debug.Log(PipeSizingEnabled);

            // Skips the child resets while any child view model is still unassigned.
            if (exhaustVM != null && pipeVM != null && roomVM != null && soundPressureVM != null)
            {
                exhaustVM.ResetAndLoadDefaultGenset();
                roomVM.ResetAndLoadDefaultGenset();
                soundPressureVM.ResetAndLoadDefaultGenset();

                Debug.Log(IsPipeSizingCalculatorHidden);
                Debug.Log(PipeSizingEnabled);
                if (!IsPipeSizingCalculatorHidden)
                {
                    pipeVM.ResetAndLoadDefaultGenset();
                }
            }
        }

        /// <summary>
        /// Maps the pipe tool's gas name to a fuel id and applies it through the settings view
        /// model; a name other than NATURAL_GAS or PROPANE leaves fuelId at 0, and nothing changes.
        /// </summary>
        public void ChangeFuelTypeFromPipeSizing(GasType gasType)
        {
            int fuelId = 0;
            switch (gasType.name)
            {
                case "NATURAL_GAS":
                    fuelId = (int)AttributeType.Fuel_NaturalGas;
                    break;
                case "PROPANE":
                    fuelId = (int)AttributeType.Fuel_Propane;
                    break;
                default:
                    break;
            }
            if(fuelId > 0)
            {
                settingsVM.ChangeFuelType(fuelId);
            }
        }

        /// <summary>
        /// Unknown indexes are ignored. The report button is collapsed here for step 0 because the
        /// status handler leaves it alone there. CurrentViewIndex is set before the handler runs,
        /// so the handler checks the new step.
        /// </summary>
        private void ChangeView(int index)
        {
            if (!Views.ContainsKey(index))
            {
                return;
            }

            if (index == 0)
            {
                // Hide report button in the settings page
                this.ReportVisibility = Visibility.Collapsed;

            }

            CurrentViewIndex = index;
            CurrentView = Views[index];
            WebController_UpdateInternetStatusEvent(this, null);

            // Prev is disabled on the first step and next on the last; the middle steps enable
            // both.
            switch (index)
            {
                case 0:
                    SelectedColumnIndex = 1;
                    PrevButtonEnabled = false;
                    NextButtonEnabled = true;
                    break;
                case 1:
                    SelectedColumnIndex = 3;
                    PrevButtonEnabled = true;
                    NextButtonEnabled = true;
                    break;
                case 2:
                    SelectedColumnIndex = 5;
                    PrevButtonEnabled = true;
                    NextButtonEnabled = true;
                    break;
                case 3:
                    SelectedColumnIndex = 7;
                    PrevButtonEnabled = true;
                    NextButtonEnabled = true;
                    break;
                case 4:
                    SelectedColumnIndex = 9;
                    PrevButtonEnabled = true;
                    NextButtonEnabled = false;
                    break;
                default:
                    break;
            }
        }
    }
}
