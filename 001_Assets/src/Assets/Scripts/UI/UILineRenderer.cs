/*
 * Draws connector lines from this UI graphic to each target RectTransform in Lines, either as one
 * straight segment or as a three-segment elbow. Each segment becomes a quad of four vertices in
 * the graphic's color, built through a shared VertexHelper and written into the mesh. Null targets
 * are skipped, and an empty or null list leaves the mesh cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UILineRenderer : MaskableGraphic
{
    public float LineThikness = 4;
    public LineType TypeDeRendu = LineType.droite;
    public List<RectTransform> Lines;
    protected override void OnPopulateMesh(Mesh vbo)
    {
        vbo.Clear();
        if (Lines == null || Lines.Count <= 0)
        {
            return;
        }
        switch (TypeDeRendu)
        {
            case LineType.droite:
                RenderStraight(vbo);
                break;
            case LineType.brisee:
                RenderBroken(vbo);
                break;
            default:
                break;
        }
    }

    private void RenderStraight(Mesh vbo)
    {
        VertexHelper vh = new VertexHelper();
        foreach (var item in Lines)
        {
            if (item == null) { continue; }
            // Runs from this graphic's anchored position to the target's local position shifted
            // right by half its width. AddLine offsets the thickness along x for any segment not
            // flagged horizontal.
            AddLine(vh, GetComponent<RectTransform>().anchoredPosition, new Vector2(item.localPosition.x + (item.rect.width / 2), item.localPosition.y));

            // The helper keeps every quad added so far, so each fill rewrites the mesh with all
            // lines up to this target.
            vh.FillMesh(vbo);
        }
    }
    private void RenderBroken(Mesh vbo)
    {
        VertexHelper vh = new VertexHelper();
        foreach (var item in Lines)
        {
            if (item == null) { continue; }
            var Start = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, GetComponent<RectTransform>().anchoredPosition.y - (GetComponent<RectTransform>().rect.height / 2));
            var End = new Vector2(item.localPosition.x + (item.rect.width / 2), item.localPosition.y + (item.rect.height / 2));
            // Elbow path: down to the vertical midpoint, across, then down to the target. Example:
            // Start (0, 100) and End (50, 20) give YMid 40, Mid (0, 60) and Mid2 (50, 60).
            var YMid = (Start.y - End.y) / 2;
            var Mid = new Vector2(Start.x, Start.y - YMid);
            var Mid2 = new Vector2(End.x, End.y + YMid); 
            AddLine(vh, Start, Mid); 
            AddLine(vh, Mid, Mid2, true); 
            AddLine(vh, Mid2, End);

            vh.FillMesh(vbo);
        }
    }

    private void AddLine(VertexHelper vh, Vector2 Start, Vector2 End,bool IsHoryz = false)
    {
        // Thickness is split around the segment's centre line. Example: thickness 4 on a vertical
        // segment from (0,0) to (0,10) gives corners (-2,0), (2,0), (-2,10) and (2,10).
        var HalfThikness = LineThikness / 2;
        UIVertex A; UIVertex B; UIVertex C; UIVertex D;
        if (IsHoryz)
        {
            A = new UIVertex { position = new Vector2(Start.x, Start.y - HalfThikness) };
            B = new UIVertex { position = new Vector2(Start.x, Start.y + HalfThikness) };
            C = new UIVertex { position = new Vector2(End.x, End.y - HalfThikness) };
            D = new UIVertex { position = new Vector2(End.x, End.y + HalfThikness) };    
        }
        else {
            A = new UIVertex { position = new Vector2(Start.x - HalfThikness, Start.y) };
            B = new UIVertex { position = new Vector2(Start.x + HalfThikness, Start.y) };
            C = new UIVertex { position = new Vector2(End.x - HalfThikness, End.y) };
            D = new UIVertex { position = new Vector2(End.x + HalfThikness, End.y) };
        }
        vh.AddVert(A.position, color, default(Vector2));
        vh.AddVert(B.position, color, default(Vector2));
        vh.AddVert(C.position, color, default(Vector2));
        vh.AddVert(D.position, color, default(Vector2));

        // Two triangles, A-B-C and C-D-B, cover the quad, indexed back from the current vertex
        // count.
        vh.AddTriangle(vh.currentVertCount - 4, vh.currentVertCount - 3, vh.currentVertCount - 2);
        vh.AddTriangle(vh.currentVertCount - 2, vh.currentVertCount - 1, vh.currentVertCount - 3);

    }
}
