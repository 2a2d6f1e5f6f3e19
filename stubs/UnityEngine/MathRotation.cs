// Stand-in for Unity math (Quaternion, Matrix4x4), not the real host. Left-handed, Euler angles in Z, X, Y order.
using System;
using static System.FormattableString;

namespace UnityEngine
{
	/// <summary>
	/// Quaternions in this stub compose by the Hamilton product and rotate vectors through the
	/// expanded rotation matrix. They can be built from an angle and axis, from Euler angles as
	/// Y·X·Z so Z applies first, from a look direction or from a from-to pair. They convert back to
	/// Euler angles, each in [0, 360). Matrix4x4 wraps System.Numerics, and TRS fills its first
	/// three columns with the rotated, scaled axes and its fourth with the position.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x = q.x * 2, y = q.y * 2, z = q.z * 2;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z, wx = q.w * x, wy = q.w * y, wz = q.w * z;
			return new Vector3((1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z);
		}
		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public Quaternion normalized
		{
			get
			{
				float m = (float)Math.Sqrt(Dot(this, this));
				return m < Mathf.Epsilon ? identity : new Quaternion(x / m, y / m, z / m, w / m);
			}
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double h = angle * Math.PI / 360, s = Math.Sin(h);
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(h));
		}
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public Vector3 eulerAngles
		{
			get
			{
				double m02 = 2.0 * (x * z + w * y), m22 = 1 - 2.0 * (x * x + y * y), m12 = 2.0 * (y * z - w * x);
				double m10 = 2.0 * (x * y + w * z), m11 = 1 - 2.0 * (x * x + z * z), m00 = 1 - 2.0 * (y * y + z * z), m20 = 2.0 * (x * z - w * y);
				double sx = Math.Max(-1, Math.Min(1, -m12)), ex = Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) < 0.99999) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
				else { ey = Math.Atan2(-m20, m00); ez = 0; }
				return new Vector3(Deg360(ex), Deg360(ey), Deg360(ez));
			}
		}
		static float Deg360(double rad)
		{
			float d = (float)(rad * 180 / Math.PI % 360);
			if (d <= 0) d += 360;
			return d >= 360 ? 0 : d;
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float m = forward.magnitude;
			if (m < Vector3.kEpsilon) { Console.WriteLine("Look rotation viewing vector is zero"); return identity; }
			Vector3 f = forward / m, r = Vector3.Cross(upwards, f);
			if (r.magnitude < Vector3.kEpsilon) return FromToRotation(Vector3.forward, f);
			r = r.normalized;
			return FromBasis(r, Vector3.Cross(f, r), f);
		}
		// Rotation whose matrix has the columns r, u, f.
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z, t = m00 + m11 + m22, s;
			double qx, qy, qz, qw;
			if (t > 0) { s = Math.Sqrt(t + 1) * 2; qw = s / 4; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s; }
			else if (m00 > m11 && m00 > m22) { s = Math.Sqrt(1 + m00 - m11 - m22) * 2; qw = (m21 - m12) / s; qx = s / 4; qy = (m01 + m10) / s; qz = (m02 + m20) / s; }
			else if (m11 > m22) { s = Math.Sqrt(1 + m11 - m00 - m22) * 2; qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = s / 4; qz = (m12 + m21) / s; }
			else { s = Math.Sqrt(1 + m22 - m00 - m11) * 2; qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = s / 4; }
			return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw).normalized;
		}
		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			from = from.normalized; to = to.normalized;
			float d = Vector3.Dot(from, to);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, from);
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(from, to);
			return new Quaternion(c.x, c.y, c.z, 1 + d).normalized;
		}


		public override bool Equals(object o) => o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		public override string ToString() => Invariant($"({x:F1}, {y:F1}, {z:F1}, {w:F1})");
	}

	// Column-vector convention like Unity (M * v).
	public struct Matrix4x4
	{
		System.Numerics.Matrix4x4 n;
		Matrix4x4(System.Numerics.Matrix4x4 n) { this.n = n; }
		public static Matrix4x4 identity => new Matrix4x4(System.Numerics.Matrix4x4.Identity);
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(a.n * b.n);
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0, 0), u = q * new Vector3(0, s.y, 0), f = q * new Vector3(0, 0, s.z);
			return new Matrix4x4(new System.Numerics.Matrix4x4(r.x, u.x, f.x, pos.x, r.y, u.y, f.y, pos.y, r.z, u.z, f.z, pos.z, 0, 0, 0, 1));
		}
	}
}
