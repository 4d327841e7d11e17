using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Prototype
{
    
    public class HudGameOver : MonoBehaviour
    {
        private const int lifeBonus = 3000; /* points awarded per remaining life */
        public Text _score;
        public Text _finalScore;

        /// <summary>
        /// Called when the player clicks the OK
        /// button on this HUD.
        /// </summary>
        public void ClickOk()
        {
            SceneManager.LoadScene("Title");
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(int score, int lives)
        {
            // The label's current text serves as the format template: {0} score, {1} lives, {2}
            // bonus per life. It is overwritten, so a later call formats the already-filled text.
            _score.text = string.Format(_score.text, score.ToString("N0"), lives.ToString(), lifeBonus.ToString());

            /* Points awarded per remaining lives */
            int totalBonus = lives * lifeBonus;
            // For example, score 12000 with 2 lives gives 12000 + 6000 = 18,000.
            int withBonus = score + totalBonus;
            string scoreBonus = withBonus.ToString("N0");
            _finalScore.text = string.Format(_finalScore.text, scoreBonus);

            gameObject.SetActive(true);
        }

        protected void Awake()
        {
            Hide();
        }
    }
}
