/*
 * Names the curve shapes that MotionCurve.GetCurveForPercentComplete can apply to progress.
 */
using UnityEngine;

namespace Bralerix
{
    public enum MotionCurveType
    {
        Linear,
        Exponential,
        Limit,
        EaseInOut
    }
}
