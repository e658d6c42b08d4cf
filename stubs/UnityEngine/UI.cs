// Stand-in for the Unity engine (see UnityEngine.cs): UnityEngine.UI, the UI components that the load-profile canvas
// uses. They are scripts (MonoBehaviour) on RectTransform objects and keep what the code sets (colour, sprite, text,
// outline, scroll, scale). A Graphic builds its geometry only when rebuilt (Rebuild(CanvasUpdate.PreRender) or
// Canvas.ForceUpdateCanvases while dirty): OnPopulateMesh(Mesh) runs, by default through OnPopulateMesh(VertexHelper)
// (a quad of its rect), into a mesh that nothing draws.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    /// <summary>
    /// A visible UI element: a colour and a geometry built into a mesh
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Mesh s_WorkerMesh;

        private Color m_Color = Color.white;
        internal bool layoutDirty = true;
        internal bool verticesDirty = true;
        internal bool materialDirty = true;

        /// <summary>
        /// The mesh that the geometry is built into
        /// </summary>
        protected static Mesh workerMesh
        {
            get
            {
                if (s_WorkerMesh == null) s_WorkerMesh = new Mesh { name = "Shared UI Mesh" };
                return s_WorkerMesh;
            }
        }

        /// <summary>
        /// White unless set; setting another colour marks the vertices dirty
        /// </summary>
        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.Equals(value)) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>
        /// The nearest Canvas above (or on) it
        /// </summary>
        public Canvas canvas
        {
            get { return gameObject != null ? gameObject.GetComponentInParent<Canvas>(true) : null; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            layoutDirty = true;
        }

        public virtual void SetVerticesDirty()
        {
            verticesDirty = true;
        }

        public virtual void SetMaterialDirty()
        {
            materialDirty = true;
        }

        /// <summary>
        /// At PreRender: rebuilds the geometry if the vertices are dirty (and the material if it is); the other
        /// steps have nothing to do
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender) return;
            if (verticesDirty)
            {
                verticesDirty = false;
                UpdateGeometry();
            }
            if (materialDirty)
            {
                materialDirty = false;
                UpdateMaterial();
            }
        }

        protected virtual void UpdateGeometry()
        {
            OnPopulateMesh(workerMesh);
        }

        protected virtual void UpdateMaterial()
        {
        }

        /// <summary>
        /// Fills the mesh with the geometry (by default the VertexHelper overload's)
        /// </summary>
        protected virtual void OnPopulateMesh(Mesh m)
        {
            using (VertexHelper vh = new VertexHelper())
            {
                OnPopulateMesh(vh);
                vh.FillMesh(m);
            }
        }

        /// <summary>
        /// A quad of the rect in the colour
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        internal override void EngineOnEnable()
        {
            SetAllDirty();
        }

        internal override void ResetAfterClone()
        {
            base.ResetAfterClone();
            layoutDirty = true;
            verticesDirty = true;
            materialDirty = true;
        }

        /// <summary>
        /// Rebuilds the dirty graphics that are enabled on active objects under a Canvas
        /// </summary>
        internal static void RebuildDirtyGraphics()
        {
            List<Graphic> graphics = new List<Graphic>();
            foreach (Object found in SceneGraph.FindObjects(typeof(Graphic), false))
            {
                Graphic graphic = (Graphic)found;
                if (graphic.isActiveAndEnabled && graphic.canvas != null) graphics.Add(graphic);
            }
            foreach (Graphic graphic in graphics)
            {
                if (graphic.destroyed || !graphic.layoutDirty) continue;
                graphic.layoutDirty = false;
                graphic.Rebuild(CanvasUpdate.Prelayout);
                graphic.Rebuild(CanvasUpdate.Layout);
                graphic.Rebuild(CanvasUpdate.PostLayout);
            }
            foreach (Graphic graphic in graphics)
            {
                if (graphic.destroyed || (!graphic.verticesDirty && !graphic.materialDirty)) continue;
                graphic.Rebuild(CanvasUpdate.PreRender);
            }
        }
    }

    /// <summary>
    /// A graphic that masks can clip; masking and clipping are not computed here
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;

        public virtual void RecalculateMasking()
        {
            SetMaterialDirty();
        }

        public virtual void RecalculateClipping()
        {
        }
    }

    /// <summary>
    /// Shows a sprite
    /// </summary>
    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (ReferenceEquals(m_Sprite, value)) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite { get; set; }
        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
        }

        private float m_FillAmount = 1f;
    }

    /// <summary>
    /// Shows a text
    /// </summary>
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        /// <summary>
        /// "" unless set (null is kept as "")
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? "";
                if (m_Text == newText) return;
                m_Text = newText;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int fontSize { get; set; } = 14;
        public bool supportRichText { get; set; } = true;
    }

    /// <summary>
    /// Changes the geometry of the Graphic on the same object
    /// </summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>
    /// A shadow of the graphic (colour and offset kept, nothing drawn)
    /// </summary>
    public class Shadow : BaseMeshEffect
    {
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                m_EffectDistance = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha { get; set; } = true;

        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    /// <summary>
    /// An outline around the graphic (colour and width kept, nothing drawn)
    /// </summary>
    public class Outline : Shadow
    {
    }

    /// <summary>
    /// A scrolled view of its content
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition { get; set; }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// The scale of a Canvas: setting scaleFactor sets the Canvas's
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        private float m_ScaleFactor = 1f;

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set
            {
                m_ScaleFactor = Mathf.Max(0.01f, value);
                Canvas canvas = GetComponent<Canvas>();
                if (canvas != null) canvas.scaleFactor = m_ScaleFactor;
            }
        }

        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    /// <summary>
    /// Collects vertices and triangles, then fills a Mesh
    /// </summary>
    public class VertexHelper : IDisposable
    {
        private List<Vector3> m_Positions = new List<Vector3>();
        private List<Color32> m_Colors = new List<Color32>();
        private List<Vector2> m_Uv0S = new List<Vector2>();
        private List<Vector3> m_Normals = new List<Vector3>();
        private List<int> m_Indices = new List<int>();

        public VertexHelper()
        {
        }

        /// <summary>
        /// Starts from the mesh's vertices and triangles
        /// </summary>
        public VertexHelper(Mesh m)
        {
            m_Positions.AddRange(m.vertices);
            foreach (Color color in m.colors) m_Colors.Add(color);
            m_Uv0S.AddRange(m.uv);
            m_Normals.AddRange(m.normals);
            m_Indices.AddRange(m.triangles);
            while (m_Colors.Count < m_Positions.Count) m_Colors.Add(new Color32(255, 255, 255, 255));
            while (m_Uv0S.Count < m_Positions.Count) m_Uv0S.Add(Vector2.zero);
            while (m_Normals.Count < m_Positions.Count) m_Normals.Add(Vector3.back);
        }

        public int currentVertCount
        {
            get { return m_Positions.Count; }
        }

        public int currentIndexCount
        {
            get { return m_Indices.Count; }
        }

        public void Clear()
        {
            m_Positions.Clear();
            m_Colors.Clear();
            m_Uv0S.Clear();
            m_Normals.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0S.Add(uv0);
            m_Normals.Add(Vector3.back);
        }

        public void AddVert(UIVertex v)
        {
            m_Positions.Add(v.position);
            m_Colors.Add(v.color);
            m_Uv0S.Add(v.uv0);
            m_Normals.Add(v.normal);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>
        /// Four vertices and the two triangles of their quad
        /// </summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++) AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex.position = m_Positions[i];
            vertex.color = m_Colors[i];
            vertex.uv0 = m_Uv0S[i];
            vertex.normal = m_Normals[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Positions[i] = vertex.position;
            m_Colors[i] = vertex.color;
            m_Uv0S[i] = vertex.uv0;
            m_Normals[i] = vertex.normal;
        }

        /// <summary>
        /// Replaces the mesh's content by these vertices and triangles (at most 65000 vertices)
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            if (m_Positions.Count >= 65000)
                throw new ArgumentException("Mesh can not have more than 65000 vertices");
            mesh.Clear();
            mesh.vertices = m_Positions.ToArray();
            Color[] colors = new Color[m_Colors.Count];
            for (int i = 0; i < colors.Length; i++) colors[i] = m_Colors[i];
            mesh.colors = colors;
            mesh.uv = m_Uv0S.ToArray();
            mesh.normals = m_Normals.ToArray();
            mesh.triangles = m_Indices.ToArray();
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
