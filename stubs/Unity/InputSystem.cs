// Stand-in for Unity's Input System package: actions bound to keyboard keys, the left mouse
// button and the mouse delta, read from Engine.keys and Engine.mouseDelta.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction
    {
        static readonly List<InputAction> live = new List<InputAction>();
        readonly List<string> bindings = new List<string>();
        readonly Dictionary<string, string> parts = new Dictionary<string, string>();
        bool enabled, pressed;

        public bool triggered { get; private set; }
        public event Action<CallbackContext> performed;

        /// <summary>
        /// The name and type are dropped, so every action raises performed only when a binding goes
        /// from released to held; Unity keeps both and, for Value actions, also performs on each
        /// change of value.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            if (binding != null) bindings.Add(binding);
        }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            live.Add(this);
        }

        public void Disable()
        {
            enabled = pressed = triggered = false;
            live.Remove(this);
        }

        static bool Held(string path)
        {
            if (path == "<Mouse>/leftButton") return Engine.keys.Contains(KeyCode.Mouse0);
            return path.StartsWith("<Keyboard>/") && Enum.TryParse(path.Substring(11), true, out KeyCode key) && Engine.keys.Contains(key);
        }

        float Part(string part) => parts.TryGetValue(part, out var path) && Held(path) ? 1f : 0f;

        public TValue ReadValue<TValue>() where TValue : struct
        {
            var value = Vector2.zero;
            if (enabled && bindings.Contains("<Mouse>/delta")) value = Engine.mouseDelta;
            else if (enabled) value = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
            if (value.magnitude > 1 && parts.Count > 0) value = value.normalized;
            // Only Vector2 works: any other TValue makes this cast throw InvalidCastException,
            // while Unity reads whatever value type the bindings give.
            return (TValue)(object)value;
        }

        public bool IsPressed() => enabled && (bindings.Any(Held) || parts.Values.Any(Held));
        public bool WasPressedThisFrame() => triggered;

        internal static void UpdateAll()
        {
            foreach (var action in live.ToArray())
            {
                bool now = action.IsPressed();
                action.triggered = now && !action.pressed;
                action.pressed = now;
                if (!action.triggered) continue;
                try { action.performed?.Invoke(new CallbackContext()); }
                catch (Exception e) { Engine.Report(e); }
            }
        }

        public struct CallbackContext { }

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }

            public CompositeSyntax With(string name, string binding)
            {
                action.parts[name] = binding;
                return this;
            }
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }
        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action };
    }
}
