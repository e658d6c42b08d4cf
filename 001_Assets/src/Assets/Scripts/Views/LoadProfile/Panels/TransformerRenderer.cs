/*
 * Extends the shared load display for transformer loads with a kVA rating label and primary and
 * secondary voltage labels. Each label is cleared when its value is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;

public class TransformerRenderer : GenericLoadRenderer
{

    public Text KvaRating;
    public Text Pri_voltage;
    public Text Sec_Voltage;

    public override void RefreshMyValues() {
        base.RefreshMyValues();
        RefreshKvaRating();
        RefreshPri_Voltage();
        RefreshSec_Voltage();
    }
    
    public void RefreshKvaRating() {
        if (KvaRating != null)
        {
            TransformerLoad loadInfos = MyViewModel.LoadInfos as TransformerLoad;
            if (loadInfos.kva_rating.HasValue)
            {
                // Example: a rating of 75 reads "75 kVA".
                KvaRating.text = loadInfos.kva_rating.ToString() + " kVA";
            }
            else {
                KvaRating.text = "";
            }
        }
    }
    public void RefreshPri_Voltage() {
        // The cast runs before the label check. The voltage object's name is shown with a "V"
        // suffix.
        TransformerLoad loadInfos = MyViewModel.LoadInfos as TransformerLoad;
        if (Pri_voltage != null)
        {
            // A missing primary voltage clears the label.
            if (loadInfos.primary_voltage != null)
            {
                Pri_voltage.text = loadInfos.primary_voltage.name + "V";
            }
            else {
                Pri_voltage.text = "";
            }
        }
    }
    public void RefreshSec_Voltage() {
        TransformerLoad loadInfos = MyViewModel.LoadInfos as TransformerLoad;
        if (Sec_Voltage != null)
        {
            if (loadInfos.secondary_voltage != null)
            {
                Sec_Voltage.text = loadInfos.secondary_voltage.name + "V";
            }
            else {
                Sec_Voltage.text = "";
            }
        }
    }
}
