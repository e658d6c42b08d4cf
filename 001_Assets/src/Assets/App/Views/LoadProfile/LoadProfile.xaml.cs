/*
 * Runs the load-profile side panel: it loads its XAML, wires four buttons, and rebuilds a stack of
 * property user controls whenever the line-chart view model reports a change to CurrentLoad or
 * ShowProperties. Control goes from the view model's PropertyChanged event into a string switch on
 * the runtime type of the selected load's LoadInfos, which picks one Display method. Most of those
 * methods append common, connection, type-specific, advanced-settings and calculation-result
 * controls, each bound to the same load view model. The Properties and Steps buttons swap which of
 * two stack panels is visible and restyle the tabs, and the report button's visibility follows the
 * web controller's ping status. The panels and buttons are looked up only in OnPostInit, so it has
 * to run before any click or property change reaches these handlers.
 */
using Noesis;
using UnityEngine;
using System;
using QuickSizeBO;
using System.Collections.Generic;
using Assets.App.Views.LoadProfile.Load_UCs;
using Assets.App.Views.LoadProfile.ViewModels;
using Assets.App.Class;
using Assets.App.ViewModels.Shared;

namespace Assets.App.Views.LoadProfile
{
    public class LoadProfile : UserControl
    {
        /// <summary>
        /// Button references, plus the two stack panels declared further down, stay null until
        /// OnPostInit looks them up by name, and every handler below depends on them.
        /// </summary>
        Button _toggleButton;
        Button _reportButton;
        Button _stepButton;
        Button _propButton;
        public LoadProfile()
        {
            // Loads the XAML into this instance, so named elements exist for FindName afterwards;
            // Loaded is hooked here so the view model and data controller are fetched once the
            // control is in the tree.
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/LoadProfile/LoadProfile.xaml");
            Loaded += LoadProfile_Loaded;
        }

        public void OnPostInit()
        {
            // Each cast throws InvalidCastException if the named element in the XAML is not of the
            // cast type; FindName returns null for a missing name, which only fails later when the
            // field is used.
            _toggleButton = (Button)FindName("ToggleButton");
            _reportButton = (Button)FindName("ReportButton");
            _stepButton = (Button)FindName("StepButton");
            _propButton = (Button)FindName("PropButton");
            _childControlsPanel = (StackPanel)FindName("ChildControlsPanel");
            _stepControlPanel = (StackPanel)FindName("StepControlPanel");

            // Button captions come from the translation table by key; the toggle button is given
            // no caption here, so it keeps whatever content the XAML sets.
            this._reportButton.Content = Assets.App.Class.Traductions.GetTraduction("FRM_SELECT_GENSET_REPORT");
            this._reportButton.Click += _reportButton_Click;

            _toggleButton.Click += _toggleButton_Click;

            this._stepButton.Content = Assets.App.Class.Traductions.GetTraduction("STEPS");
            this._stepButton.Click += _stepButton_Click;

            this._propButton.Content = Assets.App.Class.Traductions.GetTraduction("PROPERTIES");
            this._propButton.Click += _propButton_Click;

            // The controller is looked up by string key from the MainController singleton and
            // downcast with 'as', so the result is null if the registered object is not a
            // WebController.
            WebController webController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            // Invoked once by hand before subscribing so the report button reflects the current
            // ping status right away, not only after the next status event.
            WebController_UpdateInternetStatusEvent(this, null);

            webController.UpdateInternetStatusEvent += WebController_UpdateInternetStatusEvent;
        }

        /// <summary>
        /// Sender and event args are ignored; the status is re-read from the controller each time,
        /// so the handler is correct whatever raised it.
        /// </summary>
        private void WebController_UpdateInternetStatusEvent(object sender, EventArgs e)
        {
            var canPingWebAPI = (Singleton<MainController>.Instance.GetController("WebController") as WebController).canPingWebAPI;
            // canPingWebAPI is tested for null before the cast, so an unknown status leaves the
            // report button's visibility unchanged. Once it has a value, true shows the button and
            // false collapses it, removing it from layout.
            if (canPingWebAPI != null)
            {
                _reportButton.Visibility = (bool)canPingWebAPI ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void _propButton_Click(object sender, Noesis.RoutedEventArgs e)
        {
            DisplayProperties();
        }

        private void _stepButton_Click(object sender, Noesis.RoutedEventArgs e)
        {
            DisplayStepPanel();
        }

        private void _toggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes false to the line-chart manager's property-panel toggle; Loaded passes true
            // to the same method, so this button is the counterpart of the call made when the
            // panel first loads.
            LineChartManager.Instance.TogglePropertyPanel(false);
        }

        private void _reportButton_Click(object sender, RoutedEventArgs e)
        {
            LoadProfileReport();
        }

        /// <summary>
        /// Cached data controller and view model, set in LoadProfile_Loaded; CurrentVM is read by
        /// every Display method, and _data supplies the line chart whose current load drives the
        /// switch.
        /// </summary>
        DataController _data;
        LineChartViewModel CurrentVM;
        StackPanel _childControlsPanel;
        StackPanel _stepControlPanel;
        /// <summary>
        /// Casts DataContext to LineChartViewModel, which throws InvalidCastException if the
        /// control is bound to any other type, and subscribes to its PropertyChanged before
        /// selecting the root load.
        /// </summary>
        private void LoadProfile_Loaded(object sender, RoutedEventArgs e)
        {
            _data = (DataController)Singleton<MainController>.Instance.GetController("DataController");
            CurrentVM = (LineChartViewModel)DataContext;

            CurrentVM.PropertyChanged += CurrentVM_PropertyChanged;

            // Selects the root load's LineChartLoad component, read through Unity's GetComponent
            // on its renderer, then opens the property panel. The subscription is made first, so
            // any CurrentLoad or ShowProperties change these calls raise on the view model is
            // already handled here.
            LineChartManager.Instance.LoadSelected(_data.LineChart.RootLoad.Renderer.GetComponent<LineChartLoad>());
            LineChartManager.Instance.TogglePropertyPanel(true);
        }

        private void CurrentVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only CurrentLoad and ShowProperties trigger a rebuild; any other property returns
            // before the clear, so the controls already shown stay in place.
            if (e.PropertyName != "CurrentLoad" && e.PropertyName != "ShowProperties") return;
            // Clears first, so when ShowProperties is false the panel ends empty, and each rebuild
            // starts from nothing instead of stacking on the previous load's controls.
            _childControlsPanel.Children.Clear();

            if (CurrentVM.ShowProperties)
            {
                // With no current load selected, the group view bound to the root load is shown
                // instead.
                if (_data.LineChart.CurrentLoad == null)
                {
                    DisplayGroup();
                    return;
                }

                if (e.PropertyName == "CurrentLoad" || e.PropertyName == "ShowProperties")
                {
                    // Compares full type names as strings, so only an exact GroupViewModel goes to
                    // DisplayGroup; a subclass of it would have a different name and fall into the
                    // switch.
                    if (_data.LineChart.CurrentLoad.LoadVM.GetType().ToString() != typeof(GroupViewModel).ToString())
                    {
                        // Matches the exact runtime type name of LoadInfos, for example
                        // "QuickSizeBO.MotorLoad" for a MotorLoad, so a derived type or a type
                        // outside the list reaches default and the panel stays empty after the
                        // clear.
                        switch (_data.LineChart.CurrentLoad.LoadVM.LoadInfos.GetType().ToString())
                        {
                            case "QuickSizeBO.LightingLoad":
                                DisplayLightingLoadView();
                                break;
                            case "QuickSizeBO.BatteryChargerLoad":
                                DisplayBatteryChargerProperties();
                                break;
                            case "QuickSizeBO.ATSLoad":
                                DisplayATSView();
                                break;
                            case "QuickSizeBO.OfficeEquipmentLoad":
                                DisplayOfficeEquipment();
                                break;
                            case "QuickSizeBO.MiscLinearLoad":
                                DisplayMiscLinear();
                                break;
                            case "QuickSizeBO.MiscNonLinearLoad":
                                DisplayMiscNonLinear();
                                break;
                            case "QuickSizeBO.UPSLoad":
                                DisplayUPS();
                                break;
                            case "QuickSizeBO.MedicalEquipmentLoad":
                                DisplayMedicalEquipment();
                                break;
                            case "QuickSizeBO.WelderLoad":
                                DisplayWelder();
                                break;
                            case "QuickSizeBO.MotorLoad":
                                DisplayMotor();
                                break;
                            case "QuickSizeBO.AirConditionerLoad":
                                DisplayAirConditionner();
                                break;
                            case "QuickSizeBO.FirePumpLoad":
                                DisplayFirePump();
                                break;
                            case "QuickSizeBO.ElevatorLoad":
                                DisplayElevator();
                                break;
                            case "QuickSizeBO.TransformerLoad":
                                DisplayTransformer();
                                break;
                            case "QuickSizeBO.CircuitBreakerLoad":
                                DisplayCircuitBreaker();
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Group loads get the same GroupProperties control as an empty selection,
                        // and it is bound to the root load, not to the selected group.
                        DisplayGroup();
                    }
                }
            }
        }

        /// <summary>
        /// Displays the properties panel w/ the appropriate button styles
        /// </summary>
        private void DisplayProperties()
        {
            // When leaving the Steps tab with a non-group load selected, InitStep is called on
            // that load's view model first; group loads and an empty selection skip it.
            if (_stepControlPanel.Visibility == Visibility.Visible && _data.LineChart.CurrentLoad != null && !(_data.LineChart.CurrentLoad.LoadVM is GroupViewModel))
            {
                _data.LineChart.CurrentLoad.LoadVM.InitStep();
            }
            // Every Display method except DisplayGroup calls this first, so selecting a load while
            // the Steps tab is open switches back to Properties.
            _stepControlPanel.Visibility = Visibility.Collapsed;
            _childControlsPanel.Visibility = Visibility.Visible;
            // Looks the styles up by key, so the selected and unselected tab looks depend on
            // BlueTabsSelected and BlueTabs existing in reachable resources; FindResource throws
            // when a key is not found.
            _propButton.Style = (Style)FindResource("BlueTabsSelected");
            _stepButton.Style = (Style)FindResource("BlueTabs");
        }

        /// <summary>
        /// Displays the step control panel w/ the appropriate button styles
        /// </summary>
        private void DisplayStepPanel()
        {
            _stepControlPanel.Visibility = Visibility.Visible;
            _childControlsPanel.Visibility = Visibility.Collapsed;
            _propButton.Style = (Style)FindResource("BlueTabs");
            _stepButton.Style = (Style)FindResource("BlueTabsSelected");

            // A new StepPanel replaces the old one on every click, so the step view is rebuilt
            // from scratch each time the tab is opened rather than kept between visits.
            StepPanel stepPanel = new StepPanel();
            _stepControlPanel.Children.Clear();
            _stepControlPanel.Children.Add(stepPanel);
        }

        /// <summary>
        /// Unlike the other Display methods this does not call DisplayProperties, so it leaves the
        /// tab visibility and button styles as they were.
        /// </summary>
        private void DisplayGroup()
        {
            var LineLoadProperties = new GroupProperties();
            // Bound to CurrentVM.RootLoad, so the same root data is shown whether nothing is
            // selected or a group load is selected.
            LineLoadProperties.DataContext = CurrentVM.RootLoad;

            _childControlsPanel.Children.Add(LineLoadProperties);
        }

        private void DisplayLightingLoadView()
        {
            // Panel order is fixed by the order of Add calls: common properties, load connection,
            // lighting properties, the advanced-settings expander, then running and starting
            // results.
            DisplayProperties();
           // ShowLoadFactor is set on the load's info object before any control is created and
           // bound. True here, as for misc linear, misc non-linear, welder, motor, fire pump and
           // elevator; the other full-layout loads set false.
           CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            // InitLoadConnectionContext runs on the view model before the LoadConnection control
            // receives it as DataContext, so the control is bound only after that setup has run.
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var lightingLoadProperties = new LightingLoadProperties();
            lightingLoadProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(lightingLoadProperties);

            var genericAdvancedSettings = new GenericAdvancedSettings();
            genericAdvancedSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            // Both controls go into one stack inside a single collapsed expander;
            // AddAdvancedSettings is called before AddCalculationResults so the expander sits
            // above the result panels.
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { genericAdvancedSettings, individualCurrentHarmonics};

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayBatteryChargerProperties()
        {
            DisplayProperties();
            // Battery chargers hide the load factor; the rest of the layout matches the lighting
            // view, with BatteryChargerProperties as the type-specific control.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = false;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var batteryChargerProperties = new BatteryChargerProperties();
            batteryChargerProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(batteryChargerProperties);

            var genericAdvancedSettings = new GenericAdvancedSettings();
            genericAdvancedSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { genericAdvancedSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayOfficeEquipment()
        {
            DisplayProperties();
            // Office equipment follows the same layout as the battery charger, with the load
            // factor hidden and OfficeEquipmentProperties as the type-specific control.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = false;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var officeEquipmentProperties = new OfficeEquipmentProperties();
            officeEquipmentProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(officeEquipmentProperties);

            var genericAdvancedSettings = new GenericAdvancedSettings();
            genericAdvancedSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { genericAdvancedSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }


        private void DisplayMiscLinear()
        {
            DisplayProperties();
            // Shows the load factor; the advanced section holds only MiscLinearAdvancedSettings,
            // with no harmonics control added.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var miscLinearProperties = new MiscLinearProperties();
            miscLinearProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(miscLinearProperties);

            var miscLinearAdvanceSettings = new MiscLinearAdvancedSettings();
            miscLinearAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;

            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { miscLinearAdvanceSettings };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayMiscNonLinear()
        {
            DisplayProperties();
            // Same sequence as the linear case, but the advanced section adds
            // IndividualCurrentHarmonics after MiscNonLinearAdvancedSettings.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;

            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var miscNonLinearProperties = new MiscNonLinearProperties();
            miscNonLinearProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(miscNonLinearProperties);

            var miscNonLinearAdvanceSettings = new MiscNonLinearAdvancedSettings();
            miscNonLinearAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;

            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { miscNonLinearAdvanceSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayUPS()
        {
            DisplayProperties();
            // UPS loads hide the load factor and reuse the generic advanced settings plus
            // harmonics pair.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = false;

            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var upsProperties = new UPSProperties();
            upsProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(upsProperties);

            var genericAdvancedSettings = new GenericAdvancedSettings();
            genericAdvancedSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> {  genericAdvancedSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayMedicalEquipment()
        {
            DisplayProperties();
            // Medical equipment hides the load factor, and its advanced section has a single
            // control with no harmonics panel.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = false;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var medicalEquipmentProperties = new MedicalEquipmentProperties();
            medicalEquipmentProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(medicalEquipmentProperties);

            var medicalEquipmentAdvanceSettings = new MedicalEquipmentAdvancedSettings();
            medicalEquipmentAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;

            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { medicalEquipmentAdvanceSettings };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayWelder()
        {
            DisplayProperties();
            // Welders show the load factor and pair their own advanced settings with the harmonics
            // control.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var welderProperties = new WelderProperties();
            welderProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(welderProperties);

            var welderAdvanceSettings = new WelderAdvancedSettings();
            welderAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { welderAdvanceSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayMotor()
        {
            DisplayProperties();
            // Motors show the load factor; MotorAdvancedSettings built here is also reused by the
            // fire pump and elevator views.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var motorProperties = new MotorProperties();
            motorProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(motorProperties);

            var motorAdvanceSettings = new MotorAdvancedSettings();
            motorAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { motorAdvanceSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayAirConditionner()
        {
            DisplayProperties();
            // Air conditioners hide the load factor but still get their own advanced settings plus
            // harmonics.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = false;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var airConditionnerProperties = new AirConditionnerProperties();
            airConditionnerProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(airConditionnerProperties);

            var airConditionnerAdvanceSettings = new AirConditionnerAdvancedSettings();
            airConditionnerAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { airConditionnerAdvanceSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayFirePump()
        {
            DisplayProperties();
            // Only the type-specific control differs from the motor view: the advanced section is
            // a MotorAdvancedSettings bound to the fire pump's view model.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var firePumpProperties = new FirePumpProperties();
            firePumpProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(firePumpProperties);

            var firePumpAdvanceSettings = new MotorAdvancedSettings();
            firePumpAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { firePumpAdvanceSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayElevator()
        {
            DisplayProperties();
            // Same as the fire pump: elevator-specific properties, then the motor advanced
            // settings and harmonics.
            CurrentVM.CurrentLoad.LoadVM.LoadInfos.ShowLoadFactor = true;
            var commonProperties = new CommonProperties();
            commonProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(commonProperties);

            var loadConnection = new LoadConnection();
            CurrentVM.CurrentLoad.LoadVM.InitLoadConnectionContext();
            loadConnection.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(loadConnection);

            var elevatorProperties = new ElevatorProperties();
            elevatorProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;
            _childControlsPanel.Children.Add(elevatorProperties);

            var elevatorAdvanceSettings = new MotorAdvancedSettings();
            elevatorAdvanceSettings.DataContext = CurrentVM.CurrentLoad.LoadVM;
            var individualCurrentHarmonics = new IndividualCurrentHarmonics();
            individualCurrentHarmonics.DataContext = CurrentVM.CurrentLoad.LoadVM;
            List<FrameworkElement> AdvancedSettingsChildren = new List<FrameworkElement> { elevatorAdvanceSettings, individualCurrentHarmonics };

            AddAdvancedSettings(AdvancedSettingsChildren);
            AddCalculationResults();
        }

        private void DisplayATSView()
        {
            // ATS, transformer and circuit breaker views add a single control, with no common
            // properties, connection, advanced settings or results, and they leave ShowLoadFactor
            // at whatever value it already had.
            DisplayProperties();

            var atsLoadProperties = new ATSLoadProperties();
            atsLoadProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;

            _childControlsPanel.Children.Add(atsLoadProperties);
        }

        private void DisplayTransformer()
        {
            DisplayProperties();

            var transformerProperties = new TransformerProperties();
            transformerProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;

            _childControlsPanel.Children.Add(transformerProperties);
        }

        private void DisplayCircuitBreaker()
        {
            DisplayProperties();

            var circuitBreakerProperties = new CircuitBreakerProperties();
            circuitBreakerProperties.DataContext = CurrentVM.CurrentLoad.LoadVM;

            _childControlsPanel.Children.Add(circuitBreakerProperties);
        }
        /// <summary>
        /// Adds a new <see cref="CalculationResult"/> to the childControlsPanel
        /// </summary>
        private void AddCalculationResults()
        {
            // Needs LoadInfos.calculation_result on the current load; its running and starting
            // calculations each get their own CalculationResult panel, in that order.
            var runningLoadResultsPanel = new Load_UCs.CalculationResult();
            // Each panel is bound to one calculation object; its title TextBlock is found by name
            // after the panel is added, then given a translated heading.
            runningLoadResultsPanel.DataContext = CurrentVM.CurrentLoad.LoadVM.LoadInfos.calculation_result.RunningLoadCalculation;
            _childControlsPanel.Children.Add(runningLoadResultsPanel);
            ((TextBlock)runningLoadResultsPanel.FindName("title")).Text = Assets.App.Class.Traductions.GetTraduction("RUNNING_LOAD_CALCULATION");

            var startingLoadResultsPanel = new Load_UCs.CalculationResult();
            startingLoadResultsPanel.DataContext = CurrentVM.CurrentLoad.LoadVM.LoadInfos.calculation_result.StartingLoadCalculation;
            _childControlsPanel.Children.Add(startingLoadResultsPanel);
            ((TextBlock)startingLoadResultsPanel.FindName("title")).Text = Assets.App.Class.Traductions.GetTraduction("STARTING_LOAD_CALCULATION");
        }

        /// <summary>
        /// Request Generic line report generation
        /// </summary>
        private void LoadProfileReport()
        {
                // A new SelectUnitViewModel is created on every click, so no state from a previous
                // report request is kept in this control.
                new SelectUnitViewModel().LineReport();
        }
        #region Advanced Settings
        /// <summary>
        /// Add a StackPanel to group multiples settings uc, wraps the StackPanel in an expander
        /// </summary>
        /// <param name="children"> The children to add  to the stackPanel</param>
        private void AddAdvancedSettings(IEnumerable<FrameworkElement> children)
        {
            // Children are added in enumeration order, so the first element in the caller's list
            // appears at the top inside the expander.
            var advancedSettings = new StackPanel();
            foreach(FrameworkElement child in children)
            {
                advancedSettings.Children.Add(child);
            }
            // The expander is appended to the end of the child panel, collapsed because the
            // isExpanded default is false, under the translated ADVANCED_SETTINGS header.
            AddChildWithExpander(advancedSettings, Assets.App.Class.Traductions.GetTraduction("ADVANCED_SETTINGS"));
        }



        /// <summary>
        /// Adds a <see cref="FrameworkElement"/> wrapped in a <see cref="Expander"/> to the Child Panel 
        /// </summary>
        /// <param name="child"> The child to add to the expander</param>
        /// <param name="header">The expander header text</param>
        private void AddChildWithExpander(FrameworkElement child, string header, bool isExpanded = false)
        {
            var expander = new Expander();
            expander.Content = child;
            expander.Header = header;
            // Thickness takes left, top, right, bottom, so this gives 10 units above the expander
            // and 5 below, with no side margins.
            expander.Margin = new Noesis.Thickness(0, 10, 0, 5);
            // Transparent background and border with zero thickness make the expander show only
            // its header and content, with no frame of its own.
            expander.Background = Brushes.Transparent;
            expander.IsExpanded = isExpanded;
            expander.BorderBrush = Brushes.Transparent;
            expander.BorderThickness = new Thickness(0);

            _childControlsPanel.Children.Add(expander);
        }
        #endregion
    }
}
