// Stand-in for UnityEngine.Matrix4x4 (Unity 4 API): 4x4 transform matrix (column vectors, as Unity).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public float this[int row, int column]
        {
            get { return this[row + column * 4]; }
            set { this[row + column * 4] = value; }
        }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = r.x * s.x; m.m10 = r.y * s.x; m.m20 = r.z * s.x;
            m.m01 = u.x * s.y; m.m11 = u.y * s.y; m.m21 = u.z * s.y;
            m.m02 = f.x * s.z; m.m12 = f.y * s.z; m.m22 = f.z * s.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            Matrix4x4 res = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                {
                    float s = 0f;
                    for (int k = 0; k < 4; k++) s += lhs[r, k] * rhs[k, c];
                    res[r, c] = s;
                }
            return res;
        }

        public Vector3 MultiplyPoint3x4(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z + m03,
                m10 * v.x + m11 * v.y + m12 * v.z + m13,
                m20 * v.x + m21 * v.y + m22 * v.z + m23);
        }

        public Matrix4x4 inverse { get { return Inverse(this); } }

        public static Matrix4x4 Inverse(Matrix4x4 m)
        {
            // Gauss-Jordan elimination on a 4x8 block
            double[,] a = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++) a[r, c] = m[r, c];
                a[r, 4 + r] = 1.0;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                    if (System.Math.Abs(a[r, col]) > System.Math.Abs(a[pivot, col])) pivot = r;
                if (System.Math.Abs(a[pivot, col]) < 1e-12) return new Matrix4x4();
                if (pivot != col)
                    for (int c = 0; c < 8; c++) { double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t; }
                double d = a[col, col];
                for (int c = 0; c < 8; c++) a[col, c] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == col) continue;
                    double f = a[r, col];
                    if (f == 0.0) continue;
                    for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
                }
            }
            Matrix4x4 res = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++) res[r, c] = (float)a[r, 4 + c];
            return res;
        }
    }
}
