// Stands in for the Unity engine's UI, events and event system, plainly.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveAllListeners() => _calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // Stand-in: the host clicks a button through here; only an active, enabled one takes the click.
        public static bool Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (button == null || !button.isActiveAndEnabled) return false;
            button.onClick.Invoke();
            return true;
        }
    }
}
