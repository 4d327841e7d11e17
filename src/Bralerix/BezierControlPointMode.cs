/*
 * Names three Bezier control point modes: free, aligned and mirrored.
 */
using UnityEngine;

namespace Bralerix
{
    public enum BezierControlPointMode
    {
        Free,
        Aligned,
        Mirrored
    }
}
