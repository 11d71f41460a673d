// A plain stand-in for the Unity engine: keyboard, mouse, cursor and the input system's actions, fed by
// the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static Vector2 mouse;

        internal static IEnumerable<KeyCode> KeysDown => down;

        /// <summary>The host puts a key down; it counts as pressed on the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void ReleaseKey(KeyCode key) => held.Remove(key);

        /// <summary>The host moves the mouse; the move is read on the next frame.</summary>
        public static void MoveMouse(float x, float y) => mouse = new Vector2(x, y);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
            "Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
            _ => throw new ArgumentException($"Input axis {axisName} is not set up."),
        };

        public static float GetAxis(string axisName) => axisName switch
        {
            "Mouse X" => mouse.x,
            "Mouse Y" => mouse.y,
            _ => GetAxisRaw(axisName),
        };

        internal static void EndFrame()
        {
            down.Clear();
            mouse = Vector2.zero;
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            InputSystem.InputAction.enabledActions.Clear();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Cursor.texture = null;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public enum CursorMode
    {
        Auto
    }

    /// <summary>A blank placeholder for an image: it has only a name.</summary>
    public class Texture2D
    {
        public string name;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;

        /// <summary>The texture last set, for the host to show; null is the system's cursor.</summary>
        public static Texture2D texture { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    namespace InputSystem
    {
        /// <summary>An action bound to one key, such as "&lt;Keyboard&gt;/e".</summary>
        public class InputAction
        {
            internal static readonly List<InputAction> enabledActions = new List<InputAction>();
            private readonly KeyCode key;

            public event Action<CallbackContext> performed;

            public InputAction(string name = null, string binding = null)
            {
                key = Enum.Parse<KeyCode>(binding.Substring(binding.LastIndexOf('/') + 1), true);
            }

            public void Enable()
            {
                if (!enabledActions.Contains(this)) enabledActions.Add(this);
            }

            public void Disable() => enabledActions.Remove(this);

            public string GetBindingDisplayString() => key.ToString();

            /// <summary>Each enabled action bound to a key that went down is performed; what a callback throws is logged.</summary>
            internal static void Fire(IEnumerable<KeyCode> keys)
            {
                foreach (var action in enabledActions.Where(a => keys.Contains(a.key)).ToList())
                    foreach (var callback in action.performed?.GetInvocationList() ?? Array.Empty<Delegate>())
                    {
                        try { ((Action<CallbackContext>)callback)(new CallbackContext()); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
            }

            public struct CallbackContext
            {
            }
        }
    }
}
