using UnityEngine;

namespace Bralerix
{
    public static class PInput
    {
        // DATA
        public static float DeadzoneLeft = 0.3f;

        // Bindings, indexed by PAction.
        private static readonly KeyCode[] s_keys =
        {
            KeyCode.Z, KeyCode.X, KeyCode.LeftShift, KeyCode.C, KeyCode.Escape,
            KeyCode.P, KeyCode.Return, KeyCode.Backspace, KeyCode.F12
        };
        private static readonly GamepadButton[] s_buttons =
        {
            GamepadButton.X, GamepadButton.A, GamepadButton.LeftBumper, GamepadButton.Y, GamepadButton.Back,
            GamepadButton.Start, GamepadButton.A, GamepadButton.B, GamepadButton.RightStick
        };

        // PROPERTIES
        public static bool IsUsingGamepad { get; private set; }

        // PUBLIC
        public static bool GetInput(PAction action)
        {
            return Read(action, Input.GetKey);
        }

        public static bool GetInputDown(PAction action)
        {
            return Read(action, Input.GetKeyDown);
        }

        public static Vector3 GetWorldMove()
        {
            Vector3 stick = new Vector3(Input.GetAxisRaw("LeftStickX"), 0, Input.GetAxisRaw("LeftStickY"));
            if (stick.magnitude > DeadzoneLeft)
            {
                IsUsingGamepad = true;
                return Vector3.ClampMagnitude(stick, 1);
            }

            Vector3 arrows = new Vector3(Axis(KeyCode.RightArrow, KeyCode.LeftArrow), 0, Axis(KeyCode.UpArrow, KeyCode.DownArrow));
            if (arrows.sqrMagnitude > 0)
            {
                IsUsingGamepad = false;
            }
            return Vector3.ClampMagnitude(arrows, 1);
        }

        // PRIVATE
        private static bool Read(PAction action, System.Func<KeyCode, bool> read)
        {
            // GamepadButton starts with None, so A is JoystickButton0.
            if (read(KeyCode.JoystickButton0 + ((int)s_buttons[(int)action] - 1)))
            {
                IsUsingGamepad = true;
                return true;
            }
            if (read(s_keys[(int)action]))
            {
                IsUsingGamepad = false;
                return true;
            }
            return false;
        }

        private static float Axis(KeyCode positive, KeyCode negative)
        {
            return (Input.GetKey(positive) ? 1 : 0) - (Input.GetKey(negative) ? 1 : 0);
        }
    }
}
