/*
 * Base display for one load on the chart. It reads the load's data from the view model held by the
 * LineChartLoad on the same object and fills the step, name and description labels and the load
 * icon. RefreshMyValues is the entry point that subclasses extend, and OnEnable calls it once data
 * is present. Each optional label is skipped when it is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using QuickSizeBO;
using Assets.App.Views.LoadProfile.ViewModels;

public class GenericLoadRenderer : MonoBehaviour {

    public Image LoadIcon;
    public Transform ForbiddenPanel;
    public Sprite EnabledIcon;
    public Sprite DisabledIcon;

    public Text Step;
    public Text Name;
    public Text Description;
    /// <summary>
    /// Looked up on every access, so it follows whatever view model the LineChartLoad currently
    /// holds.
    /// </summary>
    protected GenericLoadViewModel MyViewModel
    {
        get
        {
            return transform.GetComponent<LineChartLoad>().LoadVM;
        }
    }

    public void OnEnable()
    {
        if (MyViewModel != null && MyViewModel.LoadInfos != null)
        {
            RefreshMyValues();
        }
    }

    public virtual void RefreshMyValues() {
        RefreshSteps();
        RefreshName();
        RefreshDescription();
    }

    public void RefreshSteps() {
        if (Step != null)
        {
            // Any non-zero step is shown, including negative ones, but only a step above zero
            // marks the load enabled.
            int stp = MyViewModel.LoadInfos.step;
            if (stp != 0)
            {
                Step.text = "Step " + stp;
            }
            else {
                Step.text = "";
            }
            if (MyViewModel.LoadInfos.step <= 0)
            {
                SetEnabled(false);
            }
            else {
                SetEnabled(true);
            }
        }
    }

    public void RefreshName() {
        if (Name != null)
        {
            Name.text = MyViewModel.LoadInfos.name;
        }
    }

    public void RefreshDescription() {
        if (Description != null)
        {
            Description.text = MyViewModel.LoadInfos.description;
        }
    }

    public string GetPowerString() {
        // A null kW fails the lifted <= test and is caught by the null check, giving for example
        // "2x0KW". Example: quantity 3 and kW 7.5 give "3x2.5KW", the power per unit rounded to
        // two decimals.
        if (MyViewModel.LoadInfos.calculation_result.RunningLoadCalculation.kW <= 0 || MyViewModel.LoadInfos.calculation_result.RunningLoadCalculation.kW == null) {
            return MyViewModel.LoadInfos.quantity + "x0KW";
        }
        return MyViewModel.LoadInfos.quantity + "x" + Math.Round((double)MyViewModel.LoadInfos.calculation_result.RunningLoadCalculation.kW/MyViewModel.LoadInfos.quantity,2) + "KW";
    }

    public void SwitchForbidden(bool Show) {

        if (ForbiddenPanel == null) { return; }
        
        // Only loads that cannot have children show the forbidden panel.
        if (!GetComponent<LineChartLoad>().CanHaveChildrens) {
            ForbiddenPanel.gameObject.SetActive(Show);
        }
    }

    /// <summary>
    /// This will light the load red !
    /// </summary>
    public void SwitchError(bool IsError)
    {
        GetComponent<LineChartLoad>().FlashError = IsError;
    }

    /// <summary>
    /// Virtual so that subclasses can pick their own enabled and disabled sprites; RefreshSteps
    /// calls it.
    /// </summary>
    public virtual void SetEnabled(bool isEnabled) {
        if (isEnabled)
        {
            LoadIcon.sprite = EnabledIcon;
        }
        else {
            LoadIcon.sprite = DisabledIcon;
        }
    }
}
