using UnityEngine;

/// <summary>
/// Élément de la palette des charges : pendant qu'on le glisse, il est LoadBeingDragged et le LineChartManager le sait
/// </summary>
public class DragHandler : MonoBehaviour
{
    /// <summary>
    /// L'élément glissé (son Image porte le sprite nommé comme le type de charge), null sinon
    /// </summary>
    public static GameObject LoadBeingDragged;

    public void OnBeginDrag()
    {
        LoadBeingDragged = gameObject;
        LineChartManager.Instance.LoadIsBeingDragged();
    }

    public void OnEndDrag()
    {
        LoadBeingDragged = null;
        LineChartManager.Instance.LoedDragIsFinished();
    }
}
