// A stand-in for the Unity engine: vectors, rotations, colours and the other value types; System.Numerics does the math.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 nv { get { return new N.Vector3(x, y, z); } }
		/// <summary>
		/// Any index other than 0 or 1 gives z; Unity's indexer throws for an index outside 0 to 2.
		/// </summary>
		internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return nv.Length(); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.nv + b.nv); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.nv - b.nv); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.nv); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.nv * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.nv * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.nv / d); }
		// Equal within a tiny tolerance, as the engine compares.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).nv.LengthSquared() < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return nv.GetHashCode(); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion r, Vector3 v) { return new Vector3(N.Vector3.Transform(v.nv, r.q)); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Slerp(a.q, b.q, t)); }

		// Z first, then X, then Y, in degrees.
		public static Quaternion Euler(Vector3 e)
		{
			const float r = MathF.PI / 180;
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * r, e.x * r, e.z * r));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
				float pitch = MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)), yaw, roll = 0;
				if (MathF.Abs(f.y) < 0.99999f)
				{
					yaw = MathF.Atan2(f.x, f.z);
					roll = MathF.Atan2(r.y, u.y);
				}
				else yaw = MathF.Atan2(-r.z, r.x);
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(float a)
		{
			float d = a * 180 / MathF.PI;
			d = d < 0 ? d + 360 : d;
			return d >= 359.9999f ? 0 : d;
		}

		// Where up lies along forward, another axis stands in for it, so the rotation stays real.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			// A zero forward normalizes to NaN here, where Unity logs a message and returns the
			// identity.
			N.Vector3 f = N.Vector3.Normalize(forward.nv), up = upwards.nv;
			if (N.Vector3.Cross(up, f).LengthSquared() < 1e-10f)
			{
				up = N.Vector3.Cross(f, N.Vector3.UnitX);
				if (up.LengthSquared() < 1e-10f) up = N.Vector3.Cross(f, N.Vector3.UnitY);
			}
			N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(up, f)), u = N.Vector3.Cross(f, r);
			N.Matrix4x4 m = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		public static Color operator *(Color x, float d) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Matrix4x4
	{
		internal N.Matrix4x4 m;
		internal Matrix4x4(N.Matrix4x4 m) { this.m = m; }
		internal Vector3 MultiplyPoint(Vector3 p) { return new Vector3(N.Vector3.Transform(p.nv, m)); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = new Vector3(N.Vector3.Normalize(direction.nv)); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		/// <summary>
		/// Internal here, so scripts cannot read it as they can in Unity.
		/// </summary>
		internal float distance;
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		/// <summary>
		/// NextDouble never reaches 1, so max itself is never returned, while Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
	}

	public static class Time
	{
		// One fixed step.
		public static float deltaTime { get { return 0.02f; } }
	}
}
