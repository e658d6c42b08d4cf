/*
 * Adds a power label to the shared load display. After the base values are filled, it shows the
 * quantity and the power per unit from GetPowerString.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;

public class GenericPowerLoadRenderer : GenericLoadRenderer {

    public Text Power;

    public override void RefreshMyValues() {
        base.RefreshMyValues();
        RefreshQuantityUnitsPower();
    }

    public void RefreshQuantityUnitsPower() {
        if (Power != null)
        {
            Power.text = GetPowerString();
        }
    }
}
