/*
 * A serializable min/max pair. Random draws from Random.Range(Min, Max), and Lerp maps t, clamped
 * to 0..1, onto the range; for (-30, 30), Lerp(0.25) gives -15.
 */
using UnityEngine;

namespace Bralerix
{
    [System.Serializable]
    public struct FloatRange
    {
        // DATA
        public float Min;
        public float Max;

        // PROPERTIES
        public float Random => UnityEngine.Random.Range(Min, Max);

        // PUBLIC
        public FloatRange(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float Lerp(float t)
        {
            return Mathf.Lerp(Min, Max, t);
        }
    }
}
