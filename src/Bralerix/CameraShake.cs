/*
 * A single instance nudges the camera along a random direction with a sine wave that fades out
 * over the duration, applied after the camera has been placed for the frame. A new Shake is
 * ignored while one is running unless overrideCurrent is set.
 */
using UnityEngine;

namespace Bralerix
{
    public class CameraShake : MonoBehaviour
    {
        // SINGLETON
        private static CameraShake s_instance;

        // DATA
        private Vector3 _direction;
        private float _magnitude;
        private float _frequency;
        private float _duration;
        private float _elapsed;

        // PROPERTIES
        private bool IsShaking => _elapsed < _duration;

        // PUBLIC
        public static void Shake(float magnitude, float frequency, float duration, bool overrideCurrent = false)
        {
            CameraShake shake = s_instance;
            // Nothing happens without an instance, or while a shake runs and no override is asked
            // for.
            if (!shake || (shake.IsShaking && !overrideCurrent)) return;

            // One random unit direction is kept for the whole shake.
            shake._direction = Random.insideUnitSphere.normalized;
            shake._magnitude = magnitude;
            shake._frequency = frequency;
            shake._duration = duration;
            shake._elapsed = 0;
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            s_instance = this;
        }

        // Runs after the CameraController has placed the camera this frame.
        protected void LateUpdate()
        {
            if (!IsShaking) return;

            // Unscaled, so a pause never freezes the camera off its place.
            _elapsed += Time.unscaledDeltaTime;
            // The envelope falls linearly from 1 to 0 at the duration. With frequency 10 and
            // duration 0.5, at elapsed 0.025 the sine is 1 and the envelope 0.95, giving an offset
            // of 0.95 times the magnitude. A duration of zero never shakes, because IsShaking is
            // false from the start.
            float wave = Mathf.Sin(2 * Mathf.PI * _frequency * _elapsed) * (1 - Mathf.Clamp01(_elapsed / _duration));
            transform.position += _direction * _magnitude * wave;
        }
    }
}
