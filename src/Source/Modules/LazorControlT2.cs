/*
 * AddTorque scales an event's "vector" by maxTorque and applies it as torque in the part's local
 * axes.
 */
using UnityEngine;

namespace Brametro
{
	class LazorControlT2 : PartModule
	{
		public float maxThrust = 20f;
		public float maxTorque = 5f;
		public bool receiveControl = true;

		public void AddTorque(BaseEventData data)
		{
			part.rigidbody.AddRelativeTorque(data.Get<Vector3>("vector") * maxTorque);
		}
	}
}
