/*
 * Names abstract player input actions such as Attack, Submit and Pause, which PInput.GetInputDown
 * queries.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Bralerix
{
    public enum PAction
    {
        Attack,
        ReachDown,
        StopSprint,
        Action3,
        Menu,
        Pause,
        Submit,
        Cancel,
        Screenshot
    }
}
