// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    // Column vectors: a point p maps to M * p; element mRC is row R, column C.
    public partial struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 _m = new Matrix4x4();
                _m.m00 = 1f;
                _m.m11 = 1f;
                _m.m22 = 1f;
                _m.m33 = 1f;
                return _m;
            }
        }

        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public float this[int a_row, int a_column]
        {
            get { return this[a_row + a_column * 4]; }
            set { this[a_row + a_column * 4] = value; }
        }

        // Column-major index, as the engine numbers them.
        public float this[int a_index]
        {
            get
            {
                switch (a_index)
                {
                    case 0: return m00;
                    case 1: return m10;
                    case 2: return m20;
                    case 3: return m30;
                    case 4: return m01;
                    case 5: return m11;
                    case 6: return m21;
                    case 7: return m31;
                    case 8: return m02;
                    case 9: return m12;
                    case 10: return m22;
                    case 11: return m32;
                    case 12: return m03;
                    case 13: return m13;
                    case 14: return m23;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (a_index)
                {
                    case 0: m00 = value; break;
                    case 1: m10 = value; break;
                    case 2: m20 = value; break;
                    case 3: m30 = value; break;
                    case 4: m01 = value; break;
                    case 5: m11 = value; break;
                    case 6: m21 = value; break;
                    case 7: m31 = value; break;
                    case 8: m02 = value; break;
                    case 9: m12 = value; break;
                    case 10: m22 = value; break;
                    case 11: m32 = value; break;
                    case 12: m03 = value; break;
                    case 13: m13 = value; break;
                    case 14: m23 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        // Scales, then rotates, then moves.
        public static Matrix4x4 TRS(Vector3 a_pos, Quaternion a_q, Vector3 a_s)
        {
            Vector3 _x = a_q * new Vector3(a_s.x, 0f, 0f);
            Vector3 _y = a_q * new Vector3(0f, a_s.y, 0f);
            Vector3 _z = a_q * new Vector3(0f, 0f, a_s.z);
            Matrix4x4 _m = new Matrix4x4();
            _m.m00 = _x.x; _m.m01 = _y.x; _m.m02 = _z.x; _m.m03 = a_pos.x;
            _m.m10 = _x.y; _m.m11 = _y.y; _m.m12 = _z.y; _m.m13 = a_pos.y;
            _m.m20 = _x.z; _m.m21 = _y.z; _m.m22 = _z.z; _m.m23 = a_pos.z;
            _m.m33 = 1f;
            return _m;
        }

        public static Matrix4x4 Scale(Vector3 a_s)
        {
            return TRS(Vector3.zero, Quaternion.identity, a_s);
        }

        public static Matrix4x4 Inverse(Matrix4x4 a_m)
        {
            float[] _a = new float[16];
            float[] _inv = new float[16];
            for (int _i = 0; _i < 16; _i++)
            {
                _a[_i] = a_m[_i / 4, _i % 4];
            }
            // Cofactor expansion on the row-major copy.
            _inv[0] = _a[5] * _a[10] * _a[15] - _a[5] * _a[11] * _a[14] - _a[9] * _a[6] * _a[15] + _a[9] * _a[7] * _a[14] + _a[13] * _a[6] * _a[11] - _a[13] * _a[7] * _a[10];
            _inv[4] = -_a[4] * _a[10] * _a[15] + _a[4] * _a[11] * _a[14] + _a[8] * _a[6] * _a[15] - _a[8] * _a[7] * _a[14] - _a[12] * _a[6] * _a[11] + _a[12] * _a[7] * _a[10];
            _inv[8] = _a[4] * _a[9] * _a[15] - _a[4] * _a[11] * _a[13] - _a[8] * _a[5] * _a[15] + _a[8] * _a[7] * _a[13] + _a[12] * _a[5] * _a[11] - _a[12] * _a[7] * _a[9];
            _inv[12] = -_a[4] * _a[9] * _a[14] + _a[4] * _a[10] * _a[13] + _a[8] * _a[5] * _a[14] - _a[8] * _a[6] * _a[13] - _a[12] * _a[5] * _a[10] + _a[12] * _a[6] * _a[9];
            _inv[1] = -_a[1] * _a[10] * _a[15] + _a[1] * _a[11] * _a[14] + _a[9] * _a[2] * _a[15] - _a[9] * _a[3] * _a[14] - _a[13] * _a[2] * _a[11] + _a[13] * _a[3] * _a[10];
            _inv[5] = _a[0] * _a[10] * _a[15] - _a[0] * _a[11] * _a[14] - _a[8] * _a[2] * _a[15] + _a[8] * _a[3] * _a[14] + _a[12] * _a[2] * _a[11] - _a[12] * _a[3] * _a[10];
            _inv[9] = -_a[0] * _a[9] * _a[15] + _a[0] * _a[11] * _a[13] + _a[8] * _a[1] * _a[15] - _a[8] * _a[3] * _a[13] - _a[12] * _a[1] * _a[11] + _a[12] * _a[3] * _a[9];
            _inv[13] = _a[0] * _a[9] * _a[14] - _a[0] * _a[10] * _a[13] - _a[8] * _a[1] * _a[14] + _a[8] * _a[2] * _a[13] + _a[12] * _a[1] * _a[10] - _a[12] * _a[2] * _a[9];
            _inv[2] = _a[1] * _a[6] * _a[15] - _a[1] * _a[7] * _a[14] - _a[5] * _a[2] * _a[15] + _a[5] * _a[3] * _a[14] + _a[13] * _a[2] * _a[7] - _a[13] * _a[3] * _a[6];
            _inv[6] = -_a[0] * _a[6] * _a[15] + _a[0] * _a[7] * _a[14] + _a[4] * _a[2] * _a[15] - _a[4] * _a[3] * _a[14] - _a[12] * _a[2] * _a[7] + _a[12] * _a[3] * _a[6];
            _inv[10] = _a[0] * _a[5] * _a[15] - _a[0] * _a[7] * _a[13] - _a[4] * _a[1] * _a[15] + _a[4] * _a[3] * _a[13] + _a[12] * _a[1] * _a[7] - _a[12] * _a[3] * _a[5];
            _inv[14] = -_a[0] * _a[5] * _a[14] + _a[0] * _a[6] * _a[13] + _a[4] * _a[1] * _a[14] - _a[4] * _a[2] * _a[13] - _a[12] * _a[1] * _a[6] + _a[12] * _a[2] * _a[5];
            _inv[3] = -_a[1] * _a[6] * _a[11] + _a[1] * _a[7] * _a[10] + _a[5] * _a[2] * _a[11] - _a[5] * _a[3] * _a[10] - _a[9] * _a[2] * _a[7] + _a[9] * _a[3] * _a[6];
            _inv[7] = _a[0] * _a[6] * _a[11] - _a[0] * _a[7] * _a[10] - _a[4] * _a[2] * _a[11] + _a[4] * _a[3] * _a[10] + _a[8] * _a[2] * _a[7] - _a[8] * _a[3] * _a[6];
            _inv[11] = -_a[0] * _a[5] * _a[11] + _a[0] * _a[7] * _a[9] + _a[4] * _a[1] * _a[11] - _a[4] * _a[3] * _a[9] - _a[8] * _a[1] * _a[7] + _a[8] * _a[3] * _a[5];
            _inv[15] = _a[0] * _a[5] * _a[10] - _a[0] * _a[6] * _a[9] - _a[4] * _a[1] * _a[10] + _a[4] * _a[2] * _a[9] + _a[8] * _a[1] * _a[6] - _a[8] * _a[2] * _a[5];
            float _det = _a[0] * _inv[0] + _a[1] * _inv[4] + _a[2] * _inv[8] + _a[3] * _inv[12];
            if (_det == 0f)
            {
                return zero;
            }
            Matrix4x4 _r = new Matrix4x4();
            for (int _i = 0; _i < 16; _i++)
            {
                _r[_i / 4, _i % 4] = _inv[_i] / _det;
            }
            return _r;
        }

        public Vector4 GetColumn(int a_i)
        {
            return new Vector4(this[0, a_i], this[1, a_i], this[2, a_i], this[3, a_i]);
        }

        // Affine transform of a point (no projective row).
        public Vector3 MultiplyPoint3x4(Vector3 a_v)
        {
            return new Vector3(
                m00 * a_v.x + m01 * a_v.y + m02 * a_v.z + m03,
                m10 * a_v.x + m11 * a_v.y + m12 * a_v.z + m13,
                m20 * a_v.x + m21 * a_v.y + m22 * a_v.z + m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 a_l, Matrix4x4 a_r)
        {
            Matrix4x4 _m = new Matrix4x4();
            for (int _row = 0; _row < 4; _row++)
            {
                for (int _col = 0; _col < 4; _col++)
                {
                    float _s = 0f;
                    for (int _k = 0; _k < 4; _k++)
                    {
                        _s += a_l[_row, _k] * a_r[_k, _col];
                    }
                    _m[_row, _col] = _s;
                }
            }
            return _m;
        }

        public static Vector4 operator *(Matrix4x4 a_l, Vector4 a_v)
        {
            return new Vector4(
                a_l.m00 * a_v.x + a_l.m01 * a_v.y + a_l.m02 * a_v.z + a_l.m03 * a_v.w,
                a_l.m10 * a_v.x + a_l.m11 * a_v.y + a_l.m12 * a_v.z + a_l.m13 * a_v.w,
                a_l.m20 * a_v.x + a_l.m21 * a_v.y + a_l.m22 * a_v.z + a_l.m23 * a_v.w,
                a_l.m30 * a_v.x + a_l.m31 * a_v.y + a_l.m32 * a_v.z + a_l.m33 * a_v.w);
        }

        /// <summary>
        /// All sixteen elements are compared exactly. Unity's operator compares the matrices column
        /// by column with its approximate vector equality, so two matrices that differ only by tiny
        /// rounding are equal in Unity but unequal here.
        /// </summary>
        public static bool operator ==(Matrix4x4 a_a, Matrix4x4 a_b)
        {
            for (int _i = 0; _i < 16; _i++)
            {
                if (a_a[_i] != a_b[_i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(Matrix4x4 a_a, Matrix4x4 a_b) { return !(a_a == a_b); }

        public override bool Equals(object a_other)
        {
            return a_other is Matrix4x4 && this == (Matrix4x4)a_other;
        }

        public override int GetHashCode()
        {
            return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format("{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
                m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
        }
    }
}
