/*
 * Aim passes an event's "vector" to the laser held by this part's LazorTriggerContinous module.
 */
using UnityEngine;

namespace Brametro
{
	class LazorControlT1 : PartModule
	{
		public bool underControl;
		public Vector3 aimingOrigin;

		public void Aim(BaseEventData data)
		{
			((LazorTriggerContinous)part.Modules["LazorTriggerContinous"]).Lazor.Aim(data.Get<Vector3>("vector"));
		}
	}
}
