// Stand-in for Unity's Input and KeyCode (UnityEngine), written for this project: not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    // A key or button released by PressKeyUp/PressMouseButtonUp reads as released during the
    // whole of the next frame, then no more. PlayerLoop calls BeginFrame and EndFrame.
    public static class Input
    {
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly HashSet<int> queuedButtons = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        public static void PressKeyUp(KeyCode key)
        {
            queuedKeys.Add(key);
        }

        public static void PressMouseButtonUp(int button)
        {
            queuedButtons.Add(button);
        }

        internal static void BeginFrame()
        {
            keysUp.Clear();
            keysUp.UnionWith(queuedKeys);
            queuedKeys.Clear();
            buttonsUp.Clear();
            buttonsUp.UnionWith(queuedButtons);
            queuedButtons.Clear();
        }

        internal static void EndFrame()
        {
            keysUp.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            queuedKeys.Clear();
            queuedButtons.Clear();
            EndFrame();
        }
    }
}
