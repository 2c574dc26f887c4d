// Stand-in for 2D Toolkit's tk2dButton: when a tap ends on its object it sends its message to its target object, as the
// real button does; its press look (sprites, scaling) is kept as settings only.
using UnityEngine;
using UnityEngine.StandIn;

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = "";
    public string buttonDownSprite = "";
    public string buttonUpSprite = "";
    public string buttonPressedSprite = "";
    public float targetScale = 1.1f;
    public float scaleTime = 0.05f;
    public float pressedWaitTime = 0.3f;

    /// <summary>Takes the sprite names set above (the look of a press is not drawn here).</summary>
    public void UpdateSpriteIds() { }

    private void Update()
    {
        if (PlayerInput.TouchedObject != gameObject || targetObject == null || string.IsNullOrEmpty(messageName)) return;
        foreach (Touch t in Input.touches)
            if (t.phase == TouchPhase.Ended) { targetObject.SendMessage(messageName); return; }
    }
}
