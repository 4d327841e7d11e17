/*
 * A serializable color list read by index; GetColor does no range check.
 */
using UnityEngine;

namespace Bralerix
{
    [System.Serializable]
    public class ColorPalette
    {
        // DATA
        public Color[] _colors;

        // PUBLIC
        public Color GetColor(int index)
        {
            return _colors[index];
        }
    }
}
