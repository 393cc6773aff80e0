// Stand-in for the Unity engine (UnityEngine): Input, Touch, KeyCode; the host sets what is pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsUp = new HashSet<string>();
        static bool mouseDown;
        static Vector3 mouse;
        static Touch[] current = new Touch[0];

        public static bool simulateMouseWithTouches { get; set; }

        /// <summary>
        /// Returns the set value at once and 0 for an unknown name; Unity smooths keyboard axes and
        /// throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Only button 0 can be down here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        // Host side.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetKeyUp(KeyCode key) { keysUp.Add(key); }
        // Held until released; the release is seen for one frame.
        public static void SetButton(string buttonName, bool down) { if (down) buttons.Add(buttonName); else if (buttons.Remove(buttonName)) buttonsUp.Add(buttonName); }
        public static void SetMouse(bool down, Vector3 position) { mouseDown = down; mouse = position; }
        public static void SetTouches(params Touch[] list) { current = list == null ? new Touch[0] : (Touch[])list.Clone(); }

        // Called by Host.Frame at the end of each frame: one-frame states end.
        internal static void EndFrame() { keysUp.Clear(); buttonsUp.Clear(); }

        // Called by Host.Reset: nothing is pressed.
        internal static void Clear() { axes.Clear(); buttons.Clear(); EndFrame(); mouseDown = false; mouse = Vector3.zero; current = new Touch[0]; }
    }
}
