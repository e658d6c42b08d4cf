// Stand-in for the Unity engine (see UnityEngine.cs): the Transform tree. Each GameObject has one Transform (its
// first component); the tree is parent + ordered children (sibling index), the roots of the scene are ordered too.
// Positions are local (position and scale; nothing is rotated) with world values through the parents; a
// RectTransform keeps anchors, pivot, anchoredPosition and sizeDelta, and derives its rect and localPosition from its
// parent's rect (a root Canvas is the size of the Screen divided by its scaleFactor).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place of a GameObject in the tree; enumerating it gives its direct children in sibling order
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Vector3 localScaleValue = Vector3.one;

        protected Transform()
        {
        }

        /// <summary>
        /// The parent (null at the root)
        /// </summary>
        public Transform parent
        {
            get { return parentValue; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Moves it (with its children) under parent, as last child (null: to the root), keeping its world position
        /// and scale (its local values change); not under itself or one of its children
        /// </summary>
        public void SetParent(Transform parent)
        {
            if (destroyed) return;
            if ((object)parent != null && parent.destroyed)
            {
                Debug.LogError("SetParent: the new parent of " + name + " is destroyed");
                return;
            }
            if (ReferenceEquals(parent, parentValue)) return;
            for (Transform ancestor = parent; (object)ancestor != null; ancestor = ancestor.parentValue)
            {
                if (ReferenceEquals(ancestor, this))
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of itself or of one of its children");
                    return;
                }
            }
            Vector3 worldPosition = WorldPosition;
            Vector3 worldScale = WorldScale;
            bool wasActive = gameObject.activeInHierarchy;

            Detach();
            parentValue = parent;
            if ((object)parent != null) parent.children.Add(this);
            else SceneGraph.roots.Add(this);

            Vector3 parentScale = (object)parent != null ? parent.WorldScale : Vector3.one;
            localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            WorldPosition = worldPosition;
            SceneGraph.ActiveChanged(gameObject, wasActive);
        }

        private static float Divide(float value, float by)
        {
            return by != 0f ? value / by : value;
        }

        /// <summary>
        /// Takes it out of its parent's children (or of the roots); its parent becomes null
        /// </summary>
        internal void Detach()
        {
            if ((object)parentValue != null) parentValue.children.Remove(this);
            else SceneGraph.roots.Remove(this);
            parentValue = null;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        private List<Transform> Siblings
        {
            get { return (object)parentValue != null ? parentValue.children : SceneGraph.roots; }
        }

        public int GetSiblingIndex()
        {
            return Math.Max(0, Siblings.IndexOf(this));
        }

        /// <summary>
        /// Moves it to that place among its siblings (clamped to the first and last places)
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            if (!siblings.Remove(this)) return;
            index = Math.Max(0, Math.Min(index, siblings.Count));
            siblings.Insert(index, this);
        }

        /// <summary>
        /// The direct children in sibling order (as they are when the enumeration starts)
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public virtual Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// The world position (through the parents' position and scale)
        /// </summary>
        private Vector3 WorldPosition
        {
            get { return (object)parentValue != null ? parentValue.ToWorld(localPosition) : localPosition; }
            set { localPosition = (object)parentValue != null ? parentValue.FromWorld(value) : value; }
        }

        /// <summary>
        /// The world scale (product of the local scales)
        /// </summary>
        private Vector3 WorldScale
        {
            get { return (object)parentValue != null ? Vector3.Scale(parentValue.WorldScale, localScaleValue) : localScaleValue; }
        }

        /// <summary>
        /// A point of this transform's space in world space
        /// </summary>
        private Vector3 ToWorld(Vector3 point)
        {
            Vector3 inParent = localPosition + Vector3.Scale(localScaleValue, point);
            return (object)parentValue != null ? parentValue.ToWorld(inParent) : inParent;
        }

        /// <summary>
        /// A world point in this transform's space
        /// </summary>
        private Vector3 FromWorld(Vector3 point)
        {
            Vector3 inParent = (object)parentValue != null ? parentValue.FromWorld(point) : point;
            Vector3 local = inParent - localPosition;
            return new Vector3(Divide(local.x, localScaleValue.x), Divide(local.y, localScaleValue.y), Divide(local.z, localScaleValue.z));
        }
    }

    /// <summary>
    /// The Transform of a UI element: a rectangle placed by anchors (fractions of the parent's rect), pivot,
    /// anchoredPosition and sizeDelta; defaults as Unity's: anchors and pivot at the centre, 100 x 100
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        internal Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        internal Vector2 anchoredPositionValue;
        internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        internal float localZ;

        private RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        /// <summary>
        /// Position of the pivot from the anchors' reference point
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return anchoredPositionValue; }
            set { anchoredPositionValue = value; }
        }

        /// <summary>
        /// The size beyond the distance between the anchors (the size itself when the anchors meet)
        /// </summary>
        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        /// <summary>
        /// The rectangle in its own space (pivot at the origin)
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size;
                Canvas canvas = gameObject != null ? gameObject.GetComponent<Canvas>() : null;
                if (canvas != null && canvas.isRootCanvas)
                {
                    float scale = canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
                    size = new Vector2(Screen.width / scale, Screen.height / scale);
                }
                else
                {
                    Vector2 parentSize = ParentRect().size;
                    size = sizeDeltaValue + Vector2.Scale(anchorMaxValue - anchorMinValue, parentSize);
                }
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        /// <summary>
        /// Position of the pivot in the parent's space: the anchors' reference point plus anchoredPosition
        /// </summary>
        public override Vector3 localPosition
        {
            get
            {
                Vector2 reference = AnchorReference();
                return new Vector3(reference.x + anchoredPositionValue.x, reference.y + anchoredPositionValue.y, localZ);
            }
            set
            {
                Vector2 reference = AnchorReference();
                anchoredPositionValue = new Vector2(value.x - reference.x, value.y - reference.y);
                localZ = value.z;
            }
        }

        private Rect ParentRect()
        {
            RectTransform parentRect = parentValue as RectTransform;
            return (object)parentRect != null ? parentRect.rect : Rect.zero;
        }

        private Vector2 AnchorReference()
        {
            Rect parentRect = ParentRect();
            return new Vector2(
                parentRect.x + parentRect.width * (anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x),
                parentRect.y + parentRect.height * (anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y));
        }
    }
}
