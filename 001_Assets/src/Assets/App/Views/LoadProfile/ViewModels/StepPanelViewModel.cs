/*
 * Drives the load-step side panel: it groups the chart's loads by their generator step and lets
 * the selected load be moved to another step. Data holds one DisplayStep per step that has loads,
 * rebuilt from the line chart on construction and after every step change. AllData is the fixed
 * list of choices 0 to 50, where 0 carries the not-powered-by-generator label. HandleLoadSelection
 * must be called with the chosen load before SelectedStep is set to a non-null step. Setting it
 * writes that step into the stored load, refreshes all steps on the chart and regroups Data.
 */
using System.Collections.Generic;
using Assets.App.Class.MVVM;
using QuickSizeBO;
using System.Linq;
using Assets.App.Class;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class StepPanelViewModel : BaseViewModel
    {
        public string load_step => Traductions.GetTraduction("load_step");

        public string DIAGRAMRIGHTPANEL_LOAD_STEP
        {
            get
            {
                return Traductions.GetTraduction("DIAGRAMRIGHTPANEL_LOAD_STEP");
            }
        }

        private ALoadInfos selectedLoad;
        private bool loadSelected;

        public bool LoadSelected
        {
            get
            {
                return loadSelected;
            }

            set
            {
                loadSelected = value;
                OnPropertyChanged("LoadSelected");
            }
        }

        private DisplayStep selectedStep;
        public DisplayStep SelectedStep
        {
            get
            {
                return selectedStep;
            }

            set
            {
                selectedStep = value;
                OnPropertyChanged("SelectedStep");
                // A null step, which clears the selection, only notifies. A non-null step is
                // applied to the selected load; ChangeStepLoad returns early when the load is
                // already on that step, so the assignment made in HandleLoadSelection changes
                // nothing.
                if (value != null)
                    ChangeStepLoad(selectedLoad, value.ID);
            }
        }

        private List<DisplayStep> allData;
        public List<DisplayStep> AllData
        {
            get
            {
                return allData;
            }

            set
            {
                allData = value;
                OnPropertyChanged("AllData");
            }
        }
        private List<DisplayStep> data;
        public List<DisplayStep> Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }


        public StepPanelViewModel()
        {
            LoadData();

            List<DisplayStep> stepsToShow = new List<DisplayStep>();
            // Inclusive bound: 51 entries with IDs 0 through 50; only ID 0 gets a translated
            // label, and the rest show the bare number.
            for (int i = 0; i <= 50; i++)
            {
                DisplayStep result = new DisplayStep() { ID = i, Label = i == 0 ? Traductions.GetTraduction("NOT_POWERED_BY_GENERATOR") : i.ToString() };

                stepsToShow.Add(result);
            }

            AllData = stepsToShow;
        }

        private void LoadData()
        {
            // The data controller is looked up by name on every call.
            DataController dataController = Singleton<MainController>.Instance.GetController("DataController") as DataController;
            // Starts from the children of the root load's chart component and drops ATS,
            // transformer and circuit-breaker loads, so only the other load types are grouped.
            List<ALoadInfos> linearLoads = dataController.LineChart
                .GetChildrenLoadInfos(dataController.LineChart.RootLoad.Renderer.GetComponent<LineChartLoad>())
                .Where(x => !(x is ATSLoad) && !(x is TransformerLoad) && !(x is CircuitBreakerLoad))
                .ToList();


            // Groups come out in first-seen order, so they are sorted by step ID here; e.g. loads
            // on steps 3, 0, 3 give groups 0 then 3.
            Data = GetLoadsByStep(linearLoads).OrderBy(x => x.ID).ToList();
        }

        public void HandleLoadSelection(ALoadInfos load)
        {
            selectedLoad = load;
            LoadSelected = load != null;

            if (LoadSelected)
            {
                // Finds the load's step among the 0–50 choices; a step outside that range gives
                // null.
                SelectedStep = AllData.FirstOrDefault(x => x.ID == load.step);
            }
            else
            {
                SelectedStep = null;
            }
        }

        private List<DisplayStep> GetLoadsByStep(List<ALoadInfos> loads)
        {
            List<DisplayStep> result = new List<DisplayStep>();
            foreach (var load in loads)
            {
                var stepID = load.step;
                // These labels differ from those in AllData: a non-zero step gets the translated
                // step prefix, a space and the number, e.g. step 2 ends in " 2".
                var displayLabel = stepID == 0 ? Traductions.GetTraduction("NOT_POWERED_BY_GENERATOR") : Traductions.GetTraduction("DIAGRAMRIGHTPANEL_LOAD_STEP") + " " + stepID;

                var displayObj = result.FirstOrDefault(x => x.ID == stepID);
                if (displayObj == null)
                {
                    displayObj = new DisplayStep() { ID = stepID, Label = displayLabel, Loads = new List<ALoadInfos>() };
                    result.Add(displayObj);
                }

                displayObj.Loads.Add(load);
            }

            return result;
        }

        private void ChangeStepLoad(ALoadInfos load, int step)
        {
            // The early return avoids a chart refresh and regrouping when the step is unchanged.
            if (load.step == step) return;

            load.step = step;
            LineChartManager.Instance.RefreshAllSteps();
            LoadData();
        }
    }

    /// <summary>
    /// One row of the panel: a step number, its display label and, for grouped entries, the loads
    /// on that step; entries built for AllData leave Loads null.
    /// </summary>
    public class DisplayStep
    {
        public int ID { get; set; }
        public string Label { get; set; }
        public List<ALoadInfos> Loads { get; set; }
    }
}
