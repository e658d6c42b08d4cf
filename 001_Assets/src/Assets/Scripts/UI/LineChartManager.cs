/*
 * Builds and edits an on-screen tree of electrical load nodes inside a Unity UI canvas, and also
 * handles pinch zoom and image capture of that tree. Each node is a LineChartLoad instantiated
 * from a type-specific prefab and paired with a view model that wraps the load's data. A node is
 * parented under its parent node's ChildrensParent transform and registered in the parent's
 * LineRenderer.Lines list, so the parent's connecting lines can be redrawn. InitLineChart has to
 * run first: it fetches the DataController and creates the root group node that later walks start
 * from. The current selection lives in the DataController's LineChart.CurrentLoad, which
 * selection, deletion and reparenting read or write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Classe gérant l'instanciation des loads dans un prefab + la hiérarchisation des prefabs
/// Gère également les ondes en calculant les pointages des loads dans leurs courbes respectives.
/// </summary>
public class LineChartManager: MonoBehaviour{

    #region Preffabs instanciable

        //Prefab de groupe
        public RectTransform GroupPrefab;

        //Prefabs de loads instanciables.
        public LineChartLoad LightingPrefab;
        /// <summary>
        /// Each prefab in this group is picked by one case of the string overload of AddLoad. It
        /// must carry a LineChartLoad and also the renderer component that the case fetches with
        /// GetComponent.
        /// </summary>
        public LineChartLoad BatteryChargerPrefab;
        public LineChartLoad OfficeEquipmentPrefab;
        public LineChartLoad MiscLinearPrefab;
        public LineChartLoad MiscNonLinearPrefab;
        public LineChartLoad UPSPrefab;
        public LineChartLoad MedicalEquipmentPrefab;
        public LineChartLoad WelderPrefab;
        public LineChartLoad MotorPrefab;
        public LineChartLoad AirConditionerPrefab;
        public LineChartLoad FirePumpPrefab;
        public LineChartLoad ElevatorPrefab;
        public LineChartLoad TransformerPrefab;
        public LineChartLoad ATSPrefab;
        public LineChartLoad CircuitBreakerPrefab;

        /// <summary>
        /// TogglePropertyPanel switches its size and local position between two fixed layouts, one
        /// with the property panel open and one with it closed.
        /// </summary>
        public RectTransform ScrollBackground;
        /// <summary>
        /// TogglePropertyPanel activates or deactivates it together with the background resize, and
        /// records the state in the DataController.
        /// </summary>
        public Transform PropertyPanel;

    #endregion


    //Canvas scroller;
    public CanvasScaler scaler;
    /// <summary>
    /// Update disables it during a two-finger pinch, so the gesture only zooms and does not also
    /// scroll. It is re-enabled once one touch or none remains.
    /// </summary>
    public ScrollRect scroller;

    //Clamp pour le zoom
    private const float MinZoom = 0.001f;
    /// <summary>
    /// These bound the scale applied to RootLoad. valueStart is clamped into this range after every
    /// pinch step.
    /// </summary>
    private const float MaxZoom = 50f;

    //RectTransform composé de la totalité des loads.
    public RectTransform RootLoad;

    //Constantes définissant les types de prefab de load. Permet d'appeler les fonctions pour créer et appeler les celons
    public const string LIGHT = "LightingLoads";
    /// <summary>
    /// AddLoad's string overload matches these values to choose the prefab, view model and
    /// renderer. The type-based overload maps each data type to one of them.
    /// </summary>
    public const string BATTERYCHARGER = "BatteryChargerLoads";
    public const string OFFICEEQUIPMENT = "OfficeEquipment";
    public const string MISCLINEAR = "MiscLinearLoad";
    public const string MISCNONLINEAR = "MiscNon-LinearLoad";
    public const string UPS = "UPS";
    public const string MEDICALEQUIPMENT = "MedicalEquipment";
    public const string WELDER = "Welder";
    public const string MOTOR = "Motor";
    public const string AIRCONDITIONER = "AirConditioner";
    public const string FIREPUMP = "FirePump";
    public const string ELEVATOR = "Elevator";
    public const string TRANSFORMER = "Transformer";
    public const string CIRCUITBREAKER = "CircuitBreaker";
    public const string ATS = "ATS";

    //distance de scroll;
    private float DeltaMouse;
    /// <summary>
    /// Running zoom factor. It starts at 1 (no scaling), is moved by each pinch step in Update, and
    /// ReinitZoom sets it back to 1.
    /// </summary>
    private float valueStart = 1;


    //Instance pointant vers l'objet courant.
    private static LineChartManager _instance;
    /// <summary>
    /// Awake assigns the backing field. Assignments through this setter have no effect.
    /// </summary>
    public static LineChartManager Instance{
        get { return _instance; }
        private set { }
    }

    //Objet Contenant les info des load courantes
    private DataController _Data;

    //Delegate permettant de gérer l'UI en fonction du drag and drop des éléments dans les celulles.
    public delegate void LoadDraggingHandler();
    /// <summary>
    /// LoadIsBeingDragged and LoedDragIsFinished raise these. Each checks for null first, so
    /// raising with no subscriber does nothing.
    /// </summary>
    public event LoadDraggingHandler DraggingLoad;
    public event LoadDraggingHandler DraggingFinished;

    //Variables utilisé pour calculer le positionnement des ondes dans les prefab
    public float LineThickness = 2f; 

    //Enregistre le load courant en cas de reparenting pour éviter les loads parent et enfant soient la même.
    private LineChartLoad _reparentingCurrentLoad;

    /// <summary>
    /// Perviens la reconstruction du visuels du line chart pour pas y perdre la position.
    /// </summary>
    private void OnEnable(){
        // RootLoad stays null until InitLineChart runs, so an enable before that starts no
        // coroutine.
        if (RootLoad != null){
            StartCoroutine(WaitEndOfFrame(RootLoad));
        }
    }
    
    //Processus de capture du line chart
    private LineChartCapture Capture;

    //Canvas utilisé pendant la capture des images.
    private Canvas RenderCanvas;

    /// <summary>
    /// Stores this component as the shared instance and looks up the LineChartCapture on the same
    /// object. CreatePicture checks Capture for null before using it, so that component is
    /// optional.
    /// </summary>
    public void Awake(){
        _instance = this.gameObject.GetComponent<LineChartManager>();
        Capture = this.gameObject.GetComponent<LineChartCapture>();
    }


    //variables utilisé pour le restaure canvas après la capture des images.
    private float CurrentScale;
    /// <summary>
    /// CreatePicture saves this value and CurrentScale before it resets the zoom, and
    /// RestaureScalePos writes both back after the capture.
    /// </summary>
    private Vector3 CurrentPos;


    /// <summary>
    /// Ajoute un load sur le canvas
    /// </summary>
    /// <param name="ParentLoad">Transform du parent du load</param>
    /// <returns>transform du load créé</returns>
    public Transform AddLoad(Transform ParentLoad, QuickSizeBO.ALoadInfos LoadData) {
        // Binds the data to the currently open project before it is wrapped. _Data must already
        // have been set by InitLineChart.
        LoadData.SetProjectModel(_Data.Project.CurrentProject);
        
        // Dispatch uses the full runtime type name including its namespace. A subclass of one of
        // these types, or a type in another namespace, matches no case, no node is created and
        // null is returned.
        switch(LoadData.GetType().ToString())
        {
            case "QuickSizeBO.LightingLoad":
                return AddLoad(ParentLoad, LIGHT, LoadData);

            case "QuickSizeBO.BatteryChargerLoad":
                return AddLoad(ParentLoad, BATTERYCHARGER, LoadData);

            case "QuickSizeBO.OfficeEquipmentLoad":
                return AddLoad(ParentLoad, OFFICEEQUIPMENT, LoadData);

            case "QuickSizeBO.MiscLinearLoad":
                return AddLoad(ParentLoad, MISCLINEAR, LoadData);

            case "QuickSizeBO.MiscNonLinearLoad":
                return AddLoad(ParentLoad, MISCNONLINEAR, LoadData);

            case "QuickSizeBO.UPSLoad":
                return AddLoad(ParentLoad, UPS, LoadData);

            case "QuickSizeBO.MedicalEquipmentLoad":
                return AddLoad(ParentLoad, MEDICALEQUIPMENT, LoadData);

            case "QuickSizeBO.WelderLoad":
                return AddLoad(ParentLoad, WELDER, LoadData);

            case "QuickSizeBO.MotorLoad":
                return AddLoad(ParentLoad, MOTOR, LoadData);
            
            case "QuickSizeBO.AirConditionerLoad":
                return AddLoad(ParentLoad, AIRCONDITIONER, LoadData);


            case "QuickSizeBO.FirePumpLoad":
                return AddLoad(ParentLoad, FIREPUMP, LoadData);

            case "QuickSizeBO.ElevatorLoad":
                return AddLoad(ParentLoad, ELEVATOR, LoadData);

            case "QuickSizeBO.TransformerLoad":
                return AddLoad(ParentLoad, TRANSFORMER, LoadData);

            case "QuickSizeBO.CircuitBreakerLoad":
                return AddLoad(ParentLoad, CIRCUITBREAKER, LoadData);

            case "QuickSizeBO.ATSLoad":
                return AddLoad(ParentLoad, ATS, LoadData);
        }

        // Any data type not listed above ends here without touching the canvas.
        return null;
        
    }

    /// <summary>
    /// Ajoute un load sur le canvas.
    /// </summary>
    /// <param name="ParentLoad">Transform du parent du load</param>
    /// <param name="NewLoad">Nom du load à instancier</param>
    /// <returns>Renderer du load créé</returns>
    public Transform AddLoad(Transform ParentLoad, string NewLoad, QuickSizeBO.ALoadInfos LoadData = null)
    {
        // The parent transform must carry a LineChartLoad. A parent whose CanHaveChildrens is
        // false accepts nothing, and the method falls through to return null.
        LineChartLoad ParentLineRend = ParentLoad.GetComponent<LineChartLoad>();
        if (ParentLineRend.CanHaveChildrens)
        {
            // Every case follows the same order. It wraps either a new load (when LoadData is
            // null) or LoadData cast to the concrete type in a view model, instantiates the prefab
            // under the parent, binds the type's renderer, initialises the view model, then
            // refreshes the renderer. A LoadData whose type does not match NewLoad makes the cast
            // throw.
            switch (NewLoad)
            {
                case LIGHT:
                    LineChartLoad NewLLoad;
                    Assets.App.Views.LoadProfile.ViewModels.LightingLoadViewModel NewLightData;
                    if (LoadData == null) {
                        // With no data given, a new load of this type is created for the current
                        // project.
                        NewLightData = new Assets.App.Views.LoadProfile.ViewModels.LightingLoadViewModel(new QuickSizeBO.LightingLoad(null, _Data.Project.CurrentProject));
                    }else {
                        NewLightData = new Assets.App.Views.LoadProfile.ViewModels.LightingLoadViewModel((QuickSizeBO.LightingLoad)LoadData);
                    }

                    NewLLoad = InstanciateLoad(LightingPrefab, ParentLineRend, NewLightData);
                    // InstanciateLoad has already stored the view model in LoadVM, so this sets
                    // the renderer on that same view model. It must be set before RefreshMyValues
                    // below, which is reached through LoadVM.Renderer.
                    NewLLoad.LoadVM.Renderer = NewLLoad.gameObject.GetComponent<LightRenderer>();
                    // InitNewLoad is used for a load created here. InitCreatedLoad is used for
                    // data passed in, as DuplicateLoad does with a clone.
                    if (LoadData == null){
                        NewLightData.InitNewLoad();
                    } else {
                        NewLightData.InitCreatedLoad();
                    }
                    NewLLoad.LoadVM.Renderer.RefreshMyValues();
                    // The renderer was fetched from the new node's own object, so this is the
                    // node's transform. DuplicateLoad uses it as the parent for copied children.
                    return NewLLoad.LoadVM.Renderer.transform;


                case BATTERYCHARGER:
                    LineChartLoad NewBCLoad;
                    Assets.App.Views.LoadProfile.ViewModels.BatteryChargerViewModel NewBCData;
                    if (LoadData == null) {
                        NewBCData = new Assets.App.Views.LoadProfile.ViewModels.BatteryChargerViewModel(new QuickSizeBO.BatteryChargerLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewBCData = new Assets.App.Views.LoadProfile.ViewModels.BatteryChargerViewModel((QuickSizeBO.BatteryChargerLoad)LoadData);
                    }

                    // Same sequence as the lighting case, with the battery charger prefab, view
                    // model and renderer.
                    NewBCLoad = InstanciateLoad(BatteryChargerPrefab, ParentLineRend, NewBCData);
                    NewBCLoad.LoadVM.Renderer = NewBCLoad.gameObject.GetComponent<BatteryChargerRenderer>();
                    if (LoadData == null) {
                        NewBCData.InitNewLoad();
                    } else {
                        NewBCData.InitCreatedLoad();
                    }
                    NewBCLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewBCLoad.LoadVM.Renderer.transform;


                case OFFICEEQUIPMENT:
                    LineChartLoad NewOELoad;
                    Assets.App.Views.LoadProfile.ViewModels.OfficeEquipmentViewModel NewOEData;
                    if (LoadData == null) {
                        NewOEData = new Assets.App.Views.LoadProfile.ViewModels.OfficeEquipmentViewModel(new QuickSizeBO.OfficeEquipmentLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewOEData = new Assets.App.Views.LoadProfile.ViewModels.OfficeEquipmentViewModel((QuickSizeBO.OfficeEquipmentLoad)LoadData);
                    }

                    NewOELoad = InstanciateLoad(OfficeEquipmentPrefab, ParentLineRend, NewOEData);
                    NewOELoad.LoadVM.Renderer = NewOELoad.gameObject.GetComponent<OfficeEquipmentRenderer>();
                    if (LoadData == null) {
                        NewOEData.InitNewLoad();
                    } else {
                        NewOEData.InitCreatedLoad();
                    }
                    NewOELoad.LoadVM.Renderer.RefreshMyValues();
                    return NewOELoad.LoadVM.Renderer.transform;


                case MISCLINEAR:
                    LineChartLoad NewMLLoad;
                    Assets.App.Views.LoadProfile.ViewModels.MiscLinearLoadViewModel NewMLData;
                    if (LoadData == null) {
                        NewMLData = new Assets.App.Views.LoadProfile.ViewModels.MiscLinearLoadViewModel(new QuickSizeBO.MiscLinearLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewMLData = new Assets.App.Views.LoadProfile.ViewModels.MiscLinearLoadViewModel((QuickSizeBO.MiscLinearLoad)LoadData);
                    }

                    NewMLLoad = InstanciateLoad(MiscLinearPrefab, ParentLineRend, NewMLData);
                    NewMLLoad.LoadVM.Renderer = NewMLLoad.gameObject.GetComponent<MiscLinearLoadRenderer>();
                    if (LoadData == null) {
                        NewMLData.InitNewLoad();
                    } else {
                        NewMLData.InitCreatedLoad();
                    }
                    NewMLLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewMLLoad.LoadVM.Renderer.transform;


                case MISCNONLINEAR:
                    LineChartLoad NewMNLLoad;
                    Assets.App.Views.LoadProfile.ViewModels.MiscNonLinearLoadViewModel NewMNLData;
                    if (LoadData == null) {
                        NewMNLData = new Assets.App.Views.LoadProfile.ViewModels.MiscNonLinearLoadViewModel(new QuickSizeBO.MiscNonLinearLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewMNLData = new Assets.App.Views.LoadProfile.ViewModels.MiscNonLinearLoadViewModel((QuickSizeBO.MiscNonLinearLoad)LoadData);
                    }

                    NewMNLLoad = InstanciateLoad(MiscNonLinearPrefab, ParentLineRend, NewMNLData);
                    NewMNLLoad.LoadVM.Renderer = NewMNLLoad.gameObject.GetComponent<MiscNonLinearLoadRenderer>();
                    if (LoadData == null) {
                        NewMNLData.InitNewLoad();
                    } else {
                        NewMNLData.InitCreatedLoad();
                    }
                    NewMNLLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewMNLLoad.LoadVM.Renderer.transform;


                case UPS:
                    LineChartLoad NewUPSLoad;
                    Assets.App.Views.LoadProfile.ViewModels.UPSLoadViewModel NewUPSData;
                    if (LoadData == null) {
                        NewUPSData = new Assets.App.Views.LoadProfile.ViewModels.UPSLoadViewModel(new QuickSizeBO.UPSLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewUPSData = new Assets.App.Views.LoadProfile.ViewModels.UPSLoadViewModel((QuickSizeBO.UPSLoad)LoadData);
                    }

                    NewUPSLoad = InstanciateLoad(UPSPrefab, ParentLineRend, NewUPSData);
                    NewUPSLoad.LoadVM.Renderer = NewUPSLoad.gameObject.GetComponent<UPSRenderer>();
                    if (LoadData == null) {
                        NewUPSData.InitNewLoad();
                    } else {
                        NewUPSData.InitCreatedLoad();
                    }
                    NewUPSLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewUPSLoad.LoadVM.Renderer.transform;


                case MEDICALEQUIPMENT:
                    LineChartLoad NewMedLoad;
                    Assets.App.Views.LoadProfile.ViewModels.MedicalEquipmentLoadViewModel NewMedData;
                    if (LoadData == null) {
                        NewMedData = new Assets.App.Views.LoadProfile.ViewModels.MedicalEquipmentLoadViewModel(new QuickSizeBO.MedicalEquipmentLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewMedData = new Assets.App.Views.LoadProfile.ViewModels.MedicalEquipmentLoadViewModel((QuickSizeBO.MedicalEquipmentLoad)LoadData);
                    }

                    NewMedLoad = InstanciateLoad(MedicalEquipmentPrefab, ParentLineRend, NewMedData);
                    NewMedLoad.LoadVM.Renderer = NewMedLoad.gameObject.GetComponent<MedicalEquipmentRenderer>();
                    if (LoadData == null) {
                        NewMedData.InitNewLoad();
                    } else {
                        NewMedData.InitCreatedLoad();
                    }
                    NewMedLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewMedLoad.LoadVM.Renderer.transform;


                case WELDER:
                    LineChartLoad NewWelLoad;
                    Assets.App.Views.LoadProfile.ViewModels.WelderLoadViewModel NewWelData;
                    if (LoadData == null) {
                        NewWelData = new Assets.App.Views.LoadProfile.ViewModels.WelderLoadViewModel(new QuickSizeBO.WelderLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewWelData = new Assets.App.Views.LoadProfile.ViewModels.WelderLoadViewModel((QuickSizeBO.WelderLoad)LoadData);
                    }

                    NewWelLoad = InstanciateLoad(WelderPrefab, ParentLineRend, NewWelData);
                    NewWelLoad.LoadVM.Renderer = NewWelLoad.gameObject.GetComponent<WelderRenderer>();
                    if (LoadData == null) {
                        NewWelData.InitNewLoad();
                    } else {
                        NewWelData.InitCreatedLoad();
                    }
                    NewWelLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewWelLoad.LoadVM.Renderer.transform;


                case MOTOR:
                    LineChartLoad NewMotLoad;
                    Assets.App.Views.LoadProfile.ViewModels.MotorViewModel NewMotData;
                    if (LoadData == null) {
                        NewMotData = new Assets.App.Views.LoadProfile.ViewModels.MotorViewModel(new QuickSizeBO.MotorLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewMotData = new Assets.App.Views.LoadProfile.ViewModels.MotorViewModel((QuickSizeBO.MotorLoad)LoadData);
                    }

                    NewMotLoad = InstanciateLoad(MotorPrefab, ParentLineRend, NewMotData);
                    NewMotLoad.LoadVM.Renderer = NewMotLoad.gameObject.GetComponent<MotorRenderer>();
                    if (LoadData == null) {
                        NewMotData.InitNewLoad();
                    } else {
                        NewMotData.InitCreatedLoad();
                    }
                    NewMotLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewMotLoad.LoadVM.Renderer.transform;


                case AIRCONDITIONER:
                    LineChartLoad NewACLoad;
                    Assets.App.Views.LoadProfile.ViewModels.AirConditionerViewModel NewACData;
                    if (LoadData == null) {
                        NewACData = new Assets.App.Views.LoadProfile.ViewModels.AirConditionerViewModel(new QuickSizeBO.AirConditionerLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewACData = new Assets.App.Views.LoadProfile.ViewModels.AirConditionerViewModel((QuickSizeBO.AirConditionerLoad)LoadData);
                    }

                    NewACLoad = InstanciateLoad(AirConditionerPrefab, ParentLineRend, NewACData);
                    NewACLoad.LoadVM.Renderer = NewACLoad.gameObject.GetComponent<AirConditionerRenderer>();                    
                    if (LoadData == null) {
                        NewACData.InitNewLoad();
                    } else {
                        NewACData.InitCreatedLoad();
                    }
                    NewACLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewACLoad.LoadVM.Renderer.transform;


                case FIREPUMP:
                    LineChartLoad NewFireLoad;
                    Assets.App.Views.LoadProfile.ViewModels.FirePumpViewModel NewFireData;
                    if (LoadData == null) {
                        NewFireData = new Assets.App.Views.LoadProfile.ViewModels.FirePumpViewModel(new QuickSizeBO.FirePumpLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewFireData = new Assets.App.Views.LoadProfile.ViewModels.FirePumpViewModel((QuickSizeBO.FirePumpLoad)LoadData);
                    }

                    NewFireLoad = InstanciateLoad(FirePumpPrefab, ParentLineRend, NewFireData);
                    NewFireLoad.LoadVM.Renderer = NewFireLoad.gameObject.GetComponent<FirePumpRenderer>();
                    if (LoadData == null) {
                        NewFireData.InitNewLoad();
                    } else {
                        NewFireData.InitCreatedLoad();
                    }
                    NewFireLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewFireLoad.LoadVM.Renderer.transform;


                case ELEVATOR:
                    LineChartLoad NewEleLoad;
                    Assets.App.Views.LoadProfile.ViewModels.ElevatorViewModel NewEleData;
                    if (LoadData == null) {
                        NewEleData = new Assets.App.Views.LoadProfile.ViewModels.ElevatorViewModel(new QuickSizeBO.ElevatorLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewEleData = new Assets.App.Views.LoadProfile.ViewModels.ElevatorViewModel((QuickSizeBO.ElevatorLoad)LoadData);
                    }

                    NewEleLoad = InstanciateLoad(ElevatorPrefab, ParentLineRend, NewEleData);
                    NewEleLoad.LoadVM.Renderer = NewEleLoad.gameObject.GetComponent<ElevatorRenderer>();
                    if (LoadData == null) {
                        NewEleData.InitNewLoad();
                    } else {
                        NewEleData.InitCreatedLoad();
                    }
                    NewEleLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewEleLoad.LoadVM.Renderer.transform;


                // Transformer, circuit breaker and ATS are the three types that DuplicateLoad
                // copies together with their whole subtree.
                case TRANSFORMER:
                    LineChartLoad NewTraLoad;
                    Assets.App.Views.LoadProfile.ViewModels.TransformerViewModel NewTraData;
                    if (LoadData == null) {
                        NewTraData = new Assets.App.Views.LoadProfile.ViewModels.TransformerViewModel(new QuickSizeBO.TransformerLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewTraData = new Assets.App.Views.LoadProfile.ViewModels.TransformerViewModel((QuickSizeBO.TransformerLoad)LoadData); 
                    }

                    NewTraLoad = InstanciateLoad(TransformerPrefab, ParentLineRend, NewTraData);
                    NewTraLoad.LoadVM.Renderer = NewTraLoad.gameObject.GetComponent<TransformerRenderer>();
                    if (LoadData == null) {
                        NewTraData.InitNewLoad();
                    } else {
                        NewTraData.InitCreatedLoad();
                    }
                    NewTraLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewTraLoad.LoadVM.Renderer.transform;


                case CIRCUITBREAKER:
                    LineChartLoad NewCircuitLoad;
                    Assets.App.Views.LoadProfile.ViewModels.CircuitBreakerViewModel NewCircuitData;

                    if (LoadData == null) {
                        NewCircuitData = new Assets.App.Views.LoadProfile.ViewModels.CircuitBreakerViewModel(new QuickSizeBO.CircuitBreakerLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewCircuitData = new Assets.App.Views.LoadProfile.ViewModels.CircuitBreakerViewModel((QuickSizeBO.CircuitBreakerLoad)LoadData);
                    }

                    NewCircuitLoad = InstanciateLoad(CircuitBreakerPrefab, ParentLineRend, NewCircuitData);
                    NewCircuitLoad.LoadVM.Renderer = NewCircuitLoad.gameObject.GetComponent<CircuitBreakerRenderer>();
                    if (LoadData == null) {
                        NewCircuitData.InitNewLoad();
                    } else {
                        NewCircuitData.InitCreatedLoad();
                    }
                    NewCircuitLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewCircuitLoad.LoadVM.Renderer.transform;


                case ATS:
                    LineChartLoad NewATSLoad;
                    Assets.App.Views.LoadProfile.ViewModels.ATSViewModel NewATSData;
                    if (LoadData == null) {
                        NewATSData = new Assets.App.Views.LoadProfile.ViewModels.ATSViewModel(new QuickSizeBO.ATSLoad(null, _Data.Project.CurrentProject));
                    } else {
                        NewATSData = new Assets.App.Views.LoadProfile.ViewModels.ATSViewModel((QuickSizeBO.ATSLoad)LoadData);
                    }
                    
                    NewATSLoad = InstanciateLoad(ATSPrefab, ParentLineRend, NewATSData);
                    NewATSLoad.LoadVM.Renderer = NewATSLoad.gameObject.GetComponent<ATSRenderer>();
                    if (LoadData == null) {
                        NewATSData.InitNewLoad();
                    } else {
                        NewATSData.InitCreatedLoad();
                    }
                    NewATSLoad.LoadVM.Renderer.RefreshMyValues();
                    return NewATSLoad.LoadVM.Renderer.transform;
            }
        }
        // Reached when the parent cannot have children or when NewLoad matches none of the
        // constants.
        return null;
    }

    
    /// <summary>
    /// Instancie un load en faisant les appels pour créer les variables propres à l'appareil/la discipline.
    /// </summary>
    /// <param name="Load">prefab de l'appareil à instancier</param>
    /// <param name="parent">prefab parent de l'appareil</param>
    /// <returns>renderer du nouvel objet</returns>
    private LineChartLoad InstanciateLoad(LineChartLoad Load, LineChartLoad parent, Assets.App.Views.LoadProfile.ViewModels.GenericLoadViewModel LoadData) {
        //Instanciation de l'objet
        RectTransform NewLoad = (RectTransform)Instantiate(Load.gameObject.transform);
        // The prefab root must have a RectTransform, otherwise the explicit cast above throws, and
        // it must also have a LineChartLoad.
        LineChartLoad NewLoadLineRend = NewLoad.GetComponent<LineChartLoad>();

        //Initialisation des variables de l'objet.
        NewLoadLineRend.LineRenderer.LineThikness = LineThickness;
        // The view model is stored before returning, because the caller reaches it through LoadVM
        // to attach the renderer.
        NewLoadLineRend.LoadVM = LoadData;
        
        //initialisation des composantes graphiques du nouvel objet.
        NewLoad.SetParent(parent.ChildrensParent);
        // SetParent keeps the world transform by default, so the local scale would absorb the zoom
        // scale of the ancestors. It is forced back to 1 so the node matches its siblings.
        NewLoad.transform.localScale = new Vector3(1, 1, 1);

        //Mise à jour du listing des lignes dans le parent pour que l'onde soit refreshée et que les positions soient corrects
        parent.LineRenderer.Lines.Add(NewLoad);

        // The child was added to Lines just before, so the redraw of the parent includes the new
        // connector.
        RefreshLineDraw(parent);

        //Selectionne le load pour que le panel de properties le soit aussi.
        LoadSelected(NewLoadLineRend);
        // Selecting the node makes it the current load. The property panel then opens for every
        // node created through here, including each node added while duplicating a branch.
        TogglePropertyPanel(true);
        return NewLoadLineRend;
    }

    /// <summary>
    /// Supprime un load de la heirarchie ainsi que toutes ses dépendances.
    /// </summary>
    /// <param name="Load"></param>
    public void DeleteLoad(LineChartLoad Load){
        // A node's transform parent is the parent node's ChildrensParent object, so searching
        // upward from it finds the parent node.
        LineChartLoad ParentLoad = Load.transform.parent.gameObject.GetComponentInParent<LineChartLoad>();

        if(Load.ChildrensParent.childCount > 0) {
            // The deleted node's children are moved up to its parent instead of being deleted, and
            // each is registered in the parent's Lines. Walking from the last index keeps the
            // indices valid while children leave. Each child is placed at the deleted node's
            // current sibling index, so with siblings A, L, B and L's children c0, c1, removing L
            // leaves A, c1, c0, B.
            for (int i = Load.ChildrensParent.childCount - 1; i >= 0; i--) {
                Transform Child = Load.ChildrensParent.GetChild(i);
                Child.SetParent(Load.transform.parent);
                Child.SetSiblingIndex(Load.transform.GetSiblingIndex());
                ParentLoad.LineRenderer.Lines.Add(Child.GetComponent<RectTransform>());
            }
        }
        // The view model is told to destroy its load data while LoadVM is still reachable, before
        // the object goes away.
        Load.LoadVM.DestroyLoad();
        
        ParentLoad.LineRenderer.Lines.Remove(Load.gameObject.GetComponent<RectTransform>());
        // DestroyImmediate removes the object now rather than at the end of the frame, so the
        // redraw below no longer sees it.
        DestroyImmediate(Load.gameObject);
        
        RefreshLineDraw(ParentLoad);

        // Selection falls back to the root node, which is reached through the renderer of the
        // DataController's root view model.
        LoadSelected(_Data.LineChart.RootLoad.Renderer.GetComponent<LineChartLoad>());
    }

    /// <summary>
    /// Duplique un load et ses dépendances.
    /// </summary>
    /// <param name="Load">Load a dupliquer</param>
    public void DuplicateLoad(LineChartLoad Load, Transform Parent = null){
        // Only these three types are copied together with their children. Every other type is
        // copied alone, through a clone of its data, and any children it has are not copied. The
        // check compares full type names, as AddLoad does.
        if (Load.LoadVM.LoadInfos.GetType().ToString() == "QuickSizeBO.TransformerLoad" ||
            Load.LoadVM.LoadInfos.GetType().ToString() == "QuickSizeBO.ATSLoad" ||
            Load.LoadVM.LoadInfos.GetType().ToString() == "QuickSizeBO.CircuitBreakerLoad")
        {
            // Without an explicit parent, the copy goes under the original's parent node, which is
            // the parent of the original's containing ChildrensParent object. Recursive calls pass
            // the new branch's transform instead.
            Transform Branch = AddLoad(Parent ?? Load.transform.parent.parent, Load.LoadVM.LoadInfos.Clone());
            // Each direct child is collected and then duplicated under the new branch. The copy
            // mirrors the subtree level by level, and every copied node gets a clone of its
            // original's data.
            List<LineChartLoad> SubLoads = new List<LineChartLoad>();
            foreach (Transform Child in Load.ChildrensParent){
                SubLoads.Add(Child.GetComponent<LineChartLoad>());
            }
            if (SubLoads != null && SubLoads.Count > 0){
                foreach (LineChartLoad SubLoad in SubLoads){
                    DuplicateLoad(SubLoad, Branch);
                }
            }
        }
        else
        {
            AddLoad(Parent ?? Load.transform.parent.parent, Load.LoadVM.LoadInfos.Clone());
        }
    }

    #region Reparenting Logique

    //Slash tout les enfants de la heirarchie pour signaler leur possibilité d'être les enfants d'un autre load
    /// <summary>
    /// Prévient les loads que le load à bouger peut devenir leurs enfant.
    /// </summary>
    /// <param name="Load"></param>
    public void ShowChildReparenting(LineChartLoad Load){
        // Turns the reparenting marker on for the whole tree and then off again for the moved node
        // and its subtree. As a result, only nodes outside the moved branch are marked as possible
        // targets.
        LineChartLoad ParentLoad = RootLoad.GetComponent<LineChartLoad>();
        RecurseShowChildrens(ParentLoad, true);
        RecurseShowChildrens(Load, false);
    }

    /// <summary>
    /// Methode récurssive pour activer/desactiver le slash de reparenting.
    /// </summary>
    /// <param name="Load"></param>
    /// <param name="Show"></param>
    private void RecurseShowChildrens(LineChartLoad Load, bool Show){
        // Depth-first order: the node itself is switched first, then each node returned by
        // GetChildrenLoads.
        Load.SwitchReparentingChildren(Show);

        foreach (LineChartLoad childLoad in Load.GetChildrenLoads()){
            RecurseShowChildrens(childLoad, Show);
        }
    }

    /// <summary>
    /// Permet de changer l'enfant pour que sont parent deviennent le load donné en paramètre.
    /// </summary>
    /// <param name="targetLoad">Load devant devenir le parent</param>
    public void ReparentChildren(LineChartLoad targetLoad){
        LineChartLoad SourceLoad = _Data.LineChart.CurrentLoad; //you had to click it so you gotta had reference to it ( i hope)

        //Addendum, eviter les loop récurssives infinies.
        if(targetLoad == SourceLoad)
            return;

        // The old parent node must be read before SetParent. After the move, the same
        // parent-of-parent lookup would return the target instead.
        LineChartLoad ParentLineChart = SourceLoad.gameObject.transform.parent.parent.GetComponent<LineChartLoad>();
        SourceLoad.gameObject.transform.SetParent(targetLoad.ChildrensParent);

        RectTransform ReparentedItem = SourceLoad.gameObject.transform.GetComponent<RectTransform>();
        // The moved item switches from one Lines list to the other, so each parent draws
        // connectors only to its current children.
        ParentLineChart.LineRenderer.Lines.Remove(ReparentedItem);
        targetLoad.LineRenderer.Lines.Add(ReparentedItem);
        // The whole tree is redrawn from the root, not just the two parents involved.
        RecurseRefreshLines(RootLoad.gameObject.GetComponent<LineChartLoad>());
    }

    /// <summary>
    /// Méthode récursive pour changer le rendu des lignes du line chart.
    /// </summary>
    /// <param name="ParentLoad"></param>
    private void RecurseRefreshLines(LineChartLoad ParentLoad){
        // Redraws a node before its children and covers the entire subtree below it.
        RefreshLineDraw(ParentLoad);
        foreach(LineChartLoad child in ParentLoad.GetChildrenLoads()){
            RecurseRefreshLines(child);
        }
    }

    #endregion

    /// <summary>
    /// Appelé quand un load est cliqué, change le panel de propriété pour refléter les modifications apportée par l'utilisateur.
    /// </summary>
    /// <param name="SelectedLoad">LineChartLoad de l'objet selectionné</param>
    public void LoadSelected(LineChartLoad SelectedLoad) {
        //Désactive la ligne clignotante du load actuellement selectionné
        LineChartLoad currentLoad = _Data.LineChart.CurrentLoad;
        // CurrentLoad is null before any selection, so the previous highlight is only turned off
        // when one exists.
        if(currentLoad != null){
            currentLoad.ActivateLoad(false);
        }

        //Désactive le glow de reparenting s'il y'en a un.
        LineChartLoad ParentLoad = RootLoad.GetComponent<LineChartLoad>();
        // Clears the reparenting markers on every node, which ends any reparenting display still
        // showing.
        RecurseShowChildrens(ParentLoad, false);

        // The new selection is stored before its highlight is turned on. The next call to this
        // method can then switch that highlight off.
        _Data.LineChart.CurrentLoad = SelectedLoad;
        SelectedLoad.ActivateLoad(true);
    }

    
    /// <summary>
    /// Waits through four end-of-frame points before setting the root's local Z to 0. X and Y keep
    /// whatever values they hold by then. The parameter shadows the RootLoad field.
    /// </summary>
    private IEnumerator WaitEndOfFrame(RectTransform RootLoad){
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        RootLoad.localPosition = new Vector3(RootLoad.localPosition.x, RootLoad.localPosition.y, 0);
        yield return RootLoad;
    }
    
    /// <summary>
    /// bouton remettant à zero le lineChart
    /// </summary>
    public void InitLineChart() {

        // This is where _Data is first assigned, so AddLoad, DeleteLoad, LoadSelected and
        // TogglePropertyPanel depend on this having run.
        _Data = (DataController)Singleton<MainController>.Instance.GetController("DataController");

        if (RootLoad != null){
            // DestroyImmediate removes the previous tree at once, so the old and the new root
            // never exist side by side.
            DestroyImmediate(RootLoad.gameObject);
        }

        RootLoad = Instantiate(GroupPrefab);
        RootLoad.SetParent(this.gameObject.transform);
        // A zero anchored position and zero size delta make the root fill exactly the area given
        // by its anchors inside this object.
        RootLoad.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        RootLoad.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);

        LineChartLoad RootLineRend = RootLoad.GetComponent<LineChartLoad>();
        // The root reuses the DataController's existing root view model instead of creating one.
        // It is bound to the GroupRenderer on the new object before initialisation.
        RootLineRend.LoadVM = _Data.LineChart.RootLoad;
        RootLineRend.LoadVM.Renderer = RootLineRend.GetComponent<GroupRenderer>();
        RootLineRend.LoadVM.InitNewLoad();
    }

    /// <summary>
    /// Returns null until InitLineChart has set both _Data and RootLoad.
    /// </summary>
    public GenericLoadRenderer GetGroupRenderer() {
        if (_Data != null && RootLoad != null) {
            return RootLoad.GetComponent<LineChartLoad>().LoadVM.Renderer;
        }
        return null;
    }

    #region Events Dragging 

    public void LoadIsBeingDragged() {
        if (DraggingLoad != null){
            DraggingLoad();
        }
    }

    public void LoedDragIsFinished() {
        if (DraggingFinished != null){
            DraggingFinished();
        }
    }
    #endregion

    /// <summary>
    /// Switches between two fixed layouts. With the panel shown, the width shrinks by 301 and the
    /// centre moves left by 150.5, half of that, so with a centred pivot the left edge stays put
    /// and the right edge moves in by 301.
    /// </summary>
    public void TogglePropertyPanel(bool Show) {
        Debug.Log("totototototo");
        if(Show){
            ScrollBackground.sizeDelta = new Vector2(-301f,1f);
            ScrollBackground.localPosition = new Vector3(-150.5f, -85.03333f);
        }
        else{
            ScrollBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(0,1f);
            ScrollBackground.localPosition = new Vector3(0f, -84.03333f);
        }
        PropertyPanel.gameObject.SetActive(Show);
        _Data.LineChart.ShowProperties = Show;
    }

    //Zoom 
    public void Update() {
        // Reset every frame, so it holds only this frame's pinch step.
        DeltaMouse = 0;
        if (Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                // A single-finger double tap resets the zoom and the position.
                if (Input.GetTouch(0).tapCount == 2) {
                    ReinitZoom();
                }
            }
        }

        if (Input.touchCount == 2) {
            // Zoom only advances on frames where both fingers moved.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved) {
                scroller.enabled = false;
                DeltaMouse = GetDeltaTouch();
                // Each step lies between -0.05 and 0.05, so a steady gesture changes the scale by
                // at most 0.05 per frame. For example, going from 1 to 2 takes at least 20 frames.
                valueStart = Mathf.Clamp(valueStart + DeltaMouse, MinZoom, MaxZoom);
                float NewZoom = Mathf.Clamp(valueStart, MinZoom, MaxZoom);
                RootLoad.localScale = new Vector3(NewZoom, NewZoom, 1);
            }
        } else if (Input.touchCount <= 1) {
            scroller.enabled = true;
        }

        //Remet à zéro la position Z des enfants du load racine
        if(RootLoad != null) {
            GameObject Childrens = null;
            for(int i =0; i < RootLoad.transform.childCount; i++){
                if(RootLoad.transform.GetChild(i).gameObject.name == "Childrens") {
                    Childrens = RootLoad.transform.GetChild(i).gameObject;
                    break;
                }
            }
            for (int i = 0; i < Childrens.transform.childCount; i++) {
                if(Childrens.transform.GetChild(i).transform.localPosition.z != 0) {
                    Childrens.transform.GetChild(i).transform.localPosition = new Vector3(Childrens.transform.GetChild(i).transform.localPosition.x, Childrens.transform.GetChild(i).transform.localPosition.y, 0);
                }
            }
        }
    }

    
    private float GetDeltaTouch() {
        // deltaPosition is each finger's movement since the last frame, so subtracting it gives
        // the previous positions. DiffOrigin is the current gap between the fingers and DiffDelta
        // is the previous gap.
        Vector2 DiffOrigin = Input.GetTouch(0).position - Input.GetTouch(1).position;
        Vector2 DiffDelta = Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition -
                    (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
        // The result is previous distance minus current distance. For example, 100 px apart last
        // frame and 110 px now gives -10, clamped to -0.05. So spreading the fingers lowers
        // valueStart and pinching raises it. Distances are in pixels, so a change above 0.05 px
        // already reaches the clamp.
        return Mathf.Clamp(-(DiffOrigin.magnitude - DiffDelta.magnitude), -0.05f, 0.05f);
    }

    /// <summary>
    /// Also puts this object's anchored position back at the origin, not just the scale.
    /// </summary>
    public void ReinitZoom() {
        RootLoad.localScale = new Vector3(1, 1, 1);
        valueStart = 1;
        Debug.Log("toucher");
        (this.gameObject.transform as RectTransform).anchoredPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Writes back the values saved by CreatePicture.
    /// </summary>
    public void RestaureScalePos() {
        scaler.scaleFactor = CurrentScale;
        (this.gameObject.transform as RectTransform).anchoredPosition = CurrentPos;
    }

    /// <summary>
    /// Returns the number of levels on the deepest path, counting the given node as one level. A
    /// leaf returns parentDepth + 1, and a node with children returns the largest value among them.
    /// Called with the default 0 on root, A, B in a chain, it returns 3. A child without
    /// LineChartLoad arrives as null and still counts as one level.
    /// </summary>
    private int GetBranchDepth(LineChartLoad Load, int parentDepth = 0) {
        parentDepth++;
        if (Load == null) {
            return parentDepth;
        }

        if (!Load.CanHaveChildrens || Load.ChildrensParent == null || Load.ChildrensParent.childCount <= 0) {
            return parentDepth;
        }

        int TrueDepth = parentDepth;
        int Deepest = parentDepth;
        for (int i=0; i < Load.ChildrensParent.childCount; i++) {
            TrueDepth = GetBranchDepth(Load.ChildrensParent.GetChild(i).GetComponent<LineChartLoad>(), parentDepth);
            if(TrueDepth > Deepest) { Deepest = TrueDepth; }
        }

        return Deepest;
    }

    #region capture 

    public void CreatePicture() {
        // Without a LineChartCapture on this object, the canvas, scale and position are left
        // unchanged.
        if(Capture == null) {
            Debug.LogWarning("Requête de création d'une capture reçue mais aucun monobihaviour de type LineChartCapture présent sur le LineChartManager....");
            return;
        }
        // Scale and position are saved before ReinitZoom clears them, so RestaureCanvas can
        // restore them after the shot.
        CurrentScale = scaler.scaleFactor;
        CurrentPos = (this.gameObject.transform as RectTransform).anchoredPosition;
        ReinitZoom();
        RenderCanvas = scaler.gameObject.GetComponent<Canvas>();
        // In camera space the capture camera renders the canvas. RestaureCanvas switches it back
        // to overlay.
        RenderCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        RenderCanvas.worldCamera = Capture.CamTileRenderer;
        // Takes the first LineChartLoad found under the canvas. This node's width and branch depth
        // set the size of the shot.
        LineChartLoad Childrens = RenderCanvas.transform.GetComponentInChildren<LineChartLoad>();
        RectTransform ChildrensRect = Childrens.transform.GetComponent<RectTransform>();
        int depth = GetBranchDepth(Childrens);
        int Width = (int)ChildrensRect.rect.width;
        // Height grows by 166 for each level of depth, so a depth of 3 gives 498. Width is the
        // node's current rect width, cast down to an int.
        int Height = depth * 166;

        Capture.TakeShot(new Vector2(Width, Height));
    }

    /// <summary>
    /// Relies on CreatePicture having set RenderCanvas and saved the scale and position.
    /// RenderCanvas is null before the first capture.
    /// </summary>
    public void RestaureCanvas() {
        RestaureScalePos();
        RenderCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }
    #endregion

    /// <summary>
    /// Calls RefreshSteps on every node's renderer, starting at the root and handling parents
    /// before their children.
    /// </summary>
    public void RefreshAllSteps() {
        RefreshAllStepsReccursive(RootLoad.gameObject.GetComponent<LineChartLoad>());
    }

    private void RefreshAllStepsReccursive(LineChartLoad load) {
        load.LoadVM.Renderer.RefreshSteps();
        foreach (LineChartLoad childLoad in load.GetChildrenLoads()) {
            RefreshAllStepsReccursive(childLoad);
        }
    }
    #region Utilitaires

    /// <summary>
    /// Rafraichi les Lignes en dessous d'un load.
    /// </summary>
    /// <param name="parent">Load ou il faut que les lignes des calculs soient redessinées</param>
    private void RefreshLineDraw(LineChartLoad parent){
        //On ne peut pas nécessairement rafraichir seulement les enfants directs. il faut donc tout refraichir. Avance ou retarde parfois l'update visuel
        //mais ça l'effectue tout de même
        parent.LineRenderer.SetAllDirty();
        // Thickness is reapplied from the manager before the rebuild, so every redrawn node uses
        // the current LineThickness.
        parent.LineRenderer.LineThikness = LineThickness;
        // The layout rebuild runs directly, then all canvases are forced to update. This makes the
        // new lines take effect now instead of waiting for the next canvas update.
        parent.LineRenderer.Rebuild(CanvasUpdate.Layout);
        parent.LineRenderer.RecalculateMasking();
        parent.LineRenderer.RecalculateClipping();
        Canvas.ForceUpdateCanvases();
        // Renders the main camera once immediately, in addition to its regular render for the
        // frame.
        Camera.main.Render();
    }
    #endregion
}   
