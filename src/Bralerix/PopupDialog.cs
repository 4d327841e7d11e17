using UnityEngine;
using UnityEngine.UI;

namespace Bralerix
{
    public class PopupDialog : MonoBehaviour
    {
        // SINGLETON
        private static PopupDialog s_instance;

        // COMPONENTS
        public GameObject _panel;
        public Text _title;
        public Text _message;
        public Button _option1;
        public Text _option1Label;
        public Button _option2;
        public Text _option2Label;

        // DATA
        // Starts far enough back that frameCount - LastOpenFrame begins at 3 or more.
        public static int LastOpenFrame = -3;

        // PUBLIC
        public static void OpenOneOption(string title, string message, string option, System.Action action)
        {
            OpenTwoOptions(title, message, option, action, null, null);
        }

        public static void OpenTwoOptions(string title, string message, string option1, System.Action action1, string option2, System.Action action2)
        {
            PopupDialog dialog = s_instance;
            dialog._title.text = title;
            dialog._message.text = message;
            dialog.SetOption(dialog._option1, dialog._option1Label, option1, action1);
            dialog.SetOption(dialog._option2, dialog._option2Label, option2, action2);
            dialog._panel.SetActive(true);
            LastOpenFrame = Time.frameCount;
        }

        public static void Close()
        {
            LastOpenFrame = Time.frameCount;
            s_instance._panel.SetActive(false);
        }

        // PRIVATE
        private void SetOption(Button button, Text label, string option, System.Action action)
        {
            button.gameObject.SetActive(option != null);
            label.text = option;
            button.onClick.RemoveAllListeners();
            // Close first: an action may open the next dialog.
            button.onClick.AddListener(() => { Close(); action?.Invoke(); });
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            s_instance = this;
            _panel.SetActive(false);
        }

        protected void Update()
        {
            if (_panel.activeSelf)
            {
                LastOpenFrame = Time.frameCount;
            }
        }
    }
}
