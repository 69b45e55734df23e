// Stand-in for UnityEngine's Input: mouse, touch and keys as the host sets them; presses and releases last one frame, holds until released.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> msButtonsHeld = new HashSet<int>();
        static readonly HashSet<int> msButtonsFrame = new HashSet<int>();
        static readonly HashSet<KeyCode> msKeysFrame = new HashSet<KeyCode>();
        static readonly HashSet<int> msButtonsDown = new HashSet<int>();
        static readonly HashSet<int> msButtonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> msKeysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> msKeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> msKeysUp = new HashSet<KeyCode>();
        static readonly List<Touch> msTouches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        /// <summary>
        /// Both answers are fixed here: touch is never supported and a mouse is always present,
        /// whereas Unity reports what the device has.
        /// </summary>
        public static bool touchSupported { get { return false; } }
        public static bool mousePresent { get { return true; } }
        public static string inputString { get; private set; } = "";

        public static bool GetMouseButton(int button) { return msButtonsHeld.Contains(button) || msButtonsFrame.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return msButtonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return msButtonsUp.Contains(button); }

        public static bool GetKey(KeyCode key) { return msKeysHeld.Contains(key) || msKeysFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return msKeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return msKeysUp.Contains(key); }
        /// <summary>
        /// Every lookup by name gives false or 0 here, whatever the name. Unity reads the named key
        /// or Input Manager axis and throws on an unknown name.
        /// </summary>
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static float GetAxisRaw(string name) { return 0f; }

        public static bool anyKey { get { return msKeysHeld.Count + msKeysFrame.Count + msButtonsHeld.Count + msButtonsFrame.Count > 0; } }
        public static bool anyKeyDown { get { return msKeysDown.Count > 0 || msButtonsDown.Count > 0; } }

        public static int touchCount { get { return msTouches.Count; } }
        public static Touch GetTouch(int index) { return msTouches[index]; }
        public static Touch[] touches { get { return msTouches.ToArray(); } }

        // ---- set by the host or a test ----

        public static void SetMouse(Vector3 position) { mousePosition = position; }

        /// <summary>Moves the mouse and, for this frame only, presses (down) or releases (up) a button.</summary>
        public static void SetMouse(Vector3 position, int button, bool down)
        {
            mousePosition = position;
            if (down)
            {
                msButtonsDown.Add(button);
                msButtonsFrame.Add(button);
            }
            else msButtonsUp.Add(button);
        }

        /// <summary>Holds a button down across frames until released with false.</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (held) msButtonsHeld.Add(button);
            else msButtonsHeld.Remove(button);
        }

        public static void SetMouseScroll(Vector2 delta) { mouseScrollDelta = delta; }

        /// <summary>A key press during this frame.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            msKeysDown.Add(key);
            msKeysFrame.Add(key);
        }

        /// <summary>A key release during this frame.</summary>
        public static void SetKeyUp(KeyCode key) { msKeysUp.Add(key); }

        /// <summary>Holds a key down across frames until released with false.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) msKeysHeld.Add(key);
            else msKeysHeld.Remove(key);
        }

        public static void SetInputString(string text) { inputString = text ?? ""; }

        public static void SetTouches(params Touch[] touches)
        {
            msTouches.Clear();
            if (touches != null) msTouches.AddRange(touches);
        }

        /// <summary>End of a frame: presses and releases are over; held keys and buttons and the mouse position stay.</summary>
        internal static void EndFrame()
        {
            msButtonsFrame.Clear();
            msKeysFrame.Clear();
            msButtonsDown.Clear();
            msButtonsUp.Clear();
            msKeysDown.Clear();
            msKeysUp.Clear();
            msTouches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < msTouches.Count; i++)
            {
                Touch t = msTouches[i];
                if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; }
                msTouches[i] = t;
            }
            mouseScrollDelta = Vector2.zero;
            inputString = "";
        }

        internal static void Reset()
        {
            EndFrame();
            msButtonsHeld.Clear();
            msKeysHeld.Clear();
            msTouches.Clear();
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
