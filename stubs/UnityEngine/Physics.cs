// Stand-in for Unity: colliders, ray casts against their bounds, rigidbodies that only add up forces. Not the real host.
// It lets the code run; it does not simulate.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (var c in Player.live.OfType<Collider>().ToArray())
			{
				if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector3 n;
				if (Enter(c.bounds, origin, d, out t, out n) && t <= distance && t < hit.distance)
					hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float tmin, out Vector3 n)
		{
			float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
			tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			n = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(D[i]) < 1e-12f)
				{
					if (O[i] < lo[i] || O[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - O[i]) / D[i], t2 = (hi[i] - O[i]) / D[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; n = D[i] > 0 ? -axes[i] : axes[i]; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			return tmin >= 0;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public virtual Bounds bounds
		{
			get
			{
				Vector3 s = LocalSize, ls = transform.lossyScale;
				Quaternion r = transform.rotation;
				Vector3 ax = r * Vector3.right * (s.x * ls.x * 0.5f), ay = r * Vector3.up * (s.y * ls.y * 0.5f), az = r * Vector3.forward * (s.z * ls.z * 0.5f);
				Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(LocalCenter), e * 2);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 ls = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(ls.x), Math.Max(Math.Abs(ls.y), Math.Abs(ls.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public Vector3 force, torque;

		public Vector3 worldCenterOfMass { get { return transform.position; } }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { force += f; }
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { force += transform.TransformDirection(f); }
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { torque += t; }
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { torque += transform.TransformDirection(t); }
		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			force += f;
			torque += Vector3.Cross(position - worldCenterOfMass, f);
		}
	}
}
