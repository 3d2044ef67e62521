// Stand-in for the XNA Framework 3.1 (math types): the work is handed on to System.Numerics,
// whose conventions (row vectors, right-handed) are the same as XNA's.
using System;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2);

        public static float ToRadians(float degrees) { return degrees * Pi / 180f; }
        public static float ToDegrees(float radians) { return radians * 180f / Pi; }
        public static float Lerp(float value1, float value2, float amount) { return value1 + (value2 - value1) * amount; }

        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Math.Max(0f, Math.Min(1f, amount));
            return Lerp(value1, value2, t * t * (3f - 2f * t));
        }
    }

    public struct Point
    {
        public int X;
        public int Y;
        public static Point Zero { get { return new Point(); } }
        public Point(int x, int y) { X = x; Y = y; }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public struct Vector2
    {
        public float X;
        public float Y;
        public static Vector2 Zero { get { return new Vector2(); } }
        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float value) : this(value, value, value) { }
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 Forward { get { return new Vector3(0, 0, -1); } }

        internal Num.Vector3 N { get { return new Num.Vector3(X, Y, Z); } }
        internal static Vector3 From(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public void Normalize() { this = Normalize(this); }
        public static Vector3 Normalize(Vector3 value) { return From(Num.Vector3.Normalize(value.N)); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return From(Num.Vector3.Cross(a.N, b.N)); }
        public static Vector3 Transform(Vector3 position, Matrix matrix) { return From(Num.Vector3.Transform(position.N, matrix.M)); }
        public static Vector3 Transform(Vector3 value, Quaternion rotation) { return From(Num.Vector3.Transform(value.N, rotation.Q)); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float amount) { return From(Num.Vector3.Lerp(a.N, b.N, amount)); }

        public static Vector3 SmoothStep(Vector3 a, Vector3 b, float amount)
        {
            return new Vector3(MathHelper.SmoothStep(a.X, b.X, amount), MathHelper.SmoothStep(a.Y, b.Y, amount), MathHelper.SmoothStep(a.Z, b.Z, amount));
        }

        public static Vector3 Hermite(Vector3 value1, Vector3 tangent1, Vector3 value2, Vector3 tangent2, float amount)
        {
            float s2 = amount * amount, s3 = s2 * amount;
            return From(value1.N * (2 * s3 - 3 * s2 + 1) + value2.N * (-2 * s3 + 3 * s2)
                + tangent1.N * (s3 - 2 * s2 + amount) + tangent2.N * (s3 - s2));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.N + b.N); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.N - b.N); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// The components live only in an internal System.Numerics value, unlike XNA's Quaternion,
        /// which has public X, Y, Z and W fields.
        /// </summary>
        internal Num.Quaternion Q;
        internal Quaternion(Num.Quaternion q) { Q = q; }
    }

    public struct Matrix
    {
        internal Num.Matrix4x4 M;
        internal Matrix(Num.Matrix4x4 m) { M = m; }

        public static Matrix Identity { get { return new Matrix(Num.Matrix4x4.Identity); } }
        /// <summary>
        /// Translation is read-only in this stub, unlike XNA, where it can also be set. This Matrix
        /// also has none of XNA's public M11 to M44 fields.
        /// </summary>
        public Vector3 Translation { get { return Vector3.From(M.Translation); } }

        public static Matrix CreateLookAt(Vector3 position, Vector3 target, Vector3 up) { return new Matrix(Num.Matrix4x4.CreateLookAt(position.N, target.N, up.N)); }
        public static Matrix CreatePerspectiveFieldOfView(float fov, float aspect, float near, float far) { return new Matrix(Num.Matrix4x4.CreatePerspectiveFieldOfView(fov, aspect, near, far)); }
        public static Matrix CreateRotationX(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll) { return new Matrix(Num.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll)); }
        public static Matrix CreateScale(Vector3 scales) { return new Matrix(Num.Matrix4x4.CreateScale(scales.N)); }
        public static Matrix CreateTranslation(Vector3 position) { return new Matrix(Num.Matrix4x4.CreateTranslation(position.N)); }
        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.M * b.M); }

        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            Num.Vector3 s, t;
            Num.Quaternion r;
            bool done = Num.Matrix4x4.Decompose(M, out s, out r, out t);
            scale = Vector3.From(s);
            rotation = new Quaternion(r);
            translation = Vector3.From(t);
            return done;
        }
    }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;
    }

    public class BoundingFrustum
    {
        /// <summary>
        /// The matrix is ignored and nothing is stored, unlike XNA, whose BoundingFrustum builds
        /// its planes from the matrix and keeps it in its Matrix property.
        /// </summary>
        public BoundingFrustum(Matrix value) { }
    }
}
