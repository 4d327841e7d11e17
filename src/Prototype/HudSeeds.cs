/*
 * Seed counter. Each frame it shows the hero's seed count. When that count is zero or below, it
 * shows the help object in place of the instructions; otherwise it picks gamepad or keyboard
 * instructions from PInput.IsUsingGamepad. Without a hero, the text is emptied and all three
 * objects are hidden.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.UI;

namespace Prototype
{
	public class HudSeeds : MonoBehaviour
	{
		public Text _seedCount;
		public GameObject _instructionsGamepad;
		public GameObject _instructionsKeyboard;
		public GameObject _help;

		protected void Update()
		{
			if (Hero.Instance)
			{
				_seedCount.text = Hero.Instance.Seeds.ToString();
				if (Hero.Instance.Seeds <= 0)
				{
					_help.SetActive(true);
					_instructionsGamepad.SetActive(false);
					_instructionsKeyboard.SetActive(false);
				}
				else
				{
					_help.SetActive(false);
					_instructionsGamepad.SetActive(PInput.IsUsingGamepad);
					_instructionsKeyboard.SetActive(!PInput.IsUsingGamepad);
				}
			}
			else
			{
				_seedCount.text = "";
				_help.SetActive(false);
				_instructionsGamepad.SetActive(false);
				_instructionsKeyboard.SetActive(false);
			}
		}
	}
}
