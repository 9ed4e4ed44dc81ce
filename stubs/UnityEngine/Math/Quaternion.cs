// Stand-in for UnityEngine's Quaternion, following Unity's own formulas (ZXY Euler order, degrees 0..360): only what the game's scripts and the engine stand-in call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        public const float kEpsilon = 0.000001F;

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

        public static Quaternion identity { get { return new Quaternion(0F, 0F, 0F, 1F); } }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2F;
            float y = rotation.y * 2F;
            float z = rotation.z * 2F;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;
            Vector3 res;
            res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
            return res;
        }

        private static bool IsEqualUsingDot(float dot)
        {
            return dot > 1.0f - kEpsilon;
        }

        // Approximate, as Unity: the same rotation when the dot product exceeds 1 - 1e-6.
        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return IsEqualUsingDot(Dot(lhs, rhs)); }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1.0F);
            return IsEqualUsingDot(dot) ? 0.0f : Mathf.Acos(dot) * 2.0F * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public Quaternion normalized { get { return Normalize(this); } }

        // Rotation by z degrees about Z, then x about X, then y about Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return FromEulerRad(euler * Mathf.Deg2Rad);
        }

        private static Quaternion FromEulerRad(Vector3 e)
        {
            float cX = (float)Math.Cos(e.x * 0.5F), sX = (float)Math.Sin(e.x * 0.5F);
            float cY = (float)Math.Cos(e.y * 0.5F), sY = (float)Math.Sin(e.y * 0.5F);
            float cZ = (float)Math.Cos(e.z * 0.5F), sZ = (float)Math.Sin(e.z * 0.5F);
            return new Quaternion(
                cY * sX * cZ + sY * cX * sZ,
                sY * cX * cZ - cY * sX * sZ,
                cY * cX * sZ - sY * sX * cZ,
                cY * cX * cZ + sY * sX * sZ);
        }

        // Euler angles in degrees, each in [0, 360), read through the rotation matrix as Unity does.
        public Vector3 eulerAngles
        {
            get
            {
                Mat3 m = Mat3.FromQuaternion(this);
                float r12 = m.Get(1, 2);
                Vector3 v;
                if (r12 < 0.999F)
                {
                    if (r12 > -0.999F)
                    {
                        v.x = (float)Math.Asin(-r12);
                        v.y = (float)Math.Atan2(m.Get(0, 2), m.Get(2, 2));
                        v.z = (float)Math.Atan2(m.Get(1, 0), m.Get(1, 1));
                    }
                    else
                    {
                        v.x = Mathf.PI * 0.5F;
                        v.y = (float)Math.Atan2(m.Get(0, 1), m.Get(0, 0));
                        v.z = 0.0F;
                    }
                }
                else
                {
                    v.x = -Mathf.PI * 0.5F;
                    v.y = (float)Math.Atan2(-m.Get(0, 1), m.Get(0, 0));
                    v.z = 0.0F;
                }
                v.x = MakePositiveRad(v.x);
                v.y = MakePositiveRad(v.y);
                v.z = MakePositiveRad(v.z);
                v = v * Mathf.Rad2Deg;
                v.x = MakePositiveDeg(v.x);
                v.y = MakePositiveDeg(v.y);
                v.z = MakePositiveDeg(v.z);
                return v;
            }
        }

        private static float MakePositiveRad(float a)
        {
            const float negativeFlip = -0.0001F;
            const float positiveFlip = Mathf.PI * 2.0F - 0.0001F;
            if (a < negativeFlip)
            {
                a += 2.0F * Mathf.PI;
            }
            else if (a > positiveFlip)
            {
                a -= 2.0F * Mathf.PI;
            }
            return a;
        }

        private static float MakePositiveDeg(float a)
        {
            const float negativeFlip = -0.0001F * Mathf.Rad2Deg;
            const float positiveFlip = 360.0F + negativeFlip;
            if (a < negativeFlip)
            {
                a += 360.0F;
            }
            else if (a > positiveFlip)
            {
                a -= 360.0F;
            }
            return a;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag <= Vector3.kEpsilon)
            {
                return identity;
            }
            axis = axis / mag;
            float half = angle * Mathf.Deg2Rad * 0.5F;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        // Identity for a zero forward; forward parallel to up falls back to turning Z onto forward, as Unity.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            if (mag < Vector3.kEpsilon)
            {
                return identity;
            }
            Vector3 zAxis = forward / mag;
            Vector3 xAxis = Vector3.Cross(upwards, zAxis);
            float xMag = xAxis.magnitude;
            if (xMag >= Vector3.kEpsilon)
            {
                xAxis = xAxis / xMag;
                Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
                float ySqr = yAxis.sqrMagnitude;
                if (Math.Abs(ySqr - 1.0F) <= 0.00001F)
                {
                    return Mat3.FromBasis(xAxis, yAxis, zAxis).ToQuaternion();
                }
            }
            return Mat3.FromToRotation(Vector3.forward, zAxis).ToQuaternion();
        }

        // Normalized lerp along the shorter arc; t is clamped.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            Quaternion r;
            if (Dot(a, b) < 0.0F)
            {
                r = new Quaternion(a.x + t * (-b.x - a.x), a.y + t * (-b.y - a.y), a.z + t * (-b.z - a.z), a.w + t * (-b.w - a.w));
            }
            else
            {
                r = new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w));
            }
            return Normalize(r);
        }

        // Spherical interpolation along the shorter arc; t is clamped.
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            Quaternion tmp = b;
            if (dot < 0.0F)
            {
                dot = -dot;
                tmp = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            if (dot < 0.95F)
            {
                float angle = (float)Math.Acos(dot);
                float sinadiv = 1.0F / (float)Math.Sin(angle);
                float sinat = (float)Math.Sin(angle * t);
                float sinaomt = (float)Math.Sin(angle * (1.0F - t));
                return new Quaternion(
                    (a.x * sinaomt + tmp.x * sinat) * sinadiv,
                    (a.y * sinaomt + tmp.y * sinat) * sinadiv,
                    (a.z * sinaomt + tmp.z * sinat) * sinadiv,
                    (a.w * sinaomt + tmp.w * sinat) * sinadiv);
            }
            return LerpUnclamped(a, tmp, t);
        }

        // Turns at most maxDegreesDelta; lands exactly on the target once within reach.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0.0F)
            {
                return to;
            }
            float t = Mathf.Min(1.0F, maxDegreesDelta / angle);
            if (t >= 1.0F)
            {
                return to;
            }
            return SlerpUnclamped(from, to, t);
        }

        public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
        /// <summary>
        /// Components are compared with ==, so a Quaternion with a NaN component is unequal to
        /// itself here. Unity compares each component with float.Equals, which counts two NaN
        /// components as equal.
        /// </summary>
        public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString("F5", c) + ", " + y.ToString("F5", c) + ", " + z.ToString("F5", c) + ", " + w.ToString("F5", c) + ")";
        }

        // 3x3 rotation matrix used for Unity's matrix-based conversions; Get(row, column).
        private struct Mat3
        {
            private float m00, m01, m02, m10, m11, m12, m20, m21, m22;

            public float Get(int row, int col)
            {
                switch (row * 3 + col)
                {
                    case 0: return m00;
                    case 1: return m01;
                    case 2: return m02;
                    case 3: return m10;
                    case 4: return m11;
                    case 5: return m12;
                    case 6: return m20;
                    case 7: return m21;
                    default: return m22;
                }
            }

            public static Mat3 FromQuaternion(Quaternion q)
            {
                float x = q.x * 2.0F, y = q.y * 2.0F, z = q.z * 2.0F;
                float xx = q.x * x, yy = q.y * y, zz = q.z * z;
                float xy = q.x * y, xz = q.x * z, yz = q.y * z;
                float wx = q.w * x, wy = q.w * y, wz = q.w * z;
                Mat3 m;
                m.m00 = 1.0F - (yy + zz);
                m.m10 = xy + wz;
                m.m20 = xz - wy;
                m.m01 = xy - wz;
                m.m11 = 1.0F - (xx + zz);
                m.m21 = yz + wx;
                m.m02 = xz + wy;
                m.m12 = yz - wx;
                m.m22 = 1.0F - (xx + yy);
                return m;
            }

            // Columns are the given axes.
            public static Mat3 FromBasis(Vector3 x, Vector3 y, Vector3 z)
            {
                Mat3 m;
                m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
                m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
                m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
                return m;
            }

            // Rotation turning unit vector from onto unit vector to (Moller-Hughes).
            public static Mat3 FromToRotation(Vector3 from, Vector3 to)
            {
                const float eps = 0.000001F;
                Vector3 v = Vector3.Cross(from, to);
                float e = Vector3.Dot(from, to);
                Mat3 m;
                if (e > 1.0F - eps)
                {
                    m.m00 = 1F; m.m01 = 0F; m.m02 = 0F;
                    m.m10 = 0F; m.m11 = 1F; m.m12 = 0F;
                    m.m20 = 0F; m.m21 = 0F; m.m22 = 1F;
                }
                else if (e < -1.0F + eps)
                {
                    Vector3 left = new Vector3(0F, from.z, -from.y);
                    if (Vector3.Dot(left, left) < eps)
                    {
                        left = new Vector3(-from.z, 0F, from.x);
                    }
                    left = left * (1.0F / (float)Math.Sqrt(Vector3.Dot(left, left)));
                    Vector3 up = Vector3.Cross(left, from);
                    float fxx = -from.x * from.x, fyy = -from.y * from.y, fzz = -from.z * from.z;
                    float fxy = -from.x * from.y, fxz = -from.x * from.z, fyz = -from.y * from.z;
                    float uxx = up.x * up.x, uyy = up.y * up.y, uzz = up.z * up.z;
                    float uxy = up.x * up.y, uxz = up.x * up.z, uyz = up.y * up.z;
                    float lxx = -left.x * left.x, lyy = -left.y * left.y, lzz = -left.z * left.z;
                    float lxy = -left.x * left.y, lxz = -left.x * left.z, lyz = -left.y * left.z;
                    m.m00 = fxx + uxx + lxx; m.m01 = fxy + uxy + lxy; m.m02 = fxz + uxz + lxz;
                    m.m10 = m.m01; m.m11 = fyy + uyy + lyy; m.m12 = fyz + uyz + lyz;
                    m.m20 = m.m02; m.m21 = m.m12; m.m22 = fzz + uzz + lzz;
                }
                else
                {
                    float h = (1.0F - e) / Vector3.Dot(v, v);
                    float hvx = h * v.x, hvz = h * v.z;
                    float hvxy = hvx * v.y, hvxz = hvx * v.z, hvyz = hvz * v.y;
                    m.m00 = e + hvx * v.x; m.m01 = hvxy - v.z; m.m02 = hvxz + v.y;
                    m.m10 = hvxy + v.z; m.m11 = e + h * v.y * v.y; m.m12 = hvyz - v.x;
                    m.m20 = hvxz - v.y; m.m21 = hvyz + v.x; m.m22 = e + hvz * v.z;
                }
                return m;
            }

            // Shoemake's matrix-to-quaternion conversion, normalized at the end.
            public Quaternion ToQuaternion()
            {
                float trace = m00 + m11 + m22;
                float[] q = new float[3];
                float qw;
                if (trace > 0.0F)
                {
                    float root = (float)Math.Sqrt(trace + 1.0F);
                    qw = 0.5F * root;
                    root = 0.5F / root;
                    q[0] = (m21 - m12) * root;
                    q[1] = (m02 - m20) * root;
                    q[2] = (m10 - m01) * root;
                }
                else
                {
                    int i = 0;
                    if (m11 > m00)
                    {
                        i = 1;
                    }
                    if (m22 > Get(i, i))
                    {
                        i = 2;
                    }
                    int j = (i + 1) % 3;
                    int k = (j + 1) % 3;
                    float root = (float)Math.Sqrt(Get(i, i) - Get(j, j) - Get(k, k) + 1.0F);
                    q[i] = 0.5F * root;
                    root = 0.5F / root;
                    qw = (Get(k, j) - Get(j, k)) * root;
                    q[j] = (Get(j, i) + Get(i, j)) * root;
                    q[k] = (Get(k, i) + Get(i, k)) * root;
                }
                return Normalize(new Quaternion(q[0], q[1], q[2], qw));
            }
        }
    }
}
