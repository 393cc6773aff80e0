// Stand-in for the Unity engine (UnityEngine): Transform hierarchy and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }
        internal Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            GameObject.ChangeActivity(gameObject, () =>
            {
                if (parentT != null) parentT.children.Remove(this);
                parentT = p;
                if (p != null) p.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are matched, by exact name, while Unity's Transform.Find also
        /// accepts a slash-separated path into deeper children.
        /// </summary>
        public Transform FindChild(string name)
        {
            foreach (Transform c in children) if (c.name == name) return c;
            return null;
        }
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            List<Transform> list = parentT.children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : Quaternion.Mul(parentT.rotation, localRotation); }
            set { localRotation = parentT == null ? value : Quaternion.Mul(Quaternion.Inverse(parentT.rotation), value); }
        }
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }
        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }
        internal Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }
        public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.forward); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + Quaternion.Rotate(localRotation, Vector3.Scale(localScale, p));
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Rotate(Quaternion.Inverse(localRotation), local - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        internal Vector3 TransformDirection(Vector3 d) { return Quaternion.Rotate(rotation, d); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Rotate(Quaternion.Inverse(rotation), d); }
    }

    // UI transform: anchoredPosition is the local x/y (anchors and pivot at the parent's centre).
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal }

        Vector2 size;
        Vector2 offMin, offMax;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The offsets are only stored and move or resize nothing, unlike Unity, where setting
        /// offsetMin or offsetMax changes the rect's position and size.
        /// </summary>
        public Vector2 offsetMin { get { return offMin; } set { offMin = value; } }
        public Vector2 offsetMax { get { return offMax; } set { offMax = value; } }
        public Rect rect { get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float value)
        {
            // The axis argument is ignored and the value always becomes the width, where Unity's
            // Axis also has Vertical, which sets the height.
            size.x = value;
        }
    }
}
