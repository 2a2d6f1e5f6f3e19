/*
 * A visible laser beam. Once on, each Update casts a ray from the origin transform along the aim,
 * up to the range. The line renderer is drawn to the hit point or to the end of the range, and
 * flags whether something was hit and whether it belongs to the same vessel as the origin.
 */
using UnityEngine;

namespace Brametro
{
	class Lazor
	{
		Transform origin;
		Part originPart;
		Color color;
		Vector3 aim;
		Vector3 hitPoint;
		float range = 2500f;
		LineRenderer line;
		public bool isOn;
		public bool LazorIsHittingSomething;
		public bool LazorIsHittingOwnVessel;

		public Lazor(Transform origin, Color color)
		{
			this.origin = origin;
			this.color = color;
			originPart = PartOf(origin);
			// The beam starts along the origin's up axis until Aim is called.
			aim = origin.up;
			line = new GameObject("Lazor beam").AddComponent<LineRenderer>();
			line.useWorldSpace = true;
			line.material = new Material(Shader.Find("Particles/Additive"));
			line.SetColors(color, color);
			line.SetWidth(0.1f, 0.1f);
			line.SetVertexCount(2);
			line.enabled = false;
		}

		public void On() { isOn = true; line.enabled = true; }

		public void Off()
		{
			isOn = false;
			line.enabled = false;
			LazorIsHittingSomething = false;
			LazorIsHittingOwnVessel = false;
		}

		public void SetRange(float range) { this.range = range; }
		public Color GetColor() { return color; }
		/// <summary>
		/// Only the direction is kept; Aim with a vector of any length gives a unit aim.
		/// </summary>
		public void Aim(Vector3 dir) { aim = dir.normalized; }
		public Vector3 GetAim() { return aim; }
		public Vector3 GetOrigin() { return origin.position; }
		public Vector3 GetHitPoint() { return hitPoint; }

		public void Update()
		{
			// The line follows isOn on every call, also after isOn is set directly without On or
			// Off.
			line.enabled = isOn;
			if (!isOn) return;
			Vector3 o = origin.position;
			RaycastHit hit;
			LazorIsHittingSomething = Physics.Raycast(o, aim, out hit, range);
			if (LazorIsHittingSomething)
			{
				hitPoint = hit.point;
				Part p = PartOf(hit.collider.transform);
				// False when either end is not part of a Part, so hitting terrain or a loose
				// object never counts as own vessel.
				LazorIsHittingOwnVessel = p != null && originPart != null && p.vessel == originPart.vessel;
			}
			else
			{
				// With no hit the beam ends at full range: aiming straight up with range 5000 ends
				// 5000 m above the origin.
				hitPoint = o + aim * range;
				LazorIsHittingOwnVessel = false;
			}
			line.SetPosition(0, o);
			line.SetPosition(1, hitPoint);
		}

		static Part PartOf(Transform t)
		{
			// Walks up the parents until a Part is found, so a collider on a child object still
			// counts for its part.
			for (; t != null; t = t.parent)
			{
				Part p = t.gameObject.GetComponent<Part>();
				if (p != null) return p;
			}
			return null;
		}
	}
}
