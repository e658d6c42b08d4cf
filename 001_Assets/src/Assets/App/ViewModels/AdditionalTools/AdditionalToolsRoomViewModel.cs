/*
 * Sizes a generator room for the genset picked from the parent tool's list and sends the figures
 * off as an emailed report. Building the view model, picking a genset, or a unit-category change
 * each run Calculation. Calculation feeds the genset's dimensions and the current room values into
 * RoomSizingCalculation, then writes the result back into the bindable properties and rounds them.
 * Metric results are converted to millimetres; otherwise they are copied unchanged under an inches
 * label. Every property setter raises a change notification only when the value actually changes.
 * GenerateReport packs the same model, the genset and user and project details into JSON and posts
 * it to the report web API, showing a loading animation until it answers or 45 seconds pass.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using QuickSizeBO;
using QuickSizeCalculation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UniRx;
using UnityEngine;


namespace Assets.App.ViewModels.AdditionalTools
{
    /// <summary>
    /// appEventController, dataController, OnPropertyChanged and the loading and info-message
    /// helpers used below are not declared here and come from BaseViewModel.
    /// </summary>
    public class AdditionalToolsRoomViewModel : BaseViewModel
    {
        /// <summary>
        /// Source of the genset list and of the project, customer and unit-category data sent with
        /// the report; assigned once in the constructor.
        /// </summary>
        private AdditionalToolsViewModel parentVM;
        private List<GeneratorModel> listGensets;
        private GeneratorModel currentGenset;
        private bool flushAgainstTheWall;
        /// <summary>
        /// These hold the figures shown to the user. They are the inputs of the next calculation
        /// and, once it has run, its outputs in the displayed unit. They start at zero, so the
        /// first calculation triggered from the constructor sees all-zero room values.
        /// </summary>
        private decimal roomLenght, roomWidth, roomHeight, generatorSetbackFromWall, exhaustOffset,
            exhaustHeight, outletLouverHeight, outletLouverWidth, inletLouverHeight, inletLouverWidth, outletLouverAboveGrade,
            leftOfCenterline, rightOfCenterline;
        /// <summary>
        /// Raw calculator output, kept unconverted; the metric branch of Calculation publishes
        /// converted copies of it, never altering it.
        /// </summary>
        private RoomSizeCalculatorModel result;
        private string lenghtUnit;

        /// <summary>
        /// Each of these getters looks the text up again on every read rather than caching it.
        /// </summary>
        public string FRM_ADDITIONAL_TOOLS_ROOM_INFO_1 => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_INFO_1");
        public string FRM_ADDITIONAL_TOOLS_ROOM_INFO_2 => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_INFO_2");
        public string FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENSET_DEFAULTS");
        public string FRM_ADDITIONAL_TOOLS_GENSET_MODEL => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENSET_MODEL");
        public string FRM_ADDITIONAL_TOOLS_ROOM_DIMENSION => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_DIMENSION");
        public string FRM_ADDITIONAL_TOOLS_ROOM_LENGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_LENGHT");
        public string FRM_ADDITIONAL_TOOLS_ROOM_WIDTH => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_WIDTH");
        public string FRM_ADDITIONAL_TOOLS_ROOM_HEIGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_ROOM_HEIGHT");
        public string FRM_ADDITIONAL_TOOLS_GENERATOR_SETBACK_FROM_WALL => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_GENERATOR_SETBACK_FROM_WALL");
        public string FRM_ADDITIONAL_TOOLS_FLUSH_AGAINST_THE_WALL => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_FLUSH_AGAINST_THE_WALL");
        public string FRM_ADDITIONAL_TOOLS_LEFT_CENTERLINE => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_LEFT_CENTERLINE");
        public string FRM_ADDITIONAL_TOOLS_RIGHT_CENTERLINE => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_RIGHT_CENTERLINE");
        public string FRM_ADDITIONAL_TOOLS_EXHAUST_HEIGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_EXHAUST_HEIGHT");
        public string FRM_ADDITIONAL_TOOLS_INLET_LOUVER_HEIGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_INLET_LOUVER_HEIGHT");
        public string FRM_ADDITIONAL_TOOLS_INLET_LOUVER_WIDTH => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_INLET_LOUVER_WIDTH");
        public string FRM_ADDITIONAL_TOOLS_OUTLET_LOUVER_ABOVE_GRADE => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_OUTLET_LOUVER_ABOVE_GRADE");
        public string FRM_ADDITIONAL_TOOLS_OUTLET_LOUVER_HEIGHT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_OUTLET_LOUVER_HEIGHT");
        public string FRM_ADDITIONAL_TOOLS_OUTLET_LOUVER_WIDTH => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_OUTLET_LOUVER_WIDTH");
        public string UPLOAD_ERROR => Traductions.GetTraduction("UPLOAD_ERROR");
        public string FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT => Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT");

        public List<GeneratorModel> ListGensets
        {
            get { return listGensets; }
            // The comparison is by reference, so assigning the same list instance again raises no
            // notification even if its contents changed.
            set { if (listGensets != value) { listGensets = value; OnPropertyChanged(); } }
        }

        public GeneratorModel CurrentGenset
        {
            get { return currentGenset; }
            // Changing the genset recalculates at once, and assigning null runs Calculation's
            // zeroing branch. Assigning the instance already selected does nothing.
            set { if (currentGenset != value) { currentGenset = value; OnPropertyChanged(); Calculation(); } }
        }
        
        public bool FlushAgainstTheWall
        {
            get { return flushAgainstTheWall; }
            set { if (flushAgainstTheWall != value) { flushAgainstTheWall = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Like every dimension setter here, this notifies only on a real change. Decimal equality
        /// ignores trailing zeros, so replacing 10 with 10.0 raises nothing.
        /// </summary>
        public decimal RoomLenght
        {
            get { return roomLenght; }
            set { if (roomLenght != value) { roomLenght = value; OnPropertyChanged(); } }
        }

        public decimal RoomWidth
        {
            get { return roomWidth; }
            set { if (roomWidth != value) { roomWidth = value; OnPropertyChanged(); } }
        }

        public decimal RoomHeight
        {
            get { return roomHeight; }
            set { if (roomHeight != value) { roomHeight = value; OnPropertyChanged(); } }
        }

        public decimal GeneratorSetbackFromWall
        {
            get { return generatorSetbackFromWall; }
            set { if (generatorSetbackFromWall != value) { generatorSetbackFromWall = value; OnPropertyChanged(); } }
        }

        public decimal ExhaustOffset
        {
            get { return exhaustOffset; }
            set { if (exhaustOffset != value) { exhaustOffset = value; OnPropertyChanged(); } }
        }

        public decimal ExhaustHeight
        {
            get { return exhaustHeight; }
            set { if (exhaustHeight != value) { exhaustHeight = value; OnPropertyChanged(); } }
        }

        public decimal OutletLouverHeight
        {
            get { return outletLouverHeight; }
            set { if (outletLouverHeight != value) { outletLouverHeight = value; OnPropertyChanged(); } }
        }

        public decimal OutletLouverWidth
        {
            get { return outletLouverWidth; }
            set { if (outletLouverWidth != value) { outletLouverWidth = value; OnPropertyChanged(); } }
        }

        public decimal InletLouverHeight
        {
            get { return inletLouverHeight; }
            set { if (inletLouverHeight != value) { inletLouverHeight = value; OnPropertyChanged(); } }
        }

        public decimal InletLouverWidth
        {
            get { return inletLouverWidth; }
            set { if (inletLouverWidth != value) { inletLouverWidth = value; OnPropertyChanged(); } }
        }

        public decimal OutletLouverAboveGrade
        {
            get { return outletLouverAboveGrade; }
            set { if (outletLouverAboveGrade != value) { outletLouverAboveGrade = value; OnPropertyChanged(); } }
        }

        public decimal LeftOfCenterline
        {
            get { return leftOfCenterline; }
            set { if (leftOfCenterline != value) { leftOfCenterline = value; OnPropertyChanged(); } }
        }

        public decimal RightOfCenterline
        {
            get { return rightOfCenterline; }
            set { if (rightOfCenterline != value) { rightOfCenterline = value; OnPropertyChanged(); } }
        }

        public RoomSizeCalculatorModel Result
        {
            get { return result; }
            set { if (result != value) { result = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Set only while a genset is present, so it keeps its last label when the dimensions are
        /// zeroed.
        /// </summary>
        public string LenghtUnit
        {
            get { return lenghtUnit; }
            set { if (lenghtUnit != value) { lenghtUnit = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// The subscription comes first so later unit changes recalculate.
        /// ResetAndLoadDefaultGenset may already run Calculation through the CurrentGenset setter
        /// with every field still zero. The explicit call afterwards then runs the sizing again
        /// with those first results as inputs, or zeroes the fields when no genset was selected.
        /// </summary>
        public AdditionalToolsRoomViewModel(AdditionalToolsViewModel parentVM)
        {

            this.parentVM = parentVM;
            this.appEventController.UpdateUnitCategoryEvent += UpdateUnitCat;
            ResetAndLoadDefaultGenset();
            Calculation();
        }

        /// <summary>
        /// Recalculates so the displayed figures and the unit label follow the newly chosen unit
        /// category.
        /// </summary>
        private void UpdateUnitCat(object sender, EventArgs e)
        {
            Calculation();
        }

        /// <summary>
        /// Runs the room sizing for the selected genset and publishes its figures; with no genset
        /// it zeroes every dimension instead. Each assignment raises its own change notification,
        /// and rounding raises a second one wherever it alters a value.
        /// </summary>
        private void Calculation()
        {
            UnitConverter converter = new UnitConverter();

            if (CurrentGenset != null)
            {
                var model = BuildCalculationModel();
                Result = new RoomSizingCalculation().Calculation(model);

                // The branch follows the application's current unit, not the unit category held by
                // the tool's BaseAdditionalTools. Each metric value goes through
                // GetLenghtMillimeter via a double and is cast back to decimal.
                if (this.dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
                {
                    LenghtUnit = Traductions.GetTraduction("MILLIMETERS");

                    RoomLenght = (decimal)converter.GetLenghtMillimeter((double)Result.room_lenght);
                    RoomWidth = (decimal)converter.GetLenghtMillimeter((double)Result.room_width);
                    RoomHeight = (decimal)converter.GetLenghtMillimeter((double)Result.room_height);
                    GeneratorSetbackFromWall = (decimal)converter.GetLenghtMillimeter((double)Result.generator_setback_from_wall);
                    ExhaustOffset = (decimal)converter.GetLenghtMillimeter((double)Result.exhaust_offset);
                    LeftOfCenterline = (decimal)converter.GetLenghtMillimeter((double)Result.left_of_centerline);
                    RightOfCenterline = (decimal)converter.GetLenghtMillimeter((double)Result.right_of_centerline);
                    ExhaustHeight = (decimal)converter.GetLenghtMillimeter((double)Result.exhaust_height);
                    OutletLouverHeight = (decimal)converter.GetLenghtMillimeter((double)Result.outlet_louver_height);
                    OutletLouverWidth = (decimal)converter.GetLenghtMillimeter((double)Result.outlet_louver_width);
                    InletLouverHeight = (decimal)converter.GetLenghtMillimeter((double)Result.inlet_louver_height);
                    InletLouverWidth = (decimal)converter.GetLenghtMillimeter((double)Result.inlet_louver_width);
                    OutletLouverAboveGrade = (decimal)converter.GetLenghtMillimeter((double)Result.outlet_louver_above_grade);
                }
                else
                {
                    LenghtUnit = Traductions.GetTraduction("INCHES");

                    RoomLenght = Result.room_lenght;
                    RoomWidth = Result.room_width;
                    RoomHeight = Result.room_height;
                    GeneratorSetbackFromWall = Result.generator_setback_from_wall;
                    ExhaustOffset = Result.exhaust_offset;
                    LeftOfCenterline = Result.left_of_centerline;
                    RightOfCenterline = Result.right_of_centerline;
                    ExhaustHeight = Result.exhaust_height;
                    OutletLouverHeight = Result.outlet_louver_height;
                    OutletLouverWidth = Result.outlet_louver_width;
                    InletLouverHeight = Result.inlet_louver_height;
                    InletLouverWidth = Result.inlet_louver_width;
                    OutletLouverAboveGrade = Result.outlet_louver_above_grade;
                }
                // BuildCalculationModel never sets this flag, so the value read back is whatever
                // the model holds after RoomSizingCalculation has been given it.
                FlushAgainstTheWall = model.flushAgainstTheWall;
                // Rounding comes after conversion, so metric figures end up as whole millimetres
                // and the others as whole units of the inches label.
                RoundValues();
            }
            else
            {
                // Only the displayed dimensions reset; Result, LenghtUnit and FlushAgainstTheWall
                // keep their previous values.
                RoomLenght = 0;
                RoomWidth = 0;
                RoomHeight = 0;
                GeneratorSetbackFromWall = 0;
                ExhaustOffset = 0;
                LeftOfCenterline = 0;
                RightOfCenterline = 0;
                ExhaustHeight = 0;
                OutletLouverHeight = 0;
                OutletLouverWidth = 0;
                InletLouverHeight = 0;
                InletLouverWidth = 0;
                OutletLouverAboveGrade = 0;
            }

        }
        
        /// <summary>
        /// Combines the genset's fixed dimensions, cast to decimal, with the room values the
        /// properties currently hold: the rounded output of the previous run, or zeros before the
        /// first one. The genset's inlet_duct_area feeds the minimum inlet area and
        /// inlet_duct_area1 the maximum. CurrentGenset must be non-null here, which both callers
        /// check first.
        /// </summary>
        private RoomSizeCalculatorModel BuildCalculationModel()
        {
            return new RoomSizeCalculatorModel()
            {
                genset_lenght = (decimal)CurrentGenset.lenght,
                genset_width = (decimal)CurrentGenset.width,
                genset_total_height_with_flex = (decimal)CurrentGenset.total_height_with_flex,
                genset_radiator_to_skid = (decimal)CurrentGenset.radiator_to_skid,
                genset_exhaust_offset_left_right = (decimal)CurrentGenset.exhaust_offset_left_right,
                genset_exhaust_height = (decimal)CurrentGenset.exhaust_height,
                genset_rad_duct_height = (decimal)CurrentGenset.rad_duct_height,
                genset_rad_duct_width = (decimal)CurrentGenset.rad_duct_width,
                genset_outlet_duct_area = (decimal)CurrentGenset.outlet_duct_area,
                genset_inlet_duct_area_min = (decimal)CurrentGenset.inlet_duct_area,
                genset_inlet_duct_area_max = (decimal)CurrentGenset.inlet_duct_area1,
                genset_skid_to_duct_flange_height = (decimal)CurrentGenset.skid_to_duct_flange_height,
                exhaust_height = ExhaustHeight,
                exhaust_offset = exhaustOffset,
                generator_setback_from_wall = GeneratorSetbackFromWall,
                inlet_louver_height = InletLouverHeight,
                inlet_louver_width = InletLouverWidth,
                outlet_louver_above_grade = OutletLouverAboveGrade,
                outlet_louver_height = OutletLouverHeight,
                outlet_louver_width = OutletLouverWidth,
                room_height = roomHeight,
                room_lenght = RoomLenght,
                room_width = RoomWidth
            };
        }

        /// <summary>
        /// Math.Round on a decimal rounds midpoints to the even neighbour. For example 2.5 becomes
        /// 2 and 3.5 becomes 4, and 1270.5 millimetres becomes 1270.
        /// </summary>
        private void RoundValues()
        {
            RoomLenght = Math.Round(RoomLenght);
            RoomWidth = Math.Round(RoomWidth);
            RoomHeight = Math.Round(RoomHeight);
            GeneratorSetbackFromWall = Math.Round(GeneratorSetbackFromWall);
            ExhaustOffset = Math.Round(ExhaustOffset);
            LeftOfCenterline = Math.Round(LeftOfCenterline);
            RightOfCenterline = Math.Round(RightOfCenterline);
            ExhaustHeight = Math.Round(ExhaustHeight);
            OutletLouverHeight = Math.Round(OutletLouverHeight);
            OutletLouverWidth = Math.Round(OutletLouverWidth);
            InletLouverHeight = Math.Round(InletLouverHeight);
            InletLouverWidth = Math.Round(InletLouverWidth);
            OutletLouverAboveGrade = Math.Round(OutletLouverAboveGrade);
        }

        /// <summary>
        /// Reloads the list from the parent and reselects the project's genset. The first listed
        /// genset whose id or model equals the project's wins. No match yields null, which zeroes
        /// the figures through the CurrentGenset setter. When the project has no genset, the
        /// current selection is left as it is.
        /// </summary>
        public void ResetAndLoadDefaultGenset()
        {
            ListGensets = parentVM.Gensets;
            if (dataController.Project.CurrentGenset != null)
            {
                CurrentGenset = ListGensets.Where(x => x.id == dataController.Project.CurrentGenset.id || x.model.Equals(dataController.Project.CurrentGenset.model)).FirstOrDefault();
            }
        }

        public void GenerateReport()
        {
            // Without a selected genset nothing is built or sent, and no message is shown.
            if (CurrentGenset == null) return;

            var serializer = new JsonSerializer();
            // Objects written with this serializer carry type-name entries; the generator entry
            // below uses the default settings and gets none.
            serializer.TypeNameHandling = TypeNameHandling.Objects;

            var dicts = CurrentGenset.ReplaceDictionnaries();
            
            JObject json = new JObject();
            json["email"] = dataController.User.CurrentUser.email;
            // The calculation model is rebuilt from the displayed, rounded property values rather
            // than taken from Result.
            json["roomSizeCalculator"] = JToken.FromObject(BuildCalculationModel(), serializer);
            json["generator"] = JToken.FromObject(CurrentGenset);
            json["languageIso2letters"] = dataController.CurrentLanguage.iso_two_letters;
            json["userFirstName"] = dataController.User.CurrentUser.first_name;
            json["userLastName"] = dataController.User.CurrentUser.last_name;
            json["reportName"] = Traductions.GetTraduction("room_sizing_report");
            json["projectName"] = parentVM.BaseAdditionalTools.ProjectName;
            json["customerName"] = parentVM.BaseAdditionalTools.CustomerName;
            json["customerContact"] = parentVM.BaseAdditionalTools.CustomerContact;
            json["applicationVersion"] = dataController.GetApplicationVersion();
            // englishMetrics reflects the unit category stored on the tool's BaseAdditionalTools,
            // while dataInEnglishMetrics reflects the application unit the figures were computed
            // in. The two flags can differ.
            json["englishMetrics"] = parentVM.BaseAdditionalTools.UnitCat.id == UnitCategoryModel.IMPERIAL_ID;
            json["dataInEnglishMetrics"] = dataController.CurrentUnit.id == UnitCategoryModel.IMPERIAL_ID;
            json["dictionnaries"] = JToken.FromObject(dicts, serializer);

            // The animation is stopped by whichever subscription callback runs, success or error.
            DisplayLoadingAnimation();
            // The JSON object is serialized to text and sent as UTF-8 bytes in the POST body, with
            // the headers supplied by WwwUtility.
            string url = WebController.WEBAPIURL + "ReportGenerator/envoyerRoomSizingReport";
            string jsonText = JsonConvert.SerializeObject(json);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(jsonText);
            // Timeout turns a post that has not answered within 45 seconds into an error, so it
            // reaches the same onError branch as a failed request. The response body is never
            // read.
            Observable.Timeout(
                ObservableWWW.Post(
                    url, 
                    data, 
                    WwwUtility.GetWwwHeaders(), 
                    null
                    ), 
                TimeSpan.FromSeconds(45)
                ).Subscribe(onSuccess => {
                StopDisplayLoadingAnimation();
                // The confirmation appends the current user's email to the translated
                // mailed-document text.
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email));
            }, onError => {
                StopDisplayLoadingAnimation();
                // Every error reaching this callback, timeouts included, shows the same translated
                // no-internet message.
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, (Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET"))));
            });
            
        }

    }
}
