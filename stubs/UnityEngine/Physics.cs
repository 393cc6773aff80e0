// Stand-in for the Unity engine (UnityEngine): plain physics (colliders as world boxes, rigidbodies moved by velocity, solid boxes that hold each other, raycasts, trigger and collision messages, wheels that brake and grip).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal bool Live { get { return !destroyed && enabled && go != null && !go.asset && go.activeInHierarchy; } }

        // Ray against this collider; a ray starting inside does not hit unless inside is set.
        internal virtual bool Cast(Vector3 o, Vector3 d, float max, bool inside, out float dist, out Vector3 normal)
        {
            // Rays are tested against the collider's world-axis box, so a rotated BoxCollider is
            // hit anywhere within its enclosing box, unlike Unity, which tests the rotated box
            // itself.
            Bounds b = WorldBounds();
            Vector3 mn = b.min, mx = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1;
            dist = 0; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? mn.x : i == 1 ? mn.y : mn.z, hi = i == 0 ? mx.x : i == 1 ? mx.y : mx.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            if (tmin < 0) { if (!inside) return false; dist = 0; normal = d * -1f; return true; }
            if (tmin > max) return false;
            dist = tmin;
            float sign = axis == 0 ? -Math.Sign(d.x) : axis == 1 ? -Math.Sign(d.y) : -Math.Sign(d.z);
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }

        internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
            Quaternion q = t.rotation;
            Vector3 ex = Quaternion.Rotate(q, new Vector3(half.x, 0, 0)), ey = Quaternion.Rotate(q, new Vector3(0, half.y, 0)), ez = Quaternion.Rotate(q, new Vector3(0, 0, half.z));
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            b.extents = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
            return b;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius { get { return radius * MaxAbs(transform.lossyScale); } }
        internal override Bounds WorldBounds() { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        internal override bool Cast(Vector3 o, Vector3 d, float max, bool inside, out float dist, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center); float r = WorldRadius;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
            dist = 0; normal = Vector3.zero;
            if (cc <= 0) { if (!inside) return false; normal = d * -1f; return true; }
            float disc = b * b - cc;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0 || t > max) return false;
            dist = t; normal = (o + d * t - c).normalized;
            return true;
        }
    }

    public struct WheelHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float steerAngle;
        public float brakeTorque;

        internal float WorldRadius { get { return radius * Math.Abs(transform.lossyScale.y); } }
        internal override Bounds WorldBounds() { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }

        // Grounded when a collider lies below the wheel centre within radius + a small margin.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            if (!Live) return false;
            Vector3 c = transform.TransformPoint(center);
            Rigidbody own = attachedRigidbody;
            float best = WorldRadius + 0.1f; bool found = false;
            foreach (Collider col in Physics.Colliders())
            {
                if (col is WheelCollider || col.isTrigger || (own != null && col.attachedRigidbody == own)) continue;
                float d; Vector3 n;
                if (col.Cast(c, Vector3.down, best, true, out d, out n) && d <= best)
                {
                    best = d; found = true;
                    hit = new WheelHit { point = c + Vector3.down * d, normal = n, collider = col };
                }
            }
            return found;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            // The pose is the wheel centre turned only by steerAngle; Unity's pose also accounts
            // for suspension travel and turns with the wheel's rolling.
            quat = Quaternion.Mul(transform.rotation, Quaternion.AngleAxis(steerAngle, Vector3.up));
        }
    }

    public class Rigidbody : Component
    {
        Vector3 v, w, dv, dw;
        Vector3? movePos; Quaternion? moveRot;
        public float mass = 1f;
        public float drag;
        internal float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// Nothing in this stub's motion reads centerOfMass, whereas Unity uses it as the point
        /// that forces and rotation act about.
        /// </summary>
        public Vector3 centerOfMass;
        internal Rigidbody copyOf; // the body this one is another client's copy of (set by the Photon stand-in)

        public Vector3 velocity { get { return v; } set { v = value; } }

        static Vector3 Delta(Vector3 f, ForceMode mode, float m)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / m);
                case ForceMode.Impulse: return f * (1f / m);
                default: return f;
            }
        }
        float M { get { return mass > 0f ? mass : 1f; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { dv += Delta(force, mode, M); }
        public void AddTorque(float x, float y, float z) { AddTorque(x, y, z, ForceMode.Force); }
        /// <summary>
        /// Torque here, and in AddRelativeTorque, is divided by mass alone, unlike Unity, which
        /// uses the body's inertia tensor, so spin does not depend on the body's size or shape.
        /// </summary>
        public void AddTorque(float x, float y, float z, ForceMode mode) { dw += Delta(new Vector3(x, y, z), mode, M); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { dw += Delta(transform.TransformDirection(torque), mode, M); }
        public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0f); }
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
        {
            Vector3 from = position + Vector3.down * upwardsModifier;
            Vector3 d = transform.position - from;
            float dist = d.magnitude;
            if (radius > 0f && dist > radius) return;
            float k = radius > 0f ? 1f - dist / radius : 1f;
            AddForce((dist > 1e-5f ? d * (1f / dist) : Vector3.up) * (force * k));
        }
        public void MovePosition(Vector3 position) { movePos = position; }
        public void MoveRotation(Quaternion rot) { moveRot = rot; }
        /// <summary>
        /// Bodies never sleep in this stub, so WakeUp does nothing.
        /// </summary>
        public void WakeUp() { }

        internal void Step(float dt, List<Collider> all)
        {
            Transform t = transform;
            bool moved = movePos.HasValue;
            if (movePos.HasValue) { t.position = movePos.Value; movePos = null; }
            if (moveRot.HasValue) { t.rotation = moveRot.Value; moveRot = null; }
            if (isKinematic) { dv = dw = Vector3.zero; return; }
            v += dv; w += dw; dv = dw = Vector3.zero;
            if (useGravity) v += Physics.gravity * dt;
            v = v * Mathf.Clamp01(1f - drag * dt);
            w = w * Mathf.Clamp01(1f - angularDrag * dt);
            Wheels(dt, all);
            if (w.magnitude > 7f) w = w.normalized * 7f;
            if (!moved) t.position += v * dt;
            float wm = w.magnitude;
            if (wm > 1e-6f) t.rotation = Quaternion.Mul(Quaternion.AngleAxis(wm * dt * Mathf.Rad2Deg, w), t.rotation);
            Rest(dt, all);
        }

        // Grounded wheels grip sideways (the body keeps a tenth of its motion along its right axis) and their brake
        // torque slows its horizontal motion by torque / radius as a force, never reversing it.
        void Wheels(float dt, List<Collider> all)
        {
            float force = 0f; bool grip = false; WheelHit hit;
            foreach (Collider c in all)
                if (c is WheelCollider wc && wc.attachedRigidbody == this && wc.GetGroundHit(out hit)) { grip = true; force += Math.Max(wc.brakeTorque, 0f) / wc.WorldRadius; }
            Vector3 r = transform.TransformDirection(Vector3.right);
            if (grip) v -= r * (Vector3.Dot(v, r) * 0.9f);
            Vector3 h = new Vector3(v.x, 0f, v.z);
            float speed = h.magnitude;
            if (force > 0f && speed > 0f) v -= h * (Math.Min(force / M * dt, speed) / speed);
        }

        // Plain contact: a body sinking into a static solid collider is lifted onto its top; deeper in, or in another
        // body, its solid box is pushed out sideways.
        void Rest(float dt, List<Collider> all)
        {
            float lift = 0f;
            foreach (Collider c in all)
            {
                if (c.isTrigger || c.attachedRigidbody != this) continue;
                Bounds cb = c.bounds;
                foreach (Collider s in all)
                {
                    if (s.isTrigger || s is WheelCollider) continue;
                    Rigidbody sr = s.attachedRigidbody;
                    if (sr == this || (sr != null && sr.copyOf == this)) continue;
                    Bounds sb = s.bounds;
                    if (cb.min.x >= sb.max.x || cb.max.x <= sb.min.x || cb.min.z >= sb.max.z || cb.max.z <= sb.min.z) continue;
                    float pen = sb.max.y - cb.min.y;
                    if (pen <= 0f || cb.max.y <= sb.min.y) continue;
                    if ((sr == null || sr.isKinematic) && pen <= cb.extents.y + Math.Abs(v.y) * dt + 0.01f) lift = Math.Max(lift, pen);
                    else if (!(c is WheelCollider)) { Push(cb, sb); cb = c.bounds; }
                }
            }
            if (lift > 0f)
            {
                transform.position += Vector3.up * lift;
                if (v.y < 0f) v.y = 0f;
            }
        }

        // Out along the shallower horizontal axis, to within a skin so the contact is still reported; the velocity into
        // the other is dropped.
        void Push(Bounds cb, Bounds sb)
        {
            float px = Math.Min(cb.max.x - sb.min.x, sb.max.x - cb.min.x), pz = Math.Min(cb.max.z - sb.min.z, sb.max.z - cb.min.z);
            Vector3 n = px < pz ? new Vector3(cb.center.x < sb.center.x ? -1 : 1, 0, 0) : new Vector3(0, 0, cb.center.z < sb.center.z ? -1 : 1);
            float p = Math.Min(px, pz) - 0.01f;
            if (p <= 0f) return;
            transform.position += n * p;
            float into = Vector3.Dot(v, n);
            if (into < 0f) v -= n * into;
        }
    }

    /// <summary>
    /// Carries only the other collider and the GameObject of its body; Unity's Collision also gives
    /// contact points, relative velocity and impulse.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject
        {
            get { Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.gameObject : collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform
        {
            get { if (collider == null) return null; Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; }
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        internal static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is Collider col && col.Live) list.Add(col);
            }
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = Cast(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(origin, direction, maxDistance, DefaultRaycastLayers);
        }

        static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float max, int mask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in Colliders())
            {
                if (c is WheelCollider || (mask & (1 << c.gameObject.layer)) == 0) continue;
                float dist; Vector3 n;
                if (c.Cast(origin, d, max, false, out dist, out n))
                    hits.Add(new RaycastHit { point = origin + d * dist, normal = n, distance = dist, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if (c is WheelCollider) continue;
                if (c is SphereCollider s)
                {
                    if (Vector3.Distance(c.transform.TransformPoint(s.center), position) <= radius + s.WorldRadius) list.Add(c);
                    continue;
                }
                Bounds b = c.bounds; Vector3 mn = b.min, mx = b.max;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, mn.x, mx.x), Mathf.Clamp(position.y, mn.y, mx.y), Mathf.Clamp(position.z, mn.z, mx.z));
                if ((p - position).sqrMagnitude <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        // One fixed step: move bodies, then trigger enter/stay/exit and collision enter for overlapping pairs.
        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray()) if (c is Rigidbody rb && !rb.destroyed) rb.Step(dt, all);
            }
            all = Colliders();
            all.RemoveAll(c => c is WheelCollider);
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            List<Collider[]> entered = new List<Collider[]>(), stayed = new List<Collider[]>();
            Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
            Bounds[] boxes = all.ConvertAll(c => c.bounds).ToArray();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (object)ra == rb) continue;
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    Collider[] pair = { a, b };
                    now[key] = pair;
                    // A pair that stays in contact is reported again only for triggers; unlike
                    // Unity, this stub never sends OnCollisionStay or OnCollisionExit.
                    if (contacts.ContainsKey(key)) { if (a.isTrigger || b.isTrigger) stayed.Add(pair); }
                    // As in Unity, collision messages need a non-kinematic body; triggers any body.
                    else if (a.isTrigger || b.isTrigger || (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) entered.Add(pair);
                }
            List<Collider[]> exited = new List<Collider[]>();
            foreach (KeyValuePair<long, Collider[]> p in contacts)
                if (!now.ContainsKey(p.Key) && (p.Value[0].isTrigger || p.Value[1].isTrigger)) exited.Add(p.Value);
            contacts = now;
            foreach (Collider[] p in entered)
            {
                if (p[0].isTrigger || p[1].isTrigger) SendPair(p, "OnTriggerEnter", false);
                else SendPair(p, "OnCollisionEnter", true);
            }
            foreach (Collider[] p in stayed) SendPair(p, "OnTriggerStay", false);
            foreach (Collider[] p in exited) if (p[0].Live && p[1].Live) SendPair(p, "OnTriggerExit", false);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amn = a.min, amx = a.max, bmn = b.min, bmx = b.max;
            return amn.x <= bmx.x && amx.x >= bmn.x && amn.y <= bmx.y && amx.y >= bmn.y && amn.z <= bmx.z && amx.z >= bmn.z;
        }

        static void SendPair(Collider[] p, string method, bool collision)
        {
            for (int k = 0; k < 2; k++)
            {
                Collider self = p[k], other = p[1 - k];
                if (!self.Live || !other.Live) return;
                object arg = other;
                if (collision) arg = new Collision { collider = other };
                Host.SendAll(self.gameObject, method, arg);
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) Host.SendAll(body.gameObject, method, arg);
            }
        }
    }
}
