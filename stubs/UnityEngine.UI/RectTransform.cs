// Stand-in for UnityEngine.RectTransform (uGUI's transform): anchors, pivot and size; its rect is worked out from the parent's.
namespace UnityEngine
{
    /// <summary>Added to an object (AddComponent, or by a UI component's RequireComponent) it takes the place of the plain Transform.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>The rectangle in local space, around the pivot: sizeDelta plus the part of the parent's size the anchors span
        /// (a canvas at the root spans the screen).</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p)
                {
                    Vector2 ps = p.rect.size;
                    size += new Vector2((anchorMax.x - anchorMin.x) * ps.x, (anchorMax.y - anchorMin.y) * ps.y);
                }
                else if (GetComponent<Canvas>() != null) size = new Vector2(Screen.width, Screen.height);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
