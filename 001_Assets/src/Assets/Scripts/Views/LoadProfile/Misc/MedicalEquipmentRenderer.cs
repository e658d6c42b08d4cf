/*
 * Uses the inherited power-label display and adds nothing of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.App.Views.LoadProfile.ViewModels;
using QuickSizeBO;

public class MedicalEquipmentRenderer : GenericPowerLoadRenderer {

}
