// Stand-in for Unity's Transform and RectTransform: a parent/child tree with positions and scales,
// no rotation maths. Every transform is a RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform root => parent == null ? this : parent.root;

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale);
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        // Keeps the world position and scale, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position, scale = lossyScale;
            Attach(newParent);
            position = world;
            localScale = newParent == null ? scale : Vector3.Unscale(scale, newParent.lossyScale);
        }

        internal void Attach(Transform newParent, int index = -1)
        {
            parent?.children.Remove(this);
            parent = newParent;
            if (newParent != null) newParent.children.Insert(index < 0 ? newParent.children.Count : index, this);
        }

        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            Attach(parent, System.Math.Min(System.Math.Max(index, 0), parent.children.Count - 1));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// Reads and writes localPosition directly; Unity measures anchoredPosition from the anchor
        /// reference point, so it equals localPosition only for some anchor and pivot setups.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
