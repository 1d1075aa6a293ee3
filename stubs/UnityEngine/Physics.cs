// Stand-in for the Unity engine's physics: rigidbodies that move and turn by their velocities, box
// colliders, ray casts and layers. There is no collision response; contacts are reported by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        const float FixedStep = 0.02f;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public float mass = 1;
        public float maxAngularVelocity = 7;

        /// <summary>The change in velocity over one fixed step.</summary>
        static Vector3 Change(Vector3 amount, ForceMode mode, float mass)
        {
            // Unlike Unity, which gathers forces and applies them at the next physics step using
            // Time.fixedDeltaTime, this stub changes velocity at once and always uses a fixed step
            // of 0.02 seconds.
            return (mode == ForceMode.Force ? amount / mass : amount) * FixedStep;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode, mass);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // In Force mode the torque is divided by mass here, whereas Unity divides it by the
            // body's inertia tensor.
            angularVelocity += Change(transform.rotation * torque, mode, mass);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }
    }

    /// <summary>A collider's shape is the unit box of its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "Ground", 8 }, { "PrefabWorld", 9 }
        };

        public static int NameToLayer(string layerName)
        {
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest box of an enabled collider, on an active object in the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Transform t = c.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin);
                Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                // Starting near at 0 reports a box that contains the ray's origin as a hit at
                // distance 0. Unity's Raycast does not detect colliders that contain the origin.
                float near = 0, far = best;
                if (Slab(o.x, d.x, ref near, ref far) && Slab(o.y, d.y, ref near, ref far) && Slab(o.z, d.z, ref near, ref far))
                {
                    best = near;
                    hitInfo.collider = c;
                    hitInfo.distance = near;
                    hitInfo.point = ray.origin + ray.direction * near;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, ref float near, ref float far)
        {
            if (Mathf.Abs(direction) < 1e-8f)
            {
                return origin >= -0.5f && origin <= 0.5f;
            }
            float a = (-0.5f - origin) / direction;
            float b = (0.5f - origin) / direction;
            near = Mathf.Max(near, Mathf.Min(a, b));
            far = Mathf.Min(far, Mathf.Max(a, b));
            return near <= far;
        }
    }
}
