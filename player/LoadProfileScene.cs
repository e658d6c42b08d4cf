// The player's load-profile canvas: the scene objects that the load profile's scripts expect, as the Unity scene
// holds them (LineChartManager with its prefabs, scroller, scaler and property panel, the capture camera) and one
// palette item per load type for dragging. Each prefab is a tile: LineChartLoad and its renderer, a "Childrens"
// parent, the line renderer, the outline, the action buttons, and one child object for each Text, Image, Sprite and
// panel field that its scripts read (blank sprites named after the field; palette sprites named as the code compares
// them).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class LoadProfileScene
{
    /// <summary>
    /// The palette items by load type name (the sprite name that LineChartManager.AddLoad switches on)
    /// </summary>
    public static Dictionary<string, GameObject> Palette { get; private set; }

    public static void Build()
    {
        Camera main = new GameObject("Main Camera").AddComponent<Camera>();
        main.gameObject.tag = "MainCamera";

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        ScrollRect scroller = Child(canvas.transform, "Scroll View").gameObject.AddComponent<ScrollRect>();
        RectTransform background = Child(canvas.transform, "ScrollBackground");
        Transform propertyPanel = Child(canvas.transform, "PropertyPanel");

        GameObject managerObject = new GameObject("LineChartManager", typeof(RectTransform));
        managerObject.SetActive(false);
        managerObject.transform.SetParent(scroller.transform);
        Stretch((RectTransform)managerObject.transform);
        LineChartManager manager = managerObject.AddComponent<LineChartManager>();
        LineChartCapture capture = managerObject.AddComponent<LineChartCapture>();
        capture.CamTileRenderer = new GameObject("Tile Camera").AddComponent<Camera>();
        manager.scaler = scaler;
        manager.scroller = scroller;
        manager.ScrollBackground = background;
        manager.PropertyPanel = propertyPanel;

        manager.GroupPrefab = (RectTransform)Tile<GroupRenderer>("GroupPrefab", true).transform;
        manager.LightingPrefab = Tile<LightRenderer>("LightingPrefab", false);
        manager.BatteryChargerPrefab = Tile<BatteryChargerRenderer>("BatteryChargerPrefab", false);
        manager.OfficeEquipmentPrefab = Tile<OfficeEquipmentRenderer>("OfficeEquipmentPrefab", false);
        manager.MiscLinearPrefab = Tile<MiscLinearLoadRenderer>("MiscLinearPrefab", false);
        manager.MiscNonLinearPrefab = Tile<MiscNonLinearLoadRenderer>("MiscNonLinearPrefab", false);
        manager.UPSPrefab = Tile<UPSRenderer>("UPSPrefab", false);
        manager.MedicalEquipmentPrefab = Tile<MedicalEquipmentRenderer>("MedicalEquipmentPrefab", false);
        manager.WelderPrefab = Tile<WelderRenderer>("WelderPrefab", false);
        manager.MotorPrefab = Tile<MotorRenderer>("MotorPrefab", false);
        manager.AirConditionerPrefab = Tile<AirConditionerRenderer>("AirConditionerPrefab", false);
        manager.FirePumpPrefab = Tile<FirePumpRenderer>("FirePumpPrefab", false);
        manager.ElevatorPrefab = Tile<ElevatorRenderer>("ElevatorPrefab", false);
        manager.TransformerPrefab = Tile<TransformerRenderer>("TransformerPrefab", true);
        manager.ATSPrefab = Tile<ATSRenderer>("ATSPrefab", true);
        manager.CircuitBreakerPrefab = Tile<CircuitBreakerRenderer>("CircuitBreakerPrefab", true);
        managerObject.SetActive(true);

        Palette = new Dictionary<string, GameObject>();
        foreach (string type in new[] { LineChartManager.LIGHT, LineChartManager.BATTERYCHARGER, LineChartManager.OFFICEEQUIPMENT,
            LineChartManager.MISCLINEAR, LineChartManager.MISCNONLINEAR, LineChartManager.UPS, LineChartManager.MEDICALEQUIPMENT,
            LineChartManager.WELDER, LineChartManager.MOTOR, LineChartManager.AIRCONDITIONER, LineChartManager.FIREPUMP,
            LineChartManager.ELEVATOR, LineChartManager.TRANSFORMER, LineChartManager.CIRCUITBREAKER, LineChartManager.ATS })
        {
            GameObject item = new GameObject("Palette " + type, typeof(RectTransform));
            item.transform.SetParent(canvas.transform);
            item.AddComponent<Image>().sprite = BlankSprite(type);
            item.AddComponent<DragHandler>();
            Palette[type] = item;
        }
    }

    /// <summary>
    /// A tile prefab (kept at the scene root, as prefabs are not in the canvas)
    /// </summary>
    private static LineChartLoad Tile<TRenderer>(string name, bool canHaveChildren) where TRenderer : GenericLoadRenderer
    {
        GameObject tile = new GameObject(name, typeof(RectTransform));
        tile.SetActive(false);
        Stretch((RectTransform)tile.transform);
        LineChartLoad load = tile.AddComponent<LineChartLoad>();
        TRenderer renderer = tile.AddComponent<TRenderer>();
        load.CanHaveChildrens = canHaveChildren;
        load.ChildrensParent = Child(tile.transform, "Childrens");
        load.LineRenderer = Child(tile.transform, "Lines").gameObject.AddComponent<UILineRenderer>();
        load.LineRenderer.Lines = new List<RectTransform>();
        RectTransform outline = Child(tile.transform, "Outline");
        outline.gameObject.AddComponent<Image>();
        load.LoadOutline = outline.gameObject.AddComponent<Outline>();
        load.DeleteBtn = Child(tile.transform, "DeleteBtn").gameObject;
        load.DuplicateBtn = Child(tile.transform, "DuplicateBtn").gameObject;
        load.ReparentingBtn = Child(tile.transform, "ReparentingBtn").gameObject;
        load.ReparentingChildBtn = Child(tile.transform, "ReparentingChildBtn").gameObject;
        FillFields(renderer, tile.transform, typeof(TRenderer) == typeof(GroupRenderer));
        tile.SetActive(true);
        return load;
    }

    /// <summary>
    /// One child object for each Text, Image and panel field, a blank sprite for each Sprite field (the root genset
    /// tile has only its own, not the step, name and description of a load tile)
    /// </summary>
    private static void FillFields(Component script, Transform parent, bool declaredOnly)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | (declaredOnly ? BindingFlags.DeclaredOnly : 0)))
        {
            if (field.GetValue(script) != null) continue;
            if (field.FieldType == typeof(Sprite))
                field.SetValue(script, BlankSprite(field.Name));
            else if (field.FieldType == typeof(Text))
                field.SetValue(script, Child(parent, field.Name).gameObject.AddComponent<Text>());
            else if (field.FieldType == typeof(Image))
                field.SetValue(script, Child(parent, field.Name).gameObject.AddComponent<Image>());
            else if (field.FieldType == typeof(Transform) || field.FieldType == typeof(RectTransform))
                field.SetValue(script, Child(parent, field.Name));
        }
    }

    private static Sprite BlankSprite(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    private static RectTransform Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent);
        return (RectTransform)child.transform;
    }

    private static void Stretch(RectTransform rect)
    {
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 1);
    }
}
