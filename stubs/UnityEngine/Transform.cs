// Stand-in for Unity's UnityEngine engine API (Transform, RectTransform, RectTransformUtility): a parent/child tree with local
// position, rotation and scale; world values composed through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal void SetLocal(Vector3 p, Quaternion r, Vector3 s) { lp = p; lr = r; ls = s; }
        internal void Collect(List<GameObject> all)
        {
            all.Add(gameObject);
            foreach (var c in children) c.Collect(all);
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        /// <summary>
        /// localEulerAngles has only a getter here, while Unity's can also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } }

        public Vector3 position
        {
            get { return parent_ == null ? lp : parent_.TransformPoint(lp); }
            set { lp = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parent_ == null ? lr : parent_.rotation * lr; }
            set { lr = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parent_ == null ? ls : Vector3.Scale(parent_.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return parent_ == null ? v : parent_.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parent_ == null ? p : parent_.InverseTransformPoint(p);
            v = Quaternion.Inverse(lr) * (v - lp);
            return Div(v, ls);
        }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent_) return;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = Div(wsc, p == null ? Vector3.one : p.lossyScale);
            }
            gameObject.Refresh();
        }

        public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    public static class RectTransformUtility
    {
        // The rect in screen pixels about the screen's centre, as on a full-screen canvas.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            var r = rect.rect;
            var c = rect.position;
            // The centre is fixed at 640 by 360 and the rect's scale and rotation are ignored;
            // Unity maps the point through the rect's full transform and camera.
            return Mathf.Abs(screenPoint.x - 640 - c.x) <= r.width / 2 && Mathf.Abs(screenPoint.y - 360 - c.y) <= r.height / 2;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { var p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The rect is always centred and sized by sizeDelta alone; Unity derives it from the
        /// anchors and the pivot as well.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
