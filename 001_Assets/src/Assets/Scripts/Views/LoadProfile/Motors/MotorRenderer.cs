/*
 * Shows motor loads. On top of the power label, it fills a horsepower label and picks a one-phase
 * or three-phase load icon. It also picks a starter icon from the starting method. Each icon has
 * an enabled or a disabled variant, chosen by step > 0. SetEnabled is overridden to ignore its
 * argument and recompute both icons from the step, so the base RefreshSteps call also refreshes
 * them. The casts here assume the view model is a BaseMotorViewModel holding a BaseMotorLoad.
 */
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;
using UnityEngine;
using UnityEngine.UI;

public class MotorRenderer : GenericPowerLoadRenderer
{
    public Image Starter;
    public Text HP;
    public Sprite OnePhase_Icon;
    public Sprite OnePhase_Disabled;
    public Sprite ThreePhases_Icon;
    public Sprite ThreePhase_Disabled;

    /// <summary>
    /// Starter sprites, in enabled and disabled pairs; RefreshStarter maps starting method ids onto
    /// them.
    /// </summary>
    public Sprite ATL_Solid;
    public Sprite AutoTransformer;
    public Sprite PartWinding;
    public Sprite WyeDelta;
    public Sprite SoftStart;
    public Sprite VFD;
    public Sprite ATL_Solid_Disabled;
    public Sprite AutoTransformer_Disabled;
    public Sprite PartWinding_Disabled;
    public Sprite WyeDelta_Disabled;
    public Sprite SoftStart_Disabled;
    public Sprite VFD_Disabled;
     
    public override void RefreshMyValues()
    {
        base.RefreshMyValues();
        RefreshHP();
        RefreshPhase();
        RefreshStarter();
    }

    public virtual void RefreshHP() {
        if (HP != null)
        {
            // Shows the power followed by the unit's traduction text. With no unit, a single space
            // is written instead of clearing the label.
            BaseMotorViewModel loadVM = MyViewModel as BaseMotorViewModel;
            if (loadVM.LoadUnit != null) {
                HP.text = (loadVM.LoadInfos as BaseMotorLoad).power + " " + loadVM.LoadUnit.traduction;            
            }
            else
            {
                HP.text = " ";
            }
        }
    }

    public void RefreshStarter() {
        if (Starter != null)
        {
            BaseMotorLoad loadInfos = MyViewModel.LoadInfos as BaseMotorLoad;
            // With no starting method, the current starter sprite is left as it is.
            if (loadInfos.starting_method == null)
            {
                return;
            }
            // Ids map to sprites as follows: 1 is ATL solid; 2, 3 and 8 are auto transformer; 4 is
            // part winding; 5 and 6 are wye-delta; 7 and 10 are soft start; 9 is VFD. Any other id
            // leaves the sprite unchanged.
            switch (loadInfos.starting_method.id)
            {
                case 1:
                    if (loadInfos.step > 0)
                    {
                        Starter.sprite = ATL_Solid;
                    }
                    else {
                        Starter.sprite = ATL_Solid_Disabled;
                    }
                    break;
                case 2:
                case 3:case 8:
                    if (loadInfos.step > 0)
                    {
                        Starter.sprite = AutoTransformer;
                    }
                    else {
                        Starter.sprite = AutoTransformer_Disabled;
                    } 
                    break;
                case 4:
                    if (loadInfos.step > 0)
                    {
                        Starter.sprite = PartWinding;
                    }
                    else {
                        Starter.sprite = PartWinding_Disabled;
                    } 
                    break;
                case 5:
                case 6:
                    
                    if (loadInfos.step > 0)
                    {
                        Starter.sprite = WyeDelta;
                    }
                    else {
                        Starter.sprite = WyeDelta_Disabled;
                    } 
                    break;
                case 7:case 10:
                    if (loadInfos.step > 0)
                    {
                        Starter.sprite = SoftStart;
                    }
                    else {
                        Starter.sprite = SoftStart_Disabled;
                    } 
                    break;
                case 9:
                    if (loadInfos.step > 0)
                    {
                        Starter.sprite = VFD;
                    }
                    else {
                        Starter.sprite = VFD_Disabled;
                    } 
                    break; 
            }
        }
    }

    /// <summary>
    /// Replaces the base icon swap: the argument is not used, and both icons are recomputed from
    /// the load's step instead.
    /// </summary>
    public override void SetEnabled(bool isEnabled)
    {
        RefreshStarter();
        RefreshPhase();
    }

    public void RefreshPhase()
    { 
        BaseMotorLoad loadInfos = MyViewModel.LoadInfos as BaseMotorLoad;
        // Phase 1 selects the one-phase icon; any other value, including 0, selects three-phase.
        if (loadInfos.phase == 1)
        {
            Switchphase(true); 
        }
        else {
            Switchphase(false);
        }
    }

    /// <summary>
    /// Unlike Starter in RefreshStarter, LoadIcon is not null-checked here, so it must be assigned
    /// in the inspector.
    /// </summary>
    public void Switchphase(bool IsOneFase)
    { 
        if (IsOneFase)
        {
            if (MyViewModel.LoadInfos.step > 0)
            {
                LoadIcon.sprite = OnePhase_Icon;
            }
            else {
                LoadIcon.sprite = OnePhase_Disabled;
            }
            
        }
        else
        {
            if (MyViewModel.LoadInfos.step > 0)
            {
                LoadIcon.sprite = ThreePhases_Icon;
            }
            else {
                LoadIcon.sprite = ThreePhase_Disabled;
            }
        }
    }
}
