// Stand-in for Unity: colliders, ray casts against their bounds, rigidbodies that only add up forces. Not the real host.
// It lets the code run; it does not simulate.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (var c in Player.live.OfType<Collider>().ToArray())
			{
				if (c.destroyed) continue;
				float t;
				// Tests each collider's axis-aligned world bounds, unlike Unity, which tests its
				// real shape.
				if (Enter(c.bounds, origin, d, out t) && t <= distance && t < hit.distance)
					hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float tmin)
		{
			float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(D[i]) < 1e-12f)
				{
					if (O[i] < lo[i] || O[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - O[i]) / D[i], t2 = (hi[i] - O[i]) / D[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) tmin = t1;
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			return tmin >= 0;
		}
	}

	public class Collider : Component
	{
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = LocalSize, ls = transform.lossyScale;
				Quaternion r = transform.rotation;
				Vector3 ax = r * Vector3.right * (s.x * ls.x * 0.5f), ay = r * Vector3.up * (s.y * ls.y * 0.5f), az = r * Vector3.forward * (s.z * ls.z * 0.5f);
				Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.position, e * 2);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 torque;

		/// <summary>
		/// Empty: the force is dropped, unlike Unity, which applies it.
		/// </summary>
		public void AddForce(Vector3 f) { }
		/// <summary>
		/// Only sums world-space torque into a field; Unity applies it in simulation.
		/// </summary>
		public void AddRelativeTorque(Vector3 t) { torque += transform.TransformDirection(t); }
	}
}
