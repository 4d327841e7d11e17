/*
 * Shows a level-start banner that names the level, can mark it as the final stage, and each frame
 * swaps which control instructions are visible. Awake hides it, so it stays off until Show is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using Bralerix;

namespace Prototype
{
    public class HudLevel : MonoBehaviour
    {
        public Text _levelName;
        public Text _finalStage;
        public Text _instructionsGamepad;
        public Text _instructionsKeyboard;

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// value is zero-based: 0 shows "LEVEL ONE" and 2 shows "LEVEL THREE"; anything outside 0
        /// to 9 keeps its digits, so 10 shows "LEVEL 10".
        /// </summary>
        public void Show(int value, bool isFinal)
        {
            string word = string.Empty;
            switch (value)
            {
                case 0: word = "One"; break;
                case 1: word = "Two"; break;
                case 2: word = "Three"; break;
                case 3: word = "Four"; break;
                case 4: word = "Five"; break;
                case 5: word = "Six"; break;
                case 6: word = "Seven"; break;
                case 7: word = "Eight"; break;
                case 8: word = "Nine"; break;
                case 9: word = "Ten"; break;
                default: word = value.ToString(); break;
            }
            _levelName.text = ("Level " + word).ToUpper();

            // Set both ways so a final-stage label left from an earlier Show is cleared.
            _finalStage.gameObject.SetActive(isFinal);

            gameObject.SetActive(true);
        }

        protected void Awake()
        {
            Hide();
        }

        protected void Update()
        {
            PInput.GetWorldMove(); /* Check for any player inputs */

            // The two settings are opposite, so exactly one set of instructions is visible at a
            // time.
            _instructionsGamepad.gameObject.SetActive(PInput.IsUsingGamepad);
            _instructionsKeyboard.gameObject.SetActive(!PInput.IsUsingGamepad);
        }
    }
}
