/*
 * Defines the app and event enums and a singleton App whose Pause and Unpause set Time.timeScale
 * to 0 or 1, which stops anything driven by scaled delta time.
 */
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


    public class App : MonoBehaviour
    {
        // SINGLETON
        public static App Instance;

        // PUBLIC
        public void Pause()
        {
            Time.timeScale = 0;
        }

        public void Unpause()
        {
            Time.timeScale = 1;
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            // Each Awake overwrites Instance, so the last App to wake is the one returned by
            // App.Instance.
            Instance = this;
        }
    }
}
