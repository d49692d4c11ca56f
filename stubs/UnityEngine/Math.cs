// Stand-in for the Unity engine's math types (vectors, Quaternion kept as euler angles, Mathf, Color, Rect, Ray, Random).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static float Angle(Vector2 from, Vector2 to)
		{
			float m = from.magnitude * to.magnitude;
			return m < 1e-15f ? 0 : Mathf.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y) / m, -1, 1)) * Mathf.Rad2Deg;
		}
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	/// <summary>A rotation kept as its euler angles (degrees, applied z, x, then y as Unity does).</summary>
	public struct Quaternion
	{
		Vector3 euler;
		public static Quaternion identity { get { return new Quaternion(); } }
		/// <summary>
		/// Each angle is only wrapped into 0..360 and otherwise read back as it was set. Unity
		/// rebuilds the angles from the quaternion, so setting x to 100 reads back as (80, 180,
		/// 180) in Unity but as (100, 0, 0) here.
		/// </summary>
		public Vector3 eulerAngles { get { return Normalize(euler); } set { euler = value; } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { euler = euler }; }
		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
		/// <summary>
		/// Each euler angle is interpolated on its own, the shorter way around. Unity's
		/// Quaternion.Lerp interpolates the rotation as a quaternion, so the in-between rotations
		/// differ once more than one axis changes.
		/// </summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return Euler(Mathf.LerpAngle(a.euler.x, b.euler.x, t), Mathf.LerpAngle(a.euler.y, b.euler.y, t), Mathf.LerpAngle(a.euler.z, b.euler.z, t));
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x = q.euler.x * Mathf.Deg2Rad, y = q.euler.y * Mathf.Deg2Rad, z = q.euler.z * Mathf.Deg2Rad;
			v = new Vector3(v.x * Mathf.Cos(z) - v.y * Mathf.Sin(z), v.x * Mathf.Sin(z) + v.y * Mathf.Cos(z), v.z);
			v = new Vector3(v.x, v.y * Mathf.Cos(x) - v.z * Mathf.Sin(x), v.y * Mathf.Sin(x) + v.z * Mathf.Cos(x));
			return new Vector3(v.x * Mathf.Cos(y) + v.z * Mathf.Sin(y), v.y, -v.x * Mathf.Sin(y) + v.z * Mathf.Cos(y));
		}
		internal static Vector3 Normalize(Vector3 e) { return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360)); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			if (delta > 180)
				delta -= 360;
			return a + delta * Clamp01(t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Random
	{
		static System.Random random;
		/// <summary>Seeded afresh on each engine start (Engine.Reset drops it), as Unity seeds its Random on each run.</summary>
		static System.Random Source { get { return random ?? (random = new System.Random()); } }
		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>The maximum is excluded (min when max is not above it).</summary>
		public static int Range(int min, int max) { return max <= min ? min : Source.Next(min, max); }
		/// <summary>Both ends are included.</summary>
		public static float Range(float min, float max) { return min + (float)Source.NextDouble() * (max - min); }
	}
}
