// Stand-in for Unity math (vectors and Mathf), not the real host.
using System;
using static System.FormattableString;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3
	{
		public const float kEpsilon = 1e-5f;
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => Normalize(this);
		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > kEpsilon ? v / m : zero; }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < kEpsilon * kEpsilon;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f) return 0;
			return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
		{
			Vector3 d = target - current; float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
		// Rodrigues rotation of v about the unit axis k by rad radians.
		static Vector3 Turn(Vector3 v, Vector3 k, float rad)
		{
			float c = (float)Math.Cos(rad), s = (float)Math.Sin(rad);
			return v * c + Cross(k, v) * s + k * (Dot(k, v) * (1 - c));
		}
		static Vector3 Ortho(Vector3 n)
		{
			if (Math.Abs(n.z) > 0.70710678f) { float k = 1 / (float)Math.Sqrt(n.y * n.y + n.z * n.z); return new Vector3(0, -n.z * k, n.y * k); }
			float j = 1 / (float)Math.Sqrt(n.x * n.x + n.y * n.y); return new Vector3(-n.y * j, n.x * j, 0);
		}
		static float ClampedMove(float a, float b, float max) { float d = b - a; return d > 0 ? a + Math.Min(d, max) : a - Math.Min(-d, max); }
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float cm = current.magnitude, tm = target.magnitude;
			if (cm > kEpsilon && tm > kEpsilon)
			{
				Vector3 cn = current / cm, tn = target / tm;
				float dot = Dot(cn, tn);
				if (dot > 1 - kEpsilon) return MoveTowards(current, target, maxMagnitudeDelta);
				Vector3 r = dot < -1 + kEpsilon ? Turn(cn, Ortho(cn), maxRadiansDelta)
					: Turn(cn, Normalize(Cross(cn, tn)), Math.Min(maxRadiansDelta, (float)Math.Acos(dot)));
				return r * ClampedMove(cm, tm, maxMagnitudeDelta);
			}
			return MoveTowards(current, target, maxMagnitudeDelta);
		}
		public static Vector3 Project(Vector3 v, Vector3 n)
		{
			float s = n.sqrMagnitude;
			return s < Mathf.Epsilon ? zero : n * (Dot(v, n) / s);
		}
		public static Vector3 ProjectOnPlane(Vector3 v, Vector3 planeNormal) => v - Project(v, planeNormal);
		public static Vector3 Exclude(Vector3 excludeThis, Vector3 fromThat) => ProjectOnPlane(fromThat, excludeThis);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public bool Equals(Vector3 v) => x == v.x && y == v.y && z == v.z;
		public override bool Equals(object o) => o is Vector3 v && Equals(v);
		public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		public override string ToString() => Invariant($"({x:F1}, {y:F1}, {z:F1})");
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2f / 360f, Rad2Deg = 1f / Deg2Rad, Epsilon = float.Epsilon;
		public static float Abs(float f) => Math.Abs(f);
		public static float Asin(float f) => (float)Math.Asin(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
	}
}

namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// A fixed seed, so every run draws the same sequence in this stub; Unity seeds its
		/// generator differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(1);
		public static float value { get { return (float)rng.NextDouble(); } }
		/// <summary>
		/// value stays below 1, so max is reached only through float rounding; Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static Vector3 onUnitSphere { get { return new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized; } }
	}
}
