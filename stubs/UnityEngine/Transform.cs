// Stand-in for UnityEngine (not Unity): Transform and RectTransform. Plain model: world position =
// parent position + parent scale * local position (rotation does not move children); euler angles add up.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and an ordered child list on each transform, derives world position,
    /// scale and angles by walking up the parents, and on reparenting with worldPositionStays works
    /// the local values back out so the world values stay put.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale);
        }
        public Vector3 eulerAngles
        {
            get => parentT == null ? localEulerAngles : Wrap(parentT.eulerAngles + localEulerAngles);
            set => localEulerAngles = Wrap(parentT == null ? value : value - parentT.eulerAngles);
        }
        static Vector3 Wrap(Vector3 v) => new Vector3(Mathf.Repeat(v.x, 360f), Mathf.Repeat(v.y, 360f), Mathf.Repeat(v.z, 360f));
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            SetParentRaw(p, worldPositionStays);
            EngineHost.Refresh(gameObject);
        }
        internal void SetParentRaw(Transform p, bool stays)
        {
            if (p == parentT) return;
            Vector3 pos = position, sc = lossyScale, eu = eulerAngles;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (stays)
            {
                position = pos;
                localScale = p == null ? sc : Div(sc, p.lossyScale);
                eulerAngles = eu;
            }
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // With no parent this does nothing, unlike Unity, which reorders root objects within
            // the scene.
            if (parentT == null) return;
            var s = parentT.children;
            s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles = Wrap(localEulerAngles + new Vector3(xAngle, yAngle, zAngle));
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude < 1e-10f) return;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            eulerAngles = new Vector3(pitch, yaw, 0f);
        }
        public Vector3 InverseTransformPoint(Vector3 p) => Div(p - position, lossyScale);

        internal RectTransform ToRect()
        {
            var r = new RectTransform { gameObject = gameObject, localPosition = localPosition, localScale = localScale, localEulerAngles = localEulerAngles, parentT = parentT };
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (var c in children) { c.parentT = r; r.children.Add(c); }
            children.Clear();
            gameObject.components[0] = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// Always centred, with its size equal to sizeDelta, unlike Unity, whose rect follows pivot
        /// and anchors and equals sizeDelta only when the anchors meet.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
