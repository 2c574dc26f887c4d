// Stand-in for UnityEngine.Input: keys and touches as the player's script presses them (one frame down, the next up).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> sTouches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
        public static int touchCount { get { return sTouches.Count; } }
        public static Touch[] touches { get { return sTouches.ToArray(); } }

        internal static void EndFrame() { sKeysDown.Clear(); }
        internal static void Reset() { sKeysDown.Clear(); sTouches.Clear(); StandIn.PlayerInput.Reset(); }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The player's hand on the device: keys for one frame, and a finger on an object (its collider is what a raycast hits).</summary>
    public static class PlayerInput
    {
        /// <summary>The object under the finger while a touch lasts; raycasts hit its collider.</summary>
        public static GameObject TouchedObject { get; private set; }

        public static void PressKey(KeyCode key) { Input.sKeysDown.Add(key); }

        /// <summary>Sets this frame's touch (one finger), or none.</summary>
        public static void SetTouch(GameObject target, Vector2 position, TouchPhase phase)
        {
            TouchedObject = target;
            Input.sTouches.Clear();
            Input.sTouches.Add(new Touch { position = position, phase = phase });
        }
        public static void ClearTouch() { Input.sTouches.Clear(); TouchedObject = null; }
        internal static void Reset() { TouchedObject = null; }
    }
}
