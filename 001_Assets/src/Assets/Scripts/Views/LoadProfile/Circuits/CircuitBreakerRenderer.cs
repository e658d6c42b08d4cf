/*
 * Adds two labels to the shared load display: kva_rating followed by " % rating", and amps
 * followed by " Amps". Each label is cleared when its value is unset, and a label not assigned in
 * the inspector is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;

public class CircuitBreakerRenderer : GenericLoadRenderer {
    public Text KvaRating;
    public Text Amps;
    public override void RefreshMyValues() {
        base.RefreshMyValues();
        RefreshKvaRating();
        RefreshAmps();
    }

    
    public void RefreshKvaRating() {
        if (KvaRating != null)
        {
            // Assumes the view model holds a CircuitBreakerLoad.
            CircuitBreakerLoad loadInfos = MyViewModel.LoadInfos as CircuitBreakerLoad;
            if (loadInfos.kva_rating.HasValue)
            {
                KvaRating.text = loadInfos.kva_rating.ToString() + " % rating";
            }
            else
            {
                KvaRating.text = "";
            }
        }

    }

    public void RefreshAmps() {
        if (Amps != null)
        {
            CircuitBreakerLoad loadInfos = MyViewModel.LoadInfos as CircuitBreakerLoad;
            if (loadInfos.amps.HasValue)
            {
                Amps.text = loadInfos.amps.ToString() + " Amps";
            }
            else {
                Amps.text = "";
            }
        }
    }

 }
