using UnityEngine;

namespace Bralerix
{
    public class Timer
    {
        // DATA
        private float _duration;
        private float _elapsed;

        // PROPERTIES
        public float t => _duration > 0 ? Mathf.Clamp01(_elapsed / _duration) : 1;
        public bool IsComplete => _elapsed >= _duration;

        // PUBLIC
        public Timer(float duration)
        {
            _duration = duration;
        }

        public void Update(float deltaTime)
        {
            _elapsed += deltaTime;
        }

        public void Reset()
        {
            _elapsed = 0;
        }

        public void FinishNow()
        {
            _elapsed = _duration;
        }
    }
}
