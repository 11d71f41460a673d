// A plain stand-in for the Unity engine: physics with axis-aligned boxes, a mass of one and no friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box, centred on its object's position plus center; rotation is not taken into account.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;

        internal bool Overlaps(Collider other) =>
            Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y && Min.z < other.Max.z && other.Min.z < Max.z;
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float linearDamping;
        public bool useGravity = true;
        /// <summary>
        /// Has no effect in this stub, whose physics never turns a body; in Unity it stops
        /// collisions and forces from rotating the body.
        /// </summary>
        public bool freezeRotation;
        internal Vector3 force;

        /// <summary>A force acts over the next physics step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) linearVelocity += force;
            else this.force += force;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Transform transform { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Fixed in this stub; Unity's Physics.gravity can be set.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static IEnumerable<Collider> Colliders() =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>());

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out _, maxDistance);

        /// <summary>The nearest box the ray enters within maxDistance, triggers included; a box holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.normalized.x, direction.normalized.y, direction.normalized.z };
            foreach (var collider in Colliders())
            {
                float[] min = { collider.Min.x, collider.Min.y, collider.Min.z }, max = { collider.Max.x, collider.Max.y, collider.Max.z };
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                var normal = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1e-6f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        float[] n = { 0, 0, 0 };
                        n[i] = -Math.Sign(d[i]);
                        normal = new Vector3(n[0], n[1], n[2]);
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near < 0 || near > far || near > maxDistance || (hitInfo.transform != null && near >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + direction.normalized * near, normal = normal, transform = collider.transform, distance = near };
            }
            return hitInfo.transform != null;
        }

        /// <summary>
        /// Moves each body by its forces, gravity and damping, pushes its solid boxes out of the others, and
        /// tells triggers which of its boxes came in or went out.
        /// </summary>
        internal static void Step()
        {
            var colliders = Colliders().ToList();
            foreach (var body in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                var velocity = body.linearVelocity + body.force * Engine.FrameTime;
                if (body.useGravity) velocity += gravity * Engine.FrameTime;
                body.linearVelocity = velocity * Mathf.Clamp01(1 - body.linearDamping * Engine.FrameTime);
                body.force = Vector3.zero;
                body.transform.position += body.linearVelocity * Engine.FrameTime;

                var own = colliders.Where(c => c.gameObject == body.gameObject || c.transform.parent == body.transform).ToList();
                foreach (var mine in own.Where(c => !c.isTrigger))
                    foreach (var solid in colliders.Where(c => !c.isTrigger && !own.Contains(c) && mine.Overlaps(c)))
                        PushOut(body, mine, solid);
                foreach (var mine in own)
                    foreach (var trigger in colliders.Where(c => c.isTrigger && !own.Contains(c)))
                    {
                        bool inside = mine.Overlaps(trigger);
                        if (inside == touching.Contains((mine, trigger))) continue;
                        if (inside) touching.Add((mine, trigger));
                        else touching.Remove((mine, trigger));
                        // Only the trigger object's scripts are told, with the entering box as
                        // argument, unlike Unity, which also sends the message to the scripts on
                        // the object that entered.
                        foreach (var script in trigger.gameObject.components.OfType<MonoBehaviour>())
                            Engine.Send(script, inside ? "OnTriggerEnter" : "OnTriggerExit", mine);
                    }
            }
        }

        /// <summary>Pushes the body out along the axis of least overlap and stops its motion into the box.</summary>
        private static void PushOut(Rigidbody body, Collider mine, Collider solid)
        {
            var push = new[]
            {
                new Vector3(solid.Max.x - mine.Min.x, 0, 0), new Vector3(solid.Min.x - mine.Max.x, 0, 0),
                new Vector3(0, solid.Max.y - mine.Min.y, 0), new Vector3(0, solid.Min.y - mine.Max.y, 0),
                new Vector3(0, 0, solid.Max.z - mine.Min.z), new Vector3(0, 0, solid.Min.z - mine.Max.z),
            }.OrderBy(p => p.magnitude).First();
            body.transform.position += push;
            var v = body.linearVelocity;
            if (push.x * v.x < 0) v.x = 0;
            if (push.y * v.y < 0) v.y = 0;
            if (push.z * v.z < 0) v.z = 0;
            body.linearVelocity = v;
        }

        internal static void Clear() => touching.Clear();
    }
}
