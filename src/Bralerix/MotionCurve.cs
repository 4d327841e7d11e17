namespace Bralerix
{
    public static class MotionCurve
    {
        // PUBLIC
        public static float GetCurveForPercentComplete(float t, MotionCurveType type)
        {
            switch (type)
            {
                case MotionCurveType.Exponential: return t * t;
                case MotionCurveType.Limit: return 1 - (1 - t) * (1 - t);
                case MotionCurveType.EaseInOut: return t * t * (3 - 2 * t);
                default: return t;
            }
        }
    }
}
