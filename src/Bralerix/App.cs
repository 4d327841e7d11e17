using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace Bralerix
{
    public enum AppState
    {
        Title,
        Gameplay
    }


    public enum EventType
    {
        None,
        Pause,
        Unpause
    }
}
