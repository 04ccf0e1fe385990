// Stand-in for the Unity engine: a small physics of boxes aligned to the axes (velocity and gravity,
// pushing bodies out of solid colliders, trigger and collision events, raycasts) and the camera's
// screen rays. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box: its centre and size, times the object's scale.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        /// <summary>
        /// Ignores the transform's rotation, so the box always stays aligned to the world axes. A
        /// Unity BoxCollider turns with its object.
        /// </summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            var scale = transform.lossyScale;
            var middle = transform.position + Vector3.Scale(center, scale);
            var half = Vector3.Scale(size, scale) / 2;
            return (middle - half, middle + half);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        /// <summary>A mass of 1, pushed for one 0.02 s step.</summary>
        public void AddRelativeForce(Vector3 force) => velocity = velocity + transform.rotation * force * 0.02f;
        /// <summary>
        /// Ignores the position, so no turning force is added, unlike Unity, where a force applied
        /// off the centre of mass also adds torque. The mass is taken as 1 here.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity = velocity + force * 0.02f;
    }

    /// <summary>A perspective camera with a vertical field of view of 60 degrees.</summary>
    public class Camera : Component
    {

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 position)
        {
            var tan = (float)Math.Tan(30 * Mathf.Deg2Rad);
            var local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height,
                (position.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider>()).ToArray();

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, bool touch) =>
            Enumerable.Range(0, 3).All(i => touch ? a.min[i] <= b.max[i] && b.min[i] <= a.max[i] : a.min[i] < b.max[i] && b.min[i] < a.max[i]);

        /// <summary>Moves the bodies, pushes them out of solid colliders, then sends the enter events.</summary>
        internal static void Step()
        {
            var colliders = Colliders();
            foreach (var body in colliders.Select(c => c.rigidbody).Where(b => b != null).Distinct())
            {
                // Steps bodies by the frame's Time.deltaTime, whereas Unity moves rigidbodies on
                // the fixed timestep, Time.fixedDeltaTime.
                if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                var own = body.collider;
                if (own.isTrigger) continue;
                foreach (var other in colliders)
                {
                    if (other == own || other.isTrigger) continue;
                    var (a, b) = (own.Bounds(), other.Bounds());
                    if (!Overlap(a, b, false)) continue;
                    var depth = new Vector3();
                    for (var i = 0; i < 3; i++) depth[i] = Math.Min(a.max[i] - b.min[i], b.max[i] - a.min[i]);
                    var axis = depth.x < depth.y ? (depth.x < depth.z ? 0 : 2) : (depth.y < depth.z ? 1 : 2);
                    var push = new Vector3();
                    push[axis] = a.min[axis] + a.max[axis] < b.min[axis] + b.max[axis] ? -depth[axis] : depth[axis];
                    body.transform.position = body.transform.position + push;
                    body.velocity[axis] = 0;
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (var i = 0; i < colliders.Length; i++)
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!Overlap(pair.Item1.Bounds(), pair.Item2.Bounds(), true)) continue;
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            touching.Clear();
            touching.UnionWith(now);
            // Sends enter events for every newly touching pair, even when neither side has a
            // Rigidbody, and never sends stay or exit events. Unity needs a Rigidbody on one side
            // and also sends stay and exit events.
            foreach (var (a, b) in entered)
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, distance);

        /// <summary>The nearest active collider within the distance; one the ray starts in is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var c in Colliders())
            {
                var (min, max) = c.Bounds();
                float near = 0, far = float.MaxValue;
                var inside = true;
                for (var i = 0; i < 3 && near <= far; i++)
                {
                    inside &= origin[i] > min[i] && origin[i] < max[i];
                    if (Math.Abs(d[i]) < 1e-9f) { if (origin[i] < min[i] || origin[i] > max[i]) near = float.MaxValue; continue; }
                    var (t1, t2) = ((min[i] - origin[i]) / d[i], (max[i] - origin[i]) / d[i]);
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far && near <= distance && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }
    }
}
