// Stand-in for the Unity engine (see UnityEngine.cs): UnityEngine.UI, the UI components that the load-profile canvas
// uses. They are scripts (MonoBehaviour) on RectTransform objects and keep what the code sets (colour, sprite, text,
// outline, scale). A Graphic builds its geometry only when rebuilt (Rebuild(CanvasUpdate.PreRender) or
// Canvas.ForceUpdateCanvases while dirty): OnPopulateMesh(Mesh) runs (by default it leaves the mesh empty) into a
// mesh that nothing draws. UnityEngine.EventSystems, the pointer-event side of the UI, is at the end: there is no
// event system here, IDropHandler is implemented by the scripts and called by whoever simulates the pointer (a test).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Layout = 1,
        PreRender = 3
    }

    /// <summary>
    /// A visible UI element: a colour and a geometry built into a mesh
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        private static Mesh s_WorkerMesh;

        private Color m_Color = Color.white;
        internal bool verticesDirty = true;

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

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
        }

        public virtual void SetVerticesDirty()
        {
            verticesDirty = true;
        }

        /// <summary>
        /// At PreRender: rebuilds the geometry if the vertices are dirty; the other steps have nothing to do
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender || !verticesDirty) return;
            verticesDirty = false;
            OnPopulateMesh(workerMesh);
        }

        /// <summary>
        /// Fills the mesh with the geometry: none by default
        /// </summary>
        protected virtual void OnPopulateMesh(Mesh m)
        {
            m.Clear();
        }

        internal override void EngineOnEnable()
        {
            SetAllDirty();
        }

        internal override void ResetAfterClone()
        {
            base.ResetAfterClone();
            verticesDirty = true;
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
                if (graphic.enabledCalled && graphic.gameObject.GetComponentInParent<Canvas>(true) != null) graphics.Add(graphic);
            }
            foreach (Graphic graphic in graphics)
            {
                if (!graphic.destroyed && graphic.verticesDirty) graphic.Rebuild(CanvasUpdate.PreRender);
            }
        }
    }

    /// <summary>
    /// A graphic that masks can clip; masking and clipping are not computed here
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
        public virtual void RecalculateMasking()
        {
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
            }
        }
    }

    /// <summary>
    /// A shadow of the graphic on the same object (colour and offset kept, nothing drawn)
    /// </summary>
    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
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
    public class ScrollRect : MonoBehaviour
    {
    }

    /// <summary>
    /// The scale of a Canvas: setting scaleFactor sets the Canvas's
    /// </summary>
    public class CanvasScaler : MonoBehaviour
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
    }

    /// <summary>
    /// Collects vertices and triangles, then fills a Mesh
    /// </summary>
    public class VertexHelper
    {
        private List<Vector3> m_Positions = new List<Vector3>();
        private List<Color32> m_Colors = new List<Color32>();
        private List<Vector2> m_Uv0S = new List<Vector2>();
        private List<int> m_Indices = new List<int>();

        public int currentVertCount
        {
            get { return m_Positions.Count; }
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0S.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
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
            mesh.triangles = m_Indices.ToArray();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    /// <summary>
    /// Data of a pointer event
    /// </summary>
    public class PointerEventData
    {
    }
}
