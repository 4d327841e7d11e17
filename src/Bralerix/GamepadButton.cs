/*
 * Names gamepad buttons, with None meaning no button is involved.
 */
using UnityEngine;

namespace Bralerix
{
    public enum GamepadButton
    {
        None,
        A,
        B,
        X,
        Y,
        LeftBumper,
        RightBumper,
        LeftStick,
        RightStick,
        Back,
        Start
    }
}
