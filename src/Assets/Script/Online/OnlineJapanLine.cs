/*
 * Each frame, this resizes and moves a line object to follow a target. Start saves the line's
 * local position and scale. Update then changes the x scale and one position axis from the
 * target's local position, depending on StateType.
 */
using UnityEngine;

public class OnlineJapanLine : MonoBehaviour {

    public enum STATE_TYPE
    {
        UP,
        BOTTOM,
        LEFT,
        RIGHT,
    }
    public STATE_TYPE StateType;

    [SerializeField]
    GameObject obj = null;

    [SerializeField]
    GameObject target = null;

    Vector3 pos = Vector3.zero;
    Vector3 scale = Vector3.zero;

    private void Start()
    {
        pos = obj.transform.localPosition;
        scale = obj.transform.localScale;
    }

    private void Update()
    {
        if (StateType == STATE_TYPE.UP)
        {
            // When the target is at y 0, the scale is 1. At y 122.5 it is 0.5. At y 245 it is 0.
            scale.x = 1.0f - target.transform.localPosition.y / 245.0f;
            pos.x = target.transform.localPosition.x;
        }

        if (StateType == STATE_TYPE.BOTTOM)
        {
            scale.x = 1.0f - target.transform.localPosition.y / -245.0f;
            pos.x = target.transform.localPosition.x;
        }

        if (StateType == STATE_TYPE.LEFT)
        {
            scale.x = 1.0f - target.transform.localPosition.x / -295.0f;
            pos.y = target.transform.localPosition.y;
        }
        
        if (StateType == STATE_TYPE.RIGHT)
        {
            scale.x = 1.0f - target.transform.localPosition.x / 295.0f;
            pos.y = target.transform.localPosition.y;
        }

        // This keeps the scale from going below zero once the target moves past 245 or 295.
        if(scale.x <= 0.0f)
        {
            scale.x = 0.0f;
        }

        // All other position and scale values keep what Start saved.
        obj.transform.localPosition = pos;
        obj.transform.localScale = scale;
    }
}
