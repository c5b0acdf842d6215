// Stand-in for UnityEngine.Matrix4x4 (Unity engine, not available here): 4x4 transform matrix (column vectors).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [InlineArray(16)]
    internal struct Floats16 { float _e; }

    public struct Matrix4x4
    {
        Floats16 _m;

        public float this[int row, int column] { get => _m[row + column * 4]; set => _m[row + column * 4] = value; }

        public static Matrix4x4 identity { get { Matrix4x4 m = new Matrix4x4(); m[0, 0] = m[1, 1] = m[2, 2] = m[3, 3] = 1f; return m; } }

        public static Matrix4x4 Translate(Vector3 v) { Matrix4x4 m = identity; m[0, 3] = v.x; m[1, 3] = v.y; m[2, 3] = v.z; return m; }
        public static Matrix4x4 Scale(Vector3 v) { Matrix4x4 m = identity; m[0, 0] = v.x; m[1, 1] = v.y; m[2, 2] = v.z; return m; }
        public static Matrix4x4 Rotate(Quaternion q)
        {
            Matrix4x4 m = identity;
            Vector3 c0 = q * Vector3.right, c1 = q * Vector3.up, c2 = q * Vector3.forward;
            for (int r = 0; r < 3; r++) { m[r, 0] = c0[r]; m[r, 1] = c1[r]; m[r, 2] = c2[r]; }
            return m;
        }
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => Translate(pos) * Rotate(q) * Scale(s);

        /// <summary>
        /// Unity's Matrix4x4 also offers MultiplyPoint, MultiplyVector, inverse and transpose, and
        /// multiplies by a Vector4; only the matrix-by-matrix product exists here.
        /// </summary>
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            return m;
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < 16; i++) sb.Append(this[i / 4, i % 4].ToString("F5", System.Globalization.CultureInfo.InvariantCulture)).Append(i % 4 == 3 ? "\n" : "\t");
            return sb.ToString();
        }
    }
}
