// Stand-in for Unity's Rect (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only position, size and equality are here; Unity's Rect also has members such as xMin,
    /// center and Contains.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Rect r && x.Equals(r.x) && y.Equals(r.y) && width.Equals(r.width) && height.Equals(r.height);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, width, height);
        }
    }
}
