/*
 * Holds group labels and phase sprites for the inspector, but refreshing fills only the inherited
 * step, name and description.
 */
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;
using UnityEngine;
using UnityEngine.UI;

public class GroupRenderer : GenericLoadRenderer
{
    public Image GroupImage;
    public Text Quantity;
    public Text Frequency;
    public Text Voltage;

    public Sprite Phase_3;
    public Sprite Phase_1;
}
