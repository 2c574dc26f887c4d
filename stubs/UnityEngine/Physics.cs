// Stand-in for UnityEngine's physics: Rigidbody moves by its velocity each fixed step (gravity, drag, forces, constraints);
// colliders are plain state; contacts come from the player's script (StandIn.PhysicsEvents), and a raycast hits the collider
// of the object under the player's finger.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        private Vector3 mPushVelocity, mPushAngular;   // what AddForce/AddTorque added since the last step

        public Vector3 velocity { get; set; }
        /// <summary>Radians per second about the world axes.</summary>
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public Rigidbody() { Engine.PhysicsStep += Step; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) mPushVelocity += VelocityChange(force, mode);
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) mPushAngular += VelocityChange(torque, mode);
        }
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }

        /// <summary>The change a push makes by the next step: Force and Acceleration act over one step (the mass and the
        /// inertia are one: nothing sets them, and there is no collider geometry to compute the inertia from).</summary>
        private static Vector3 VelocityChange(Vector3 f, ForceMode mode)
        {
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : f;
        }

        /// <summary>One fixed step: pushes and gravity, drag, the constraints, then the move.</summary>
        private void Step()
        {
            if (mDestroyed) { Engine.PhysicsStep -= Step; return; }
            if (mGameObject == null || !mGameObject.mInScene || !mGameObject.activeInHierarchy) return;
            Vector3 v = velocity + mPushVelocity, w = angularVelocity + mPushAngular;
            mPushVelocity = mPushAngular = Vector3.zero;
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;

            v += Physics.gravity * dt;
            v *= Mathf.Max(0f, 1f - drag * dt);
            w *= Mathf.Max(0f, 1f - 0.05f * dt);     // Unity's default angular drag
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;

            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            v = PhysicsEvents.Rest(this, v);
            velocity = v;
            angularVelocity = w;

            Transform t = transform;
            t.position += v * dt;
            float degrees = w.magnitude * dt * Mathf.Rad2Deg;
            if (degrees > 0f) t.rotation = Quaternion.AngleAxis(degrees, w.normalized) * t.rotation;
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>The enabled collider of the object under the player's finger, if its layer is in the mask.</summary>
        internal static Collider TouchedCollider(int layerMask)
        {
            GameObject g = PlayerInput.TouchedObject;
            if (g == null || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) return null;
            Collider c = g.GetComponent<Collider>();
            return c != null && c.enabled ? c : null;
        }

        internal static bool Hit(Collider c, Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (c == null) return false;
            Vector3 p = c.transform.position;
            hitInfo = new RaycastHit { collider = c, point = p, distance = Vector3.Distance(ray.origin, p) };
            return true;
        }

        // the forms without a layer mask hit whatever collider is under the finger
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, AllLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, AllLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Hit(TouchedCollider(layerMask), ray, out hitInfo);
        }
    }

    public struct Ray
    {
        private Vector3 mOrigin, mDirection;
        public Ray(Vector3 origin, Vector3 direction) { mOrigin = origin; mDirection = direction.normalized; }
        public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
    }

    /// <summary>Where a raycast hit: the collider, and its object's position as the point.</summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other body and where they touch.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public float dynamicFriction { get; set; } = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>True when the player's finger is on this collider's object.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Hit(Physics.TouchedCollider(Physics.AllLayers) == this ? this : null, ray, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
        public float height { get; set; } = 2f;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    /// <summary>Layers by name: Unity's built-in ones, and the project's own numbered from 8 as they are first asked for.</summary>
    public struct LayerMask
    {
        private static readonly System.Collections.Generic.List<string> sNames = new System.Collections.Generic.List<string>
        { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = sNames.IndexOf(layerName);
            if (i >= 0) return i;
            if (sNames.Count >= 32) return -1;
            sNames.Add(layerName);
            return sNames.Count - 1;
        }
    }
}
