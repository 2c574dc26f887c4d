// Stand-in for the contacts Unity's physics would raise: the player's `trigger Name Tag [Enter|Stay|Exit]` and
// `collide Name Tag [Enter|Stay|Exit]` commands send the trigger or collision messages to both objects; a body's
// collision with a scene collider that has no Rigidbody lasts until its Exit (the body rests on it).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class PhysicsEvents
    {
        /// <summary>
        /// Raises OnTrigger{phase}(Collider) or OnCollision{phase}(Collision) between <paramref name="target"/> and an active
        /// object tagged <paramref name="tag"/> (the first found; given a BoxCollider if it has none), or else a blank object
        /// of that name and tag made for the contact and destroyed at the end of the frame. Phase: Enter, Stay or Exit.
        /// </summary>
        public static void Raise(GameObject target, string tag, bool collision, string phase = "Enter")
        {
            GameObject other = GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(g => g != target);
            bool made = other == null;
            if (made)
            {
                other = new GameObject(tag) { tag = tag };
                other.transform.position = target.transform.position;
                Object.Destroy(other);
            }
            Collider otherCol = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
            Collider targetCol = target.GetComponent<Collider>() ?? target.AddComponent<BoxCollider>();

            if (!collision)
            {
                target.SendMessage("OnTrigger" + phase, otherCol, SendMessageOptions.DontRequireReceiver);
                other.SendMessage("OnTrigger" + phase, targetCol, SendMessageOptions.DontRequireReceiver);
                return;
            }
            // they touch where the moving body is: the other one if it has a Rigidbody, else the target
            Rigidbody targetRb = targetCol.attachedRigidbody, otherRb = otherCol.attachedRigidbody;
            Vector3 point = otherRb != null ? other.transform.position : target.transform.position;
            Vector3 normal = (target.transform.position - other.transform.position).normalized;
            Vector3 relative = (targetRb != null ? targetRb.velocity : Vector3.zero) - (otherRb != null ? otherRb.velocity : Vector3.zero);
            target.SendMessage("OnCollision" + phase, Make(otherCol, point, normal, relative), SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnCollision" + phase, Make(targetCol, point, -normal, -relative), SendMessageOptions.DontRequireReceiver);

            // a body that touches a scene collider without a Rigidbody (the desk, the floor) stays on it until Exit:
            // OnCollisionStay every step, and it no longer moves down into it (no geometry here: it rests on it)
            Collider bodyCol = targetRb != null ? targetCol : otherCol, staticCol = targetRb != null ? otherCol : targetCol;
            if (phase != "Stay") sResting.RemoveAll(c => c.Key == bodyCol && c.Value == staticCol);
            if (phase == "Enter" && !made && (targetRb == null) != (otherRb == null))
                sResting.Add(new KeyValuePair<Collider, Collider>(bodyCol, staticCol));
        }

        private static readonly List<KeyValuePair<Collider, Collider>> sResting = new List<KeyValuePair<Collider, Collider>>();

        /// <summary>One fixed step of a body's resting contacts (Rigidbody.Step): Stay messages, and the velocity down into them removed.</summary>
        internal static Vector3 Rest(Rigidbody body, Vector3 v)
        {
            sResting.RemoveAll(c => !c.Key || !c.Value);
            Vector3 up = Physics.gravity == Vector3.zero ? Vector3.up : -Physics.gravity.normalized;
            foreach (var c in sResting.Where(c => c.Key.attachedRigidbody == body && c.Value.gameObject.activeInHierarchy).ToArray())
            {
                if (Vector3.Dot(v, up) < 0f) v -= up * Vector3.Dot(v, up);
                body.velocity = v;
                c.Key.gameObject.SendMessage("OnCollisionStay", Make(c.Value, body.position, up, v), SendMessageOptions.DontRequireReceiver);
                c.Value.gameObject.SendMessage("OnCollisionStay", Make(c.Key, body.position, -up, -v), SendMessageOptions.DontRequireReceiver);
                v = body.velocity;
            }
            return v;
        }

        private static Collision Make(Collider otherCol, Vector3 point, Vector3 normal, Vector3 relative)
        {
            return new Collision
            {
                collider = otherCol,
                rigidbody = otherCol.attachedRigidbody,
                relativeVelocity = relative,
                contacts = new[] { new ContactPoint { point = point, normal = normal } },
            };
        }
    }
}
