// Stand-in for XNA Framework 3.1: vectors, matrices, colours and rectangles.
// The math is real and uses XNA's row-vector convention (world = scale * rotation * translation);
// System.Numerics does the work underneath.
using System;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator *(float s, Vector2 a) { return a * s; }
        public static Vector2 operator /(Vector2 a, float s) { return new Vector2(a.X / s, a.Y / s); }

        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(float value) { X = Y = Z = value; }

        internal Vector3(Num.Vector3 v) { X = v.X; Y = v.Y; Z = v.Z; }
        internal Num.Vector3 N { get { return new Num.Vector3(X, Y, Z); } }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 UnitX { get { return new Vector3(1, 0, 0); } }
        public static Vector3 UnitY { get { return new Vector3(0, 1, 0); } }
        public static Vector3 UnitZ { get { return new Vector3(0, 0, 1); } }
        public static Vector3 Up { get { return UnitY; } }

        public float Length() { return N.Length(); }
        public float LengthSquared() { return N.LengthSquared(); }

        /// <summary>A zero vector becomes NaN, as in XNA.</summary>
        public void Normalize() { this = this / Length(); }

        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(Num.Vector3.Cross(a.N, b.N)); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.X, -a.Y, -a.Z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
        public static Vector3 operator *(float s, Vector3 a) { return a * s; }
        public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return N.GetHashCode(); }

        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + "}"; }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        /// <summary>
        /// This private constructor only accepts a System.Numerics matrix. XNA's public constructor
        /// taking sixteen floats is absent.
        /// </summary>
        Matrix(Num.Matrix4x4 m)
        {
            M11 = m.M11; M12 = m.M12; M13 = m.M13; M14 = m.M14;
            M21 = m.M21; M22 = m.M22; M23 = m.M23; M24 = m.M24;
            M31 = m.M31; M32 = m.M32; M33 = m.M33; M34 = m.M34;
            M41 = m.M41; M42 = m.M42; M43 = m.M43; M44 = m.M44;
        }

        Num.Matrix4x4 N
        {
            get
            {
                return new Num.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24,
                                       M31, M32, M33, M34, M41, M42, M43, M44);
            }
        }

        public static Matrix Identity { get { return new Matrix(Num.Matrix4x4.Identity); } }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 target, Vector3 up)
        {
            return new Matrix(Num.Matrix4x4.CreateLookAt(cameraPosition.N, target.N, up.N));
        }
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float near, float far)
        {
            return new Matrix(Num.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, near, far));
        }
        public static Matrix CreateRotationX(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateRotationZ(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationZ(radians)); }
        public static Matrix CreateScale(float scale) { return new Matrix(Num.Matrix4x4.CreateScale(scale)); }
        public static void CreateScale(float scale, out Matrix result) { result = CreateScale(scale); }
        public static Matrix CreateTranslation(Vector3 position) { return new Matrix(Num.Matrix4x4.CreateTranslation(position.N)); }
        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Matrix(Num.Matrix4x4.CreateFromAxisAngle(axis.N, angle));
        }
        public static void CreateFromAxisAngle(ref Vector3 axis, float angle, out Matrix result)
        {
            result = CreateFromAxisAngle(axis, angle);
        }
        public static Matrix Multiply(Matrix a, Matrix b) { return new Matrix(a.N * b.N); }
        public static void Multiply(ref Matrix a, ref Matrix b, out Matrix result) { result = Multiply(a, b); }
        public static Matrix Lerp(Matrix a, Matrix b, float amount)
        {
            return new Matrix(Num.Matrix4x4.Lerp(a.N, b.N, amount));
        }
        public static Matrix operator *(Matrix a, Matrix b) { return Multiply(a, b); }
    }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float TwoPi = (float)(Math.PI * 2);
        public const float PiOver2 = (float)(Math.PI / 2);
        public const float PiOver4 = (float)(Math.PI / 4);

        public static float ToRadians(float degrees) { return degrees * Pi / 180f; }
        public static float Lerp(float a, float b, float amount) { return a + (b - a) * amount; }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a)
        {
            R = Channel(r); G = Channel(g); B = Channel(b); A = Channel(a);
        }
        public Color(Vector4 v) : this(v.X, v.Y, v.Z, v.W) { }
        Color(byte r, byte g, byte b) { R = r; G = g; B = b; A = 255; }

        static byte Channel(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }

        public Vector3 ToVector3() { return new Vector3(R / 255f, G / 255f, B / 255f); }

        public static Color Lerp(Color a, Color b, float amount)
        {
            return new Color(MathHelper.Lerp(a.R, b.R, amount) / 255f, MathHelper.Lerp(a.G, b.G, amount) / 255f,
                             MathHelper.Lerp(a.B, b.B, amount) / 255f, MathHelper.Lerp(a.A, b.A, amount) / 255f);
        }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color DarkRed { get { return new Color(139, 0, 0); } }
        public static Color LimeGreen { get { return new Color(50, 205, 50); } }
        public static Color Navy { get { return new Color(0, 0, 128); } }
        public static Color PowderBlue { get { return new Color(176, 224, 230); } }
    }
}
