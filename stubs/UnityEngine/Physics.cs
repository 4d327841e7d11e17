// Stands in for the Unity engine's physics, plainly: boxes without rotation, velocity and gravity,
// trigger and collision messages between overlapping colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's PhysicMaterial sets friction, but the stub never reads material, so every collider
    /// gets the fixed FRICTION.
    /// </summary>
    public class PhysicMaterial : Object
    {
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(scale, center);
            Vector3 half = Vector3.Scale(scale, size) / 2;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            return (middle - half, middle + half);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// Mass is ignored here, as if every body weighed 1. Unity divides a force or impulse by
        /// the body's mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocity += torque * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class LayerMask
    {
        private static readonly string[] s_names = new string[32];

        public static int NameToLayer(string layerName) => System.Array.IndexOf(s_names, layerName);

        // Stand-in: the host names the layers, as the project's settings would.
        public static void SetLayerName(int layer, string layerName) => s_names[layer] = layerName;
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed here, unlike Unity, where Physics.gravity can be set.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        private const float FRICTION = 10f;

        private static HashSet<(Collider, Collider)> s_triggers = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            s_triggers.Clear();
            s_contacts.Clear();
        }

        internal static void Step(float deltaTime)
        {
            var objects = EngineLoop.s_objects.Where(go => go.activeInHierarchy).ToArray();
            foreach (Rigidbody body in objects.SelectMany(go => go._components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * deltaTime;
                body.transform.position += body.velocity * deltaTime;
                body.transform.Rotate(body.angularVelocity * deltaTime, Space.World);
            }

            var colliders = objects.SelectMany(go => go._components.OfType<BoxCollider>()).Where(c => c.enabled).ToArray();
            var triggers = new HashSet<(Collider, Collider)>();
            var contacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (a.gameObject == b.gameObject || (bodyA != null && bodyA == bodyB)) continue;
                    // Trigger pairs are reported even when neither collider has a Rigidbody,
                    // unlike Unity, which needs one on at least one side.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(a, b, out _)) triggers.Add((a, b));
                    }
                    else if (Moving(bodyA) || Moving(bodyB))
                    {
                        if (Moving(bodyA) ? PushOut(a, b, bodyA, deltaTime) : PushOut(b, a, bodyB, deltaTime)) contacts.Add((a, b));
                    }
                }
            }

            foreach (var (a, b) in triggers)
            {
                string message = s_triggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                EngineLoop.SendToObject(a.gameObject, message, b);
                EngineLoop.SendToObject(b.gameObject, message, a);
            }
            foreach (var (a, b) in s_triggers.Where(pair => !triggers.Contains(pair)))
            {
                EngineLoop.SendToObject(a.gameObject, "OnTriggerExit", b);
                EngineLoop.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and OnCollisionExit.
            foreach (var (a, b) in contacts.Where(pair => !s_contacts.Contains(pair)))
            {
                EngineLoop.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                EngineLoop.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
            }
            s_triggers = triggers;
            s_contacts = contacts;
        }

        private static bool Moving(Rigidbody body) => body != null && !body.isKinematic;

        // Penetration along each axis; all positive means the boxes overlap.
        private static bool Overlap(BoxCollider a, BoxCollider b, out Vector3 depth)
        {
            var (minA, maxA) = a.Bounds();
            var (minB, maxB) = b.Bounds();
            depth = new Vector3(
                Mathf.Min(maxA.x - minB.x, maxB.x - minA.x),
                Mathf.Min(maxA.y - minB.y, maxB.y - minA.y),
                Mathf.Min(maxA.z - minB.z, maxB.z - minA.z));
            return depth.x > 0 && depth.y > 0 && depth.z > 0;
        }

        // Moves the body out along the shallowest axis and stops it along that axis; friction slows
        // the rest of its motion while it touches.
        private static bool PushOut(BoxCollider moving, BoxCollider other, Rigidbody body, float deltaTime)
        {
            if (!Overlap(moving, other, out Vector3 depth)) return false;
            var (minA, maxA) = moving.Bounds();
            var (minB, maxB) = other.Bounds();
            Vector3 away = (minA + maxA) - (minB + maxB);
            Vector3 axis = depth.x < depth.y && depth.x < depth.z ? Vector3.right : depth.y < depth.z ? Vector3.up : Vector3.forward;
            float push = Vector3.Dot(depth, axis) * (Vector3.Dot(away, axis) < 0 ? -1 : 1);
            body.transform.position += axis * push;
            Vector3 along = axis * Vector3.Dot(body.velocity, axis);
            body.velocity = (body.velocity - along) * Mathf.Max(0, 1 - FRICTION * deltaTime);
            body.angularVelocity *= Mathf.Max(0, 1 - FRICTION * deltaTime);
            return true;
        }
    }
}
