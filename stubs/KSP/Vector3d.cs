// Stand-in for KSP math (Vector3d, KSP's double vector), not the real host.
using System;
using UnityEngine;

public struct Vector3d
{
	public double x, y, z;
	public Vector3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3d zero => new Vector3d(0, 0, 0);
	public double magnitude => Math.Sqrt(x * x + y * y + z * z);
	public Vector3d normalized { get { double m = magnitude; return m > 1e-5 ? this / m : zero; } }

	public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
	// Mixed operators, so that Vector3 - Vector3d is not ambiguous between the two implicit conversions.
	public static Vector3d operator -(Vector3d a, Vector3 b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3d operator -(Vector3 a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3d operator *(Vector3d a, double d) => new Vector3d(a.x * d, a.y * d, a.z * d);
	public static Vector3d operator /(Vector3d a, double d) => new Vector3d(a.x / d, a.y / d, a.z / d);
	public static implicit operator Vector3(Vector3d v) => new Vector3((float)v.x, (float)v.y, (float)v.z);
	public static implicit operator Vector3d(Vector3 v) => new Vector3d(v.x, v.y, v.z);

	public static double Dot(Vector3d a, Vector3d b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3d Cross(Vector3d a, Vector3d b) => new Vector3d(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}
