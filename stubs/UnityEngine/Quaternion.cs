// Stand-in for the engine's math types (Vector2/3, Quaternion, Mathf, Color, Rect, Random, Ray); not the engine itself.
using System;
using System.Globalization;

namespace UnityEngine
{
    // Left-handed: +X right, +Y up, +Z forward. Euler order: z about Z, then x about X, then y about Y.
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const double DegToRad = Math.PI / 180.0;
        private const double RadToDeg = 180.0 / Math.PI;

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

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Quaternion normalized
        {
            get
            {
                double m = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
                if (m < 1e-12)
                {
                    return identity;
                }
                return new Quaternion((float)(x / m), (float)(y / m), (float)(z / m), (float)(w / m));
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                double qx = x, qy = y, qz = z, qw = w;
                double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
                if (n < 1e-12)
                {
                    return Vector3.zero;
                }
                qx /= n; qy /= n; qz /= n; qw /= n;
                // With half angles A (x), B (y), C (z) of q = Y(B) * X(A) * Z(C):
                // w+x = cos(B-C)(cA+sA), y-z = sin(B-C)(cA+sA), w-x = cos(B+C)(cA-sA), y+z = sin(B+C)(cA-sA).
                double p = Math.Sqrt((qw + qx) * (qw + qx) + (qy - qz) * (qy - qz));
                double m = Math.Sqrt((qw - qx) * (qw - qx) + (qy + qz) * (qy + qz));
                double ex = 2.0 * Math.Atan2(p - m, p + m);
                double sum, diff;
                const double gimbal = 2e-6;
                if (m < gimbal)
                {
                    // x = +90: only y - z is defined; report z = 0.
                    diff = Math.Atan2(qy - qz, qw + qx);
                    sum = diff;
                }
                else if (p < gimbal)
                {
                    // x = -90: only y + z is defined; report z = 0.
                    sum = Math.Atan2(qy + qz, qw - qx);
                    diff = sum;
                }
                else
                {
                    sum = Math.Atan2(qy + qz, qw - qx);
                    diff = Math.Atan2(qy - qz, qw + qx);
                }
                return new Vector3(Wrap360(ex * RadToDeg), Wrap360((sum + diff) * RadToDeg), Wrap360((sum - diff) * RadToDeg));
            }
            set
            {
                this = Euler(value.x, value.y, value.z);
            }
        }

        private static float Wrap360(double deg)
        {
            deg %= 360.0;
            if (deg < 0.0)
            {
                deg += 360.0;
            }
            float f = (float)deg;
            return f >= 360f ? 0f : f;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double a = x * DegToRad * 0.5, b = y * DegToRad * 0.5, c = z * DegToRad * 0.5;
            double sa = Math.Sin(a), ca = Math.Cos(a);
            double sb = Math.Sin(b), cb = Math.Cos(b);
            double sc = Math.Sin(c), cc = Math.Cos(c);
            // AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward), expanded.
            return new Quaternion(
                (float)(sa * cb * cc + ca * sb * sc),
                (float)(ca * sb * cc - sa * cb * sc),
                (float)(ca * cb * sc - sa * sb * cc),
                (float)(ca * cb * cc + sa * sb * sc));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (len < 1e-12)
            {
                return identity;
            }
            double half = angle * DegToRad * 0.5;
            double s = Math.Sin(half) / len;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        // Degrees, 0..180; q and -q are the same rotation.
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            if (dot > 1f - 1e-6f)
            {
                return 0f;
            }
            return (float)(Math.Acos(dot) * 2.0 * RadToDeg);
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float sq = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z + rotation.w * rotation.w;
            if (sq <= 0f)
            {
                return rotation;
            }
            float inv = 1f / sq;
            return new Quaternion(-rotation.x * inv, -rotation.y * inv, -rotation.z * inv, rotation.w * inv);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float s = 1f - t;
            return new Quaternion(a.x * s + b.x * t, a.y * s + b.y * t, a.z * s + b.z * t, a.w * s + b.w * t).normalized;
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            Quaternion na = a.normalized, nb = b.normalized;
            double dot = (double)na.x * nb.x + (double)na.y * nb.y + (double)na.z * nb.z + (double)na.w * nb.w;
            if (dot < 0.0)
            {
                nb = new Quaternion(-nb.x, -nb.y, -nb.z, -nb.w);
                dot = -dot;
            }
            double wa, wb;
            if (dot > 0.9999)
            {
                wa = 1.0 - t;
                wb = t;
            }
            else
            {
                double theta = Math.Acos(Math.Min(dot, 1.0));
                double sin = Math.Sin(theta);
                wa = Math.Sin((1.0 - t) * theta) / sin;
                wb = Math.Sin(t * theta) / sin;
            }
            return new Quaternion(
                (float)(na.x * wa + nb.x * wb),
                (float)(na.y * wa + nb.y * wb),
                (float)(na.z * wa + nb.z * wb),
                (float)(na.w * wa + nb.w * wb)).normalized;
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f || maxDegreesDelta >= angle)
            {
                return to;
            }
            return SlerpUnclamped(from, to, maxDegreesDelta / angle);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fl = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            // A zero forward gives identity here without any message, whereas Unity also logs that
            // the look rotation viewing vector is zero.
            if (fl < 1e-12)
            {
                return identity;
            }
            fx /= fl; fy /= fl; fz /= fl;
            // right = upwards x forward, up = forward x right (columns of the rotation matrix).
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rl = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rl < 1e-9)
            {
                // forward is parallel to upwards: any roll will do.
                return FromToRotation(Vector3.forward, forward);
            }
            rx /= rl; ry /= rl; rz /= rl;
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;
            return FromMatrix(rx, ux, fx, ry, uy, fy, rz, uz, fz);
        }

        // Row-major 3x3 rotation matrix to quaternion.
        private static Quaternion FromMatrix(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22)
        {
            double qx, qy, qz, qw;
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                qw = 0.25 * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                qw = (m21 - m12) / s;
                qx = 0.25 * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25 * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25 * s;
            }
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw).normalized;
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 f = fromDirection.normalized, t = toDirection.normalized;
            if (f.sqrMagnitude == 0f || t.sqrMagnitude == 0f)
            {
                return identity;
            }
            float d = Vector3.Dot(f, t);
            if (d < -0.999999f)
            {
                // Opposite directions: half turn about any axis perpendicular to f.
                Vector3 axis = Vector3.Cross(Vector3.right, f);
                if (axis.sqrMagnitude < 1e-6f)
                {
                    axis = Vector3.Cross(Vector3.up, f);
                }
                axis = axis.normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(f, t);
            return new Quaternion(c.x, c.y, c.z, 1f + d).normalized;
        }

        // (a * b) applies b first, then a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + w*t + q.xyz x t, with t = 2 * (q.xyz x v)
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        // Approximate, plain dot test as the engine's ==; Equals stays exact.
        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
