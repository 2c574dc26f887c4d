// Stand-in for 2D Toolkit's tk2dCamera: the native resolution (the screen's) and the Unity camera it drives, set so that one
// world unit is one native pixel.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    public int nativeResolutionHeight = Screen.height;

    /// <summary>The camera on this object: orthographic, half the native height tall.</summary>
    public Camera ScreenCamera
    {
        get
        {
            Camera c = GetComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = nativeResolutionHeight * 0.5f;
            return c;
        }
    }

    private void Awake() { _ = ScreenCamera; }
}
