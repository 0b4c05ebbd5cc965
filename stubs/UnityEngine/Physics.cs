// Stand-in for Unity's UnityEngine engine API (Camera, Physics, colliders, Rigidbody): an orthographic camera on
// a 1280x720 screen, rays against box colliders, and a rigidbody that slides and rolls, stops at box colliders,
// slows and rests on a face, or leaning against a collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 1280f / 720f;
        /// <summary>
        /// The screen is fixed at 1280x720 and the camera is treated as orthographic, where Unity
        /// uses the real window size and also supports perspective projection.
        /// </summary>
        const float pixelWidth = 1280, pixelHeight = 720, nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                // Any enabled camera on an active object qualifies; Unity's Camera.main returns
                // only one tagged MainCamera.
                foreach (var c in Host.All<Camera>()) if (c.enabled && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var t = transform;
            float h = orthographicSize, w = h * aspect;
            var local = new Vector3((pos.x / pixelWidth * 2 - 1) * w, (pos.y / pixelHeight * 2 - 1) * h, nearClipPlane);
            return new Ray(t.position + t.rotation * local, t.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((l.x / w + 1) / 2 * pixelWidth, (l.y / h + 1) / 2 * pixelHeight, l.z);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Hit(Vector3 o, Vector3 d, out float t) { t = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        // Slab test in the collider's own space; the ray parameter is the same in both spaces.
        internal override bool Hit(Vector3 o, Vector3 d, out float t)
        {
            var tr = transform;
            var lo = tr.InverseTransformPoint(o);
            var ld = tr.InverseTransformPoint(o + d) - lo;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(lo, i), di = Axis(ld, i), ci = Axis(center, i), hi = Axis(size, i) / 2;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < ci - hi || oi > ci + hi) return false;
                    continue;
                }
                float a = (ci - hi - oi) / di, b = (ci + hi - oi) / di;
                if (a > b) { var s = a; a = b; b = s; }
                enter = Math.Max(enter, a);
                exit = Math.Min(exit, b);
            }
            if (enter > exit || enter < 0) return false;
            t = enter;
            return true;
        }
        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
    }

    public static class Physics
    {
        /// <summary>
        /// layerMask is ignored, so every layer is hit, and results are sorted nearest first,
        /// whereas Unity filters by layer and gives the hits in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Host.All<Collider>())
                if (c.enabled && c.gameObject.activeInHierarchy && c.Hit(origin, d, out float t) && t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + d * t, distance = t, collider = c });
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// AddForce below adds the force straight to velocity, and AddTorque to angularVelocity,
        /// with no mass, inertia or time step, unlike Unity's default ForceMode.Force.
        /// </summary>
        public Vector3 velocity, angularVelocity;

        // As in Unity, forces on a body whose object is inactive do nothing.
        public void AddForce(Vector3 force) { if (gameObject.activeInHierarchy) velocity += force; }
        public void AddTorque(float x, float y, float z)
        {
            if (!gameObject.activeInHierarchy) return;
            angularVelocity += new Vector3(x, y, z);
            if (angularVelocity.magnitude > 7f) angularVelocity = angularVelocity.normalized * 7f;
        }
        bool Resting { get { return velocity == Vector3.zero && angularVelocity == Vector3.zero; } }

        // One frame: slide and roll over the floor (a cube of the transform's scale) until a box collider
        // stops it, turn by the torque, slow down, and once slow enough stop square on a face, or leaning
        // on the collider it stopped against.
        internal void Simulate(float dt)
        {
            if (Resting) return;
            var t = transform;
            var step = velocity * dt;
            float half = t.lossyScale.x / 2, d = step.magnitude;
            var across = Vector3.Cross(Vector3.up, step);
            bool wall = false;
            if (d > 0)
            {
                foreach (var hit in Physics.RaycastAll(t.position, step, d + half, -1))
                    if (hit.collider.gameObject != gameObject) { wall = true; d = Mathf.Max(0, hit.distance - half); break; }
                t.position = t.position + step.normalized * d;
                t.rotation = Quaternion.AngleAxis(d / half * Mathf.Rad2Deg, across) * t.rotation;
            }
            float w = angularVelocity.magnitude;
            if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
            velocity = wall ? Vector3.zero : velocity * 0.9f;
            angularVelocity = angularVelocity * 0.9f;
            if (velocity.magnitude < 0.03f)
            {
                var e = t.rotation.eulerAngles;
                t.rotation = Quaternion.Euler(Snap(e.x), Snap(e.y), Snap(e.z));
                if (wall) t.rotation = Quaternion.AngleAxis(30, across) * t.rotation;
                velocity = Vector3.zero;
                angularVelocity = Vector3.zero;
            }
        }
        static float Snap(float a) { return Mathf.RoundToInt(a / 90f) * 90f; }
    }
}
