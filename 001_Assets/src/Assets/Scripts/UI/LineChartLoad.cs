using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;
using UnityEngine.UI;

/// <summary>
/// One node of the load tree. It shows selection and error states, and it accepts dropped load
/// icons to add a child under itself.
/// </summary>
public class LineChartLoad : MonoBehaviour, IDropHandler {

    #region Unity's Well-known Functions
    // Called when script instance is about to be loaded.
    public void Awake() {

        // Colours are given as #RRGGBBAA, so 7F makes the outline colours half transparent.
        ColorUtility.TryParseHtmlString("#0000007F", out UnselectedColor);
        ColorUtility.TryParseHtmlString("#000CFF7F", out SelectedColor);
        ColorUtility.TryParseHtmlString("#FFFFFFFF", out BackgroundUnselectedColor);
        ColorUtility.TryParseHtmlString("#DDDDDDFF", out BackgroundSelectedColor);
        ColorUtility.TryParseHtmlString("#FF8E8EFF", out BackgroundFlashError);

        LoadOutline.effectColor = UnselectedColor;
        LoadOutline.gameObject.GetComponent<Image>().color = BackgroundUnselectedColor;

        _data = (DataController)MainController.Instance.GetController("DataController");
    }

    public void OnEnable() {

        // The action buttons are hidden each time the node is enabled. ActivateLoad shows them
        // again when the node is selected.
        if (DeleteBtn != null) {
            DeleteBtn.SetActive(false);
        }
        if (DuplicateBtn != null) {
            DuplicateBtn.SetActive(false);
        }
        if (ReparentingBtn != null) {
            ReparentingBtn.SetActive(false);
        }
        if (ReparentingChildBtn != null) {
            ReparentingChildBtn.SetActive(false);
        }
    }

    public void OnSelect() {
        LineChartManager.Instance.LoadSelected(this);
    }

    /// <summary>
    /// This is the duration of each half of the flash cycle, in seconds.
    /// </summary>
    private float lerpTime = 1f;
    private bool ForwardLerp = true;

    // Update is called once per frame
    public void Update() {
        // currentLerpTime rises to just over 1 and falls back to 0, so the background swings
        // between the unselected and error colours in cycles of about two seconds. Color.Lerp
        // clamps t, so the overshoot shows the full error colour.
        if (FlashError) {

            if (ForwardLerp) {
                currentLerpTime += Time.deltaTime;
                if (currentLerpTime > lerpTime) {
                    ForwardLerp = false;
                }
            } else {
                currentLerpTime -= Time.deltaTime;
                if (currentLerpTime <= 0f) {
                    ForwardLerp = true;
                }
            }

            LoadOutline.gameObject.GetComponent<Image>().color = Color.Lerp(BackgroundUnselectedColor, BackgroundFlashError, currentLerpTime);
        }
    }
    #endregion

    public void OnDrop(PointerEventData eventData) {

        // Only drags started through DragHandler are handled.
        if (DragHandler.LoadBeingDragged == null) {
            return;
        }

        // The dragged sprite's name is the load key. It must match one of the LineChartManager
        // constants, such as "LightingLoads", or no load is created.
        string LoadName = DragHandler.LoadBeingDragged.GetComponent<Image>().sprite.name;

        var tg = LineChartManager.Instance.AddLoad(gameObject.transform, LoadName);
        // AddLoad returns null when this node cannot have children or the key is unknown.
        if (tg != null && tg.localPosition.z != 0) {
            tg.localPosition = new Vector3(tg.localPosition.x, tg.localPosition.y, 0f);
        }
    }

    public List<LineChartLoad> GetChildrenLoads() {
        var returnedVal = new List<LineChartLoad>();
        // GetComponentsInChildren returns every active LineChartLoad under ChildrensParent at any
        // depth, not only the direct children.
        returnedVal.AddRange(ChildrensParent.GetComponentsInChildren<LineChartLoad>());

        return returnedVal;
    }

    #region Properties
    public GenericLoadViewModel LoadVM;
    public RectTransform ChildrensParent;
    public UILineRenderer LineRenderer;
    public GameObject DeleteBtn;
    public GameObject DuplicateBtn;
    public GameObject ReparentingBtn;
    public GameObject ReparentingChildBtn;
    public bool CanHaveChildrens;
    float currentLerpTime;

    Color PreviousBackground;

    private bool flashError = false;
    /// <summary>
    /// Shofes load outline with diferent color
    /// </summary>
    public bool FlashError {
        get { return flashError; }
        // Starting a flash saves the current background and restarts the cycle at the unselected
        // colour. Stopping puts the saved background back.
        set {
            if (flashError != value) {
                //The value is diferent
                if (value) {
                    //Flashing
                    PreviousBackground = LoadOutline.gameObject.GetComponent<Image>().color;
                    this.currentLerpTime = 0;
                } else {
                    //Not Flashing
                    LoadOutline.gameObject.GetComponent<Image>().color = PreviousBackground;
                }

                flashError = value;
            }
        }
    }

    public Outline LoadOutline;
    Color UnselectedColor;
    Color SelectedColor;

    Color BackgroundUnselectedColor;
    Color BackgroundSelectedColor;
    Color BackgroundFlashError;

    DataController _data;
    #endregion

    #region Public Functions
    /// <summary>
    /// Method to handle the On click event of the delete button
    /// </summary>
    public void OnDeleteClicked() {
        LineChartManager.Instance.DeleteLoad(this);
    }

    /// <summary>
    /// Method to handle the On click event of the Duplicate button
    /// </summary>
    public void OnDuplicateClicked() {
        LineChartManager.Instance.DuplicateLoad(this);
    }

    /// <summary>
    /// Method to handle the On click event of the Reparent button
    /// </summary>
    public void OnReparentClicked() {
        LineChartManager.Instance.ShowChildReparenting(this);
    }

    /// <summary>
    /// Method to handle the On click event of the ReparentChildren button
    /// </summary>
    public void OnReparentChildrenClicked() {
        LineChartManager.Instance.ReparentChildren(this);
    }

    /// <summary>
    /// Pre-seeting active property depending of the show boolean
    /// If show =true then set loading frame and background difrents colors
    /// </summary>
    public void ActivateLoad(bool Show) {
        // The delete, duplicate and reparent buttons follow Show. The reparent-target button is
        // handled only by SwitchReparentingChildren. A selected node gets a 3-pixel outline
        // instead of 1.
        if (DeleteBtn != null) {
            DeleteBtn.SetActive(Show);
        }

        if (DuplicateBtn != null) {
            DuplicateBtn.SetActive(Show);
        }

        if (ReparentingBtn != null) {
            ReparentingBtn.SetActive(Show);
        }

        if (Show) {
            LoadOutline.effectColor = SelectedColor;
            LoadOutline.gameObject.GetComponent<Image>().color = BackgroundSelectedColor;
            LoadOutline.effectDistance = new Vector2(3, 3);
        } else {
            LoadOutline.effectColor = UnselectedColor;
            LoadOutline.gameObject.GetComponent<Image>().color = BackgroundUnselectedColor;
            LoadOutline.effectDistance = new Vector2(1, 1);
        }
    }

    /// <summary>
    /// Swith the reparenting children button is active or not
    /// </summary>
    /// <param name="Show">
    /// If true enable the reparenting children button, if false disable the reparenting children button
    /// </param>
    public void SwitchReparentingChildren(bool Show) {
        // Nodes that cannot have children never show the reparent-target button.
        if (CanHaveChildrens && ReparentingChildBtn != null) {
            ReparentingChildBtn.SetActive(Show);
        }
    }
    #endregion
}
