// Stand-in for UnityEngine.UI.ScrollRect: a state holder (the list does not scroll by itself here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get; set; }

        /// <summary>Stops the inertia of the list.</summary>
        public void StopMovement() { velocity = Vector2.zero; }
    }
}
