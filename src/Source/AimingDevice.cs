/*
 * Maintains a helper GameObject whose transform holds an aim direction and origin, created under
 * ref_base in the constructor. The step methods turn it by a fixed angle in its own axes and copy
 * the result into unFixedRotation. CorrectDeadzone then keeps its forward at least deadZone
 * degrees away from ref_base's down vector. Fix switches between following ref_base as a child and
 * standing free, where unFixedRotation is reapplied and the position is snapped to ref_origin on
 * each CorrectDeadzone call.
 */
using UnityEngine;

namespace Brametro
{
	class AimingDevice : MonoBehaviour
	{

		GameObject aimer; // Damn you, XKCD!

		float speedSlow;
		float speedFast;

		Transform ref_base;
		Transform ref_origin;

		/// <summary>
		/// Minimum angle in degrees allowed between the aim and -ref_base.up; the constructor
		/// defaults it to 55.
		/// </summary>
		float deadZone;

		bool fixedRotation; // Fixed in global space if True, else relative to ref_base
		Quaternion unFixedRotation; // Only used when fixedRotation == False

		public Quaternion rotation { get { return aimer.transform.rotation; } }
		public Vector3 position { 
			get { return aimer.transform.position; }
			set { aimer.transform.position = value; }
		}
		public Vector3 forward { get { return aimer.transform.forward; } }
		public Vector3 up { get { return aimer.transform.up; } }
		public Transform transform { get { return aimer.transform; } }

		public AimingDevice(Transform ref_base, Transform ref_origin,
							Vector3 baseAim, 
							Vector3 baseOrigin, 
							Vector3 baseNormal,
							float speedSlow, 
							float speedFast,
							float deadZone = 55.0f)
		{
			this.ref_base = ref_base;
			this.ref_origin = ref_origin;
			this.speedSlow = speedSlow;
			this.speedFast = speedFast;
			this.deadZone = deadZone;

			aimer = new GameObject("LazorAimingDevice");
			aimer.transform.parent = ref_base;
			aimer.transform.position = baseOrigin;
			aimer.transform.rotation = Quaternion.LookRotation(baseAim, baseNormal);
		}

		// Prevent the aimer from pointing too far away from ref_base.forward.
		// Returns true if a correction was made.
		public bool CorrectDeadzone()
		{
			if (fixedRotation)
			{
				// Example: with deadZone 55 and the aim 40° from -up, the correction is 15° (about
				// 0.26 rad), which turns the aim toward ref_base.up until it sits exactly 55°
				// away.
				if (Vector3.Angle(aimer.transform.forward, -ref_base.up) < deadZone)
				{
					Vector3 up = aimer.transform.up;
					float correction = (deadZone - Vector3.Angle(aimer.transform.forward, -ref_base.up)) * Mathf.Deg2Rad;
					aimer.transform.forward = Vector3.RotateTowards(aimer.transform.forward, ref_base.up, correction, correction);
					// Setting forward alone can change the roll, so the up vector saved before the
					// turn is reapplied.
					aimer.transform.rotation = Quaternion.LookRotation(aimer.transform.forward, up);
					return true;
				}
			}
			else
			{
				// Keep aimer firmly attached to the muzzle
				aimer.transform.position = ref_origin.position;
				// The check reads the stored rotation, and unFixedRotation is never overwritten
				// with the clamped result, so each call clamps afresh from the unclamped aim.
				if (Vector3.Angle(unFixedRotation * Vector3.forward, -ref_base.up) < deadZone)
				{
					Vector3 up = unFixedRotation * Vector3.up;
					float correction = (deadZone - Vector3.Angle(unFixedRotation * Vector3.forward, -ref_base.up)) * Mathf.Deg2Rad;
					aimer.transform.forward = Vector3.RotateTowards(unFixedRotation * Vector3.forward, ref_base.up, correction, correction);
					aimer.transform.rotation = Quaternion.LookRotation(aimer.transform.forward, up);
					return true;
				}
				aimer.transform.rotation = unFixedRotation;
			}
			return false;
		}

		public void SetLockDirection(Vector3 a, Vector3 up)
		{
			unFixedRotation = Quaternion.LookRotation(a, up);
		}

		/// <summary>
		/// Step in degrees per call: speedSlow while flight input is in precision mode, otherwise
		/// speedFast.
		/// </summary>
		private float Td()
		{
			return (FlightInputHandler.fetch.precisionMode) ? speedSlow : speedFast;
		}
		public void Right()
		{
			// Rotate works in the aimer's own axes, so yaw and pitch follow its current
			// orientation rather than ref_base's.
			aimer.transform.Rotate(Vector3.up, -Td());
			unFixedRotation = aimer.transform.rotation;
		}
		public void Left()
		{
			aimer.transform.Rotate(Vector3.up, Td());
			unFixedRotation = aimer.transform.rotation;
		}		
		public void Up()
		{
			aimer.transform.Rotate(Vector3.right, -Td());
			unFixedRotation = aimer.transform.rotation;
		}
		public void Down()
		{
			aimer.transform.Rotate(Vector3.right, Td());
			unFixedRotation = aimer.transform.rotation;
		}
		public void RollRight()
		{
			aimer.transform.Rotate(Vector3.forward, Td());
			unFixedRotation = aimer.transform.rotation;
		}
		public void RollLeft()
		{
			aimer.transform.Rotate(Vector3.forward, -Td());
			unFixedRotation = aimer.transform.rotation;
		}
		public void Fix(bool fix)
		{
			// Assigns fix to fixedRotation and branches on the new value.
			if (fixedRotation = fix)
			{
				aimer.transform.parent = ref_base;
				aimer.transform.position = ref_origin.position;
			}
			else
			{
				aimer.transform.parent = null;
				unFixedRotation = aimer.transform.rotation;
			}
		}

	}
}
