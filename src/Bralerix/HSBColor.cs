/*
 * Holds hue, saturation, brightness and alpha, and converts them to an RGB Color with the
 * six-sector method.
 */
using UnityEngine;

namespace Bralerix
{
    [System.Serializable]
    public struct HSBColor
    {
        // DATA
        public float h;
        public float s;
        public float b;
        public float a;

        // PUBLIC
        public HSBColor(float h, float s, float b, float a)
        {
            this.h = h;
            this.s = s;
            this.b = b;
            this.a = a;
        }

        public Color ToColor()
        {
            // The hue wraps into 0..1 and is scaled to six sectors. For h 0.25 with s and b at 1,
            // sector is 1.5, so i is 1 and f is 0.5, giving q 0.5 and p 0, and case 1 returns
            // (0.5, 1, 0).
            float sector = Mathf.Repeat(h, 1) * 6;
            int i = Mathf.FloorToInt(sector);
            float f = sector - i;
            float p = b * (1 - s);
            float q = b * (1 - s * f);
            float u = b * (1 - s * (1 - f));
            // % 6: rounding can give sector 6, which is red again.
            switch (i % 6)
            {
                case 0: return new Color(b, u, p, a);
                case 1: return new Color(q, b, p, a);
                case 2: return new Color(p, b, u, a);
                case 3: return new Color(p, q, b, a);
                case 4: return new Color(u, p, b, a);
                default: return new Color(b, p, q, a);
            }
        }
    }
}
