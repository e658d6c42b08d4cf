/*
 * Adds an amps label to the shared load display. It shows the load's kva_rating followed by "
 * Amps", and an unset rating leaves the label empty.
 */
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;
using UnityEngine.UI;
using UnityEngine;
public class ATSRenderer : GenericLoadRenderer
{
    public Text Amps;
    public override void RefreshMyValues()
    {
        base.RefreshMyValues();
        RefreshAMPS();
    }

    public void RefreshAMPS()
    {
        if (Amps != null)
        {
            ATSLoad loadInfos = MyViewModel.LoadInfos as ATSLoad;
            if (loadInfos.kva_rating.HasValue)
            {
                Amps.text = loadInfos.kva_rating.ToString() + " Amps";
            }
            else {
                Amps.text = (loadInfos.kva_rating.ToString() ?? "");
            }
        }
    }
}
