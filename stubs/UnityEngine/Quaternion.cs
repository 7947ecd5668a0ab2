// Stand-in for Unity's Quaternion (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    // A rotation as a unit quaternion. Unity's conventions: left-handed axes, and Euler angles
    // applied about Z first, then X, then Y (the rotation is Ry * Rx * Rz), so Euler(0, 0, 90)
    // turns (1, 0, 0) into (0, 1, 0).
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double half = Math.PI / 360.0;
            double sx = Math.Sin(x * half), cx = Math.Cos(x * half);
            double sy = Math.Sin(y * half), cy = Math.Cos(y * half);
            double sz = Math.Sin(z * half), cz = Math.Cos(z * half);
            // qy * qx * qz, multiplied out.
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        // Each angle in [0, 360).
        public Vector3 eulerAngles
        {
            get
            {
                double m02 = 2.0 * ((double)x * z + (double)w * y);
                double m12 = 2.0 * ((double)y * z - (double)w * x);
                double m22 = 1.0 - 2.0 * ((double)x * x + (double)y * y);
                double m10 = 2.0 * ((double)x * y + (double)w * z);
                double m11 = 1.0 - 2.0 * ((double)x * x + (double)z * z);
                double ex;
                double ey;
                double ez;
                if (Math.Abs(m12) < 0.9999995)
                {
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    // Looking straight up or down: Y and Z turn about the same axis; put it all in Y.
                    double m00 = 1.0 - 2.0 * ((double)y * y + (double)z * z);
                    double m20 = 2.0 * ((double)x * z - (double)w * y);
                    ex = m12 < 0.0 ? Math.PI / 2.0 : -Math.PI / 2.0;
                    ey = Math.Atan2(-m20, m00);
                    ez = 0.0;
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        // Radians to degrees in [0, 360); a hair below 360 (float noise around 0) counts as 0.
        static float Degrees(double radians)
        {
            double degrees = radians * (180.0 / Math.PI) % 360.0;
            if (degrees < 0.0)
            {
                degrees += 360.0;
            }
            float result = (float)degrees;
            return result >= 360f - 1e-4f ? 0f : result;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float lengthSquared = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (lengthSquared < 1e-12f)
            {
                return identity;
            }
            return new Quaternion(-q.x / lengthSquared, -q.y / lengthSquared, -q.z / lengthSquared, q.w / lengthSquared);
        }

        // b applied first, then a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + w t + u x t, where u is the vector part and t = 2 u x v.
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
    }
}
