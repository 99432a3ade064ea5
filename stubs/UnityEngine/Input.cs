// Stand-in for the Unity engine: the input of one frame, set by the host and cleared after the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, F3, F4 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public int fingerId;
    }

    public static class Input
    {
        /// <summary>Keys pressed this frame: held and down alike.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtons = new HashSet<int>();
        public static float scrollWheel;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButton(int button) => mouseButtons.Contains(button);
        /// <summary>
        /// Every axis but "Mouse ScrollWheel" reads 0 in this stub, whereas Unity reads the axes
        /// set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        internal static void Clear()
        {
            keys.Clear();
            mouseButtons.Clear();
            scrollWheel = 0;
            touches = new Touch[0];
        }
    }
}
