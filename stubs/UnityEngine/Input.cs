// Stand-in for UnityEngine.Input: the phone's touch (as mouse button 0) and keys, set by the host or a test through SetTouch/TapKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 position;
        static bool button;
        static int downFrame = -1;
        static int upFrame = -1;
        static readonly Dictionary<KeyCode, int> tapped = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get { return position; } }

        /// <summary>
        /// Only button 0 exists here, so buttons 1 and 2 always read false, while Unity reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Input.button; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Input.button && downFrame == Time.frameCount; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && !Input.button && upFrame == Time.frameCount; }

        public static bool GetKeyDown(KeyCode key) { return tapped.TryGetValue(key, out int f) && f == Time.frameCount; }

        public static bool GetKeyUp(KeyCode key) { return tapped.TryGetValue(key, out int f) && f == Time.frameCount; }

        // The frame the host's input belongs to: the next one to run.
        static int NextFrame { get { return Engine.inStep ? Time.frameCount + 1 : Time.frameCount; } }

        public static void SetTouch(Vector3 screenPosition, bool down)
        {
            position = screenPosition;
            if (down && !button)
                downFrame = NextFrame;
            if (!down && button)
                upFrame = NextFrame;
            button = down;
        }

        public static void TapKey(KeyCode key)
        {
            tapped[key] = NextFrame;
        }

        internal static void Reset()
        {
            position = Vector3.zero;
            button = false;
            downFrame = upFrame = -1;
            tapped.Clear();
        }
    }
}
