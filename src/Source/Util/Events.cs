/*
 * Provides static game-wide events and per-instance local events, each backed by a delegate that
 * starts as a no-op lambda so the Register methods can invoke it without a null check. Register
 * methods log the change, then invoke every subscriber. Reset puts the static delegates back to
 * no-ops, which drops all subscribers.
 */
using UnityEngine;

namespace Brametro {
	static class Events
	{
		public delegate void OnVesselChange ();
		public delegate void OnKerbalKilled ();
		public delegate void OnVesselDestroyed ();

		/// <summary>
		/// Because the empty lambda can never be unsubscribed, removing handlers with -= can never
		/// leave these fields null.
		/// </summary>
		static OnVesselChange _onVesselChange = () => {};
		static OnKerbalKilled _onKerbalKilled = () => {};
		static OnVesselDestroyed _onVesselDestroyed = () => {};

		// Should be done when starting to use the resource
		public static void Reset() {
			_onVesselChange = () => {};
			_onKerbalKilled = () => {};
			_onVesselDestroyed = () => {};
		}

		/// <summary>
		/// Explicit add/remove accessors route subscriptions to the private delegate, so outside
		/// code can subscribe but cannot invoke or replace it.
		/// </summary>
		public static event OnVesselChange onVesselChange { add { _onVesselChange += value; } remove { _onVesselChange -= value; } }

		public static void RegisterVesselChange(string from, string to)
		{
			// The handlers take no arguments, so from and to reach only the log.
			RuntimeLogic.Instance.Log("[Brametro.Events: Vessel changed from " + from + " to " + to + "]", true);
			_onVesselChange();
		}

		public static event OnKerbalKilled onKerbalKilled { add { _onKerbalKilled += value; } remove { _onKerbalKilled -= value; } }

		public static void RegisterKerbalKilled(string name) {
			MonoBehaviour.print("[Brametro.Events: " + name + " was killed in action]");
			_onKerbalKilled();
		}

		public static event OnVesselDestroyed onVesselDestroyed { add { _onVesselDestroyed += value; } remove { _onVesselDestroyed -= value; } }

		public static void RegisterVesselDestroyed(string name) {
			MonoBehaviour.print("[Brametro.Events: " + name + " was destroyed]");
			_onVesselDestroyed();
		}
	}

	class LocalEvents
	{
		public delegate void OnStageChange(VesselIteratorOwn vi);
		public delegate void OnSituationChange();
		public delegate void OnSoIChange();

		/// <summary>
		/// Each LocalEvents instance keeps its own subscriber lists, and the stage handlers receive
		/// the iterator passed to RegisterStageChange.
		/// </summary>
		OnStageChange _onStageChange = (VesselIteratorOwn vi) => {};
		public event OnStageChange onStageChange { add { _onStageChange += value; } remove { _onStageChange -= value; } }
		public void RegisterStageChange(VesselIteratorOwn vi)
		{
			MonoBehaviour.print("[Brametro.Events: Stage change on vessel " + vi.vessel.name + "]");
			_onStageChange(vi);
		}

		OnSituationChange _onSituationChange = () => {};
		public event OnSituationChange onSituationChange { add { _onSituationChange += value; } remove { _onSituationChange -= value; } }
		public void RegisterSituationChange(string from, string to)
		{
			MonoBehaviour.print("Brametro.Events: [Situation changed from " + from + " to " + to + "]");
			_onSituationChange();
		}

		OnSoIChange _onSoIChange = () => {};
		public event OnSoIChange onSoIChange { add { _onSoIChange += value; } remove { _onSoIChange -= value; } }
		public void RegisterSoIChange(string from, string to)
		{
			MonoBehaviour.print("[Brametro.Events: SoI changed from " + from + " to " + to + "]");
			_onSoIChange();
		}
	}
}
