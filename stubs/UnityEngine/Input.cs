// Stand-in for the Unity engine: input, with no device attached (keys, buttons and axes read released and zero; touches only as the host sets them).
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static float GetAxis(string axisName) => 0;
        // As on a phone, the pointer follows the first touch.
        public static Vector3 mousePosition => touches.Length > 0 ? (Vector3)touches[0].position : Vector3.zero;
        /// <summary>Touches the host simulates (none by default).</summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => index < touches.Length ? touches[index] : throw new ArgumentException("No touch " + index + ".");
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode
    {
        A, D, Escape,
    }
}
