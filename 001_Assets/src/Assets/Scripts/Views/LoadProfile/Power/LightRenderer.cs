/*
 * Shows lighting loads. Besides the power label, it picks a lamp-type sprite by the lighting
 * type's name, in an enabled or a disabled variant set by the step. It also writes HasBallast back
 * onto the load data while refreshing.
 */
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LightRenderer : GenericPowerLoadRenderer
{
    public Image LightTypeImage;
    public Sprite IncandescentSprite;
    public Sprite IncandescentSpriteDisabled;
    public Sprite FluourescentSprite;
    public Sprite FluourescentSpriteDisabled;
    public Sprite HIDSprite;
    public Sprite HIDSpriteDisabled;
    public Sprite LEDSprite;
    public Sprite LEDSpriteDisabled;
    public override void RefreshMyValues()
    {
        base.RefreshMyValues();
        RefreshLightingType();
    }

    public void RefreshLightingType() {
        LightingLoad loadInfos = MyViewModel.LoadInfos as LightingLoad;

        // True only when a lighting type is set and offers more than one ballast; with no type it
        // is false.
        loadInfos.HasBallast = loadInfos.lighting_type != null && loadInfos.lighting_type.list_ballast.Count() > 1;
        SetEnabled(loadInfos.step > 0);
    }

    /// <summary>
    /// Overrides the base icon swap without calling it, so LoadIcon is left alone and only
    /// LightTypeImage changes. The base RefreshSteps also reaches this method.
    /// </summary>
    public override void SetEnabled(bool isEnabled) {
        LightingLoad loadInfos = MyViewModel.LoadInfos as LightingLoad;
        // With no lighting type, the incandescent sprites are used.
        if (loadInfos.lighting_type == null) {
            LightTypeImage.sprite = isEnabled ? IncandescentSprite : IncandescentSpriteDisabled;
            return;
        }
        // Names are matched exactly, case included, and an unlisted name leaves the sprite
        // unchanged.
        switch (loadInfos.lighting_type.name)
        {
            case "INCADESCENT":
                if (isEnabled)
                {
                    LightTypeImage.sprite = IncandescentSprite;
                }
                else {
                    LightTypeImage.sprite = IncandescentSpriteDisabled;
                }
                break;
            case "FLOURESCENT":
                if (isEnabled)
                {
                    LightTypeImage.sprite = FluourescentSprite;
                }
                else {
                    LightTypeImage.sprite = FluourescentSpriteDisabled;
                }
                break;
            case "HID":
                if (isEnabled)
                {
                    LightTypeImage.sprite = HIDSprite;
                }
                else {
                    LightTypeImage.sprite = HIDSpriteDisabled;
                }
                break;
            case "LED":
                if (isEnabled)
                {
                    LightTypeImage.sprite = LEDSprite;
                }
                else {
                    LightTypeImage.sprite = LEDSpriteDisabled;
                }
                break;

        }
    }

}
