/*
 * A single full-screen image whose color is either set at once or faded from its current color to
 * a target over a Timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bralerix
{
    public class CanvasFader : MonoBehaviour
    {
        // SINGLETON
        public static CanvasFader Instance;

        // COMPONENTS
        public Image _image;

        // DATA
        private Color _from;
        private Color _to;
        private Timer _timer;

        // PUBLIC
        public void SetSolid(Color color)
        {
            // Dropping the timer cancels any fade that is running.
            _timer = null;
            _image.color = color;
        }

        public void FadeOutToColor(Color color, float seconds)
        {
            // The fade starts from the color shown now, so a new fade can pick up in the middle of
            // an old one.
            _from = _image.color;
            _to = color;
            _timer = new Timer(seconds);
        }

        public void Clear()
        {
            SetSolid(Color.clear);
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            Instance = this;
            Clear();
        }

        protected void Update()
        {
            if (_timer == null) return;

            // Unscaled, so fades run while the game is paused.
            _timer.Update(Time.unscaledDeltaTime);
            // Color.Lerp clamps t to 0..1, and once the timer completes the image holds _to.
            _image.color = Color.Lerp(_from, _to, _timer.t);
            if (_timer.IsComplete) _timer = null;
        }
    }
}
