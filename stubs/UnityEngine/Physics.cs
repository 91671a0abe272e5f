// Stand-in for Unity's physics: colliders, rigidbodies, raycasts and 2D contact messages (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        // Nothing is simulated: the force only changes the velocity the body keeps (mass 1).
        public void AddForce(Vector3 force, ForceMode mode)
        {
            bool perStep = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            velocity += perStep ? force * Time.fixedDeltaTime : force;
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; set; }
    }

    public static class Physics
    {
        // Only the pointed object can be hit (there are no 3D shapes here): the ray has to pass over the
        // pointer, and the first of the pointed object and its ancestors that is on a layer of the mask is hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            GameObject target = UnityStandIn.Pointer.Target;
            if (target == null || !target.activeInHierarchy)
                return false;
            Vector3 dir = direction.normalized;
            Vector3 p = target.transform.position;
            float along = Vector3.Dot(p - origin, dir);
            if (along < 0 || along > maxDistance || (origin + dir * along - p).magnitude > 0.5f)
                return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if ((layerMask & (1 << t.gameObject.layer)) == 0)
                    continue;
                hitInfo = new RaycastHit { transform = t };
                return true;
            }
            return false;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public Vector2 velocity { get; set; }

        public Vector2 position => transform.position;
        public float rotation => transform.rotation.eulerAngles.z;

        // Moved at once (there is no separate physics step); z is kept.
        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public void MoveRotation(float angle)
        {
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The offset is scaled but not rotated with the object, unlike Unity, where the
                // offset is in the collider's local space and turns with the transform.
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        // Outward normal and distance where a ray first enters the shape; false if it misses.
        internal abstract bool Cast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal);

        // Closest point of the shape to p (p itself when inside).
        internal abstract Vector2 Closest(Vector2 p);

        internal abstract bool Contains(Vector2 p);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override bool Contains(Vector2 p) => (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;

        internal override Vector2 Closest(Vector2 p)
        {
            Vector2 d = p - Center;
            return d.magnitude <= WorldRadius ? p : Center + d.normalized * WorldRadius;
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
        {
            Vector2 m = origin - Center;
            float r = WorldRadius, b = Vector2.Dot(m, dir), c = m.sqrMagnitude - r * r;
            distance = 0;
            normal = default;
            float disc = b * b - c;
            if (c > 0 && b > 0 || disc < 0)
                return false;
            distance = Math.Max(0, -b - (float)Math.Sqrt(disc));
            normal = (origin + dir * distance - Center).normalized;
            return true;
        }
    }

    // Axis-aligned box (rotation is not taken into account).
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        private Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f;
            }
        }

        internal override bool Contains(Vector2 p)
        {
            Vector2 d = p - Center, h = Half;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        internal override Vector2 Closest(Vector2 p)
        {
            Vector2 c = Center, h = Half;
            return new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
        {
            Vector2 c = Center, h = Half;
            float tmin = 0, tmax = float.MaxValue;
            normal = default;
            distance = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = (axis == 0 ? c.x - h.x : c.y - h.y), hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = axis == 0 ? new Vector2(sign, 0) : new Vector2(0, sign);
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            if (normal == Vector2.zero) normal = -dir;
            return true;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // The nearest enabled collider on a layer of the mask that the ray enters within distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D();
            foreach (Collider2D c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Cast(origin, dir, out float d, out Vector2 n))
                    continue;
                if (d <= distance && (best.collider == null || d < best.distance))
                    best = new RaycastHit2D { collider = c, distance = d, normal = n, point = origin + dir * d };
            }
            return best;
        }

        private static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && c.gameObject.activeInHierarchy)
                    list.Add(c);
            return list;
        }

        // Contact messages: once per frame, every pair of touching colliders of which at least one belongs to a
        // simulated Rigidbody2D gets OnCollisionEnter2D on both objects when the touch begins.
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            UnityStandIn.Player.FrameHooks.Add(Step);
        }

        /// <summary>
        /// Contacts are checked once per frame rather than once per fixed physics step, and only
        /// OnCollisionEnter2D is sent. Unity also sends OnCollisionStay2D and OnCollisionExit2D,
        /// and trigger messages for trigger colliders, which this stub's Collider2D has no flag
        /// for.
        /// </summary>
        private static void Step(float dt)
        {
            List<Collider2D> all = Live();
            var bodies = all.ConvertAll(c => c.GetComponentInParent<Rigidbody2D>());
            var now = new HashSet<(Collider2D, Collider2D)>();
            var events = new List<(Collider2D, Collider2D, Vector2, Vector2)>();
            for (int i = 0; i < all.Count; i++)
            {
                Rigidbody2D ra = bodies[i];
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody2D rb = bodies[j];
                    bool moving = ra != null && ra.simulated || rb != null && rb.simulated;
                    if (!moving || ra != null && ra == rb || !Touch(all[i], all[j], out Vector2 normal, out Vector2 point))
                        continue;
                    now.Add((all[i], all[j]));
                    if (!touching.Contains((all[i], all[j])) && !touching.Contains((all[j], all[i])))
                        events.Add((all[i], all[j], normal, point));
                }
            }
            touching = now;
            foreach (var (a, b, normal, point) in events)
            {
                if (a != null && b != null)
                {
                    UnityStandIn.Player.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } });
                    UnityStandIn.Player.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = point, normal = -normal } } });
                }
            }
        }

        // normal points from b towards a.
        private static bool Touch(Collider2D a, Collider2D b, out Vector2 normal, out Vector2 point)
        {
            normal = default;
            point = default;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                Vector2 d = ca.Center - cb.Center;
                if (d.magnitude > ca.WorldRadius + cb.WorldRadius) return false;
                normal = d == Vector2.zero ? Vector2.up : d.normalized;
                point = cb.Center + normal * cb.WorldRadius;
                return true;
            }
            if (b is CircleCollider2D)
            {
                bool hit = Touch(b, a, out normal, out point);
                normal = -normal;
                return hit;
            }
            // a's center against b's shape; a circle counts its radius.
            float r = a is CircleCollider2D c ? c.WorldRadius : 0f;
            Vector2 center = a.Center;
            point = b.Closest(center);
            if (b.Contains(center))
            {
                normal = (center - b.Center).normalized;
                if (normal == Vector2.zero) normal = Vector2.up;
                return true;
            }
            if (r == 0f && !a.Contains(point)) return false;
            Vector2 off = center - point;
            if (off.magnitude > r && r > 0f) return false;
            normal = off.normalized;
            return true;
        }
    }
}
