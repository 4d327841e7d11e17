/*
 * Cycles the hue of a UI Text at _speed cycles per second of unscaled time, so it keeps animating
 * while the game is paused; the hue drops by 1 once it passes 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Bralerix;

namespace Prototype
{
	public class RainbowText : MonoBehaviour
	{
		public float _speed = 0.5f;

		private Text _text;
		private HSBColor _hsbColor;
		

		protected void Awake()
		{
			_hsbColor = new HSBColor(0, 0.83f, 0.84f, 1.0f);
			_text = GetComponent<Text>();
		}


		protected void Update()
		{
			_hsbColor.h += _speed * Time.unscaledDeltaTime;
			if (_hsbColor.h > 1.0f)
				_hsbColor.h -= 1.0f;

			_text.color = _hsbColor.ToColor();
		}
	}
}
