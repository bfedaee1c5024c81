// Stand-in for the Unity engine, not the engine: vectors, rotations, Mathf, Random, Color and Bounds.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this (x, y, 0) { }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && this == v;
		public override int GetHashCode () => (x, y, z).GetHashCode ();
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";

		// A critically damped spring towards the target, over about smoothTime seconds.
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// Unlike Unity's SmoothDamp, there is no maximum speed and no check that stops the
			// result from passing the target.
			float omega = 2f / Math.Max (0.0001f, smoothTime);
			float x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			return target + (change + temp) * exp;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		internal Quaternion inverse => new Quaternion (-x, -y, -z, w);

		// Unity's order: about z, then x, then y; angles in degrees.
		public static Quaternion Euler (float x, float y, float z) => axis (0, 1, 0, y) * axis (1, 0, 0, x) * axis (0, 0, 1, z);

		static Quaternion axis (float ax, float ay, float az, float degrees)
		{
			float s = (float)Math.Sin (degrees * Mathf.Deg2Rad / 2);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (degrees * Mathf.Deg2Rad / 2));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * q.inverse;
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.01745329f;
		public static float Clamp01 (float v) => Math.Clamp (v, 0f, 1f);
		public static int Clamp (int v, int min, int max) => Math.Max (min, Math.Min (max, v));
		public static float Sign (float f) => f >= 0 ? 1f : -1f;
		public static float Atan2 (float y, float x) => (float)Math.Atan2 (y, x);
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		/// <summary>
		/// Draws from [0, 1) through System.Random, whereas Unity's value can also be exactly 1.
		/// </summary>
		public static float value => (float)random.NextDouble ();
		public static int Range (int min, int max) => max > min ? random.Next (min, max) : min;
		public static float Range (float min, float max) => min + value * (max - min);

		public static Vector2 insideUnitCircle {
			get {
				double angle = random.NextDouble () * 2 * Math.PI, r = Math.Sqrt (random.NextDouble ());
				return new Vector2 ((float)(r * Math.Cos (angle)), (float)(r * Math.Sin (angle)));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color (1, 0, 0, 1);
	}

	public struct Bounds
	{
		public Vector3 center;
	}
}
