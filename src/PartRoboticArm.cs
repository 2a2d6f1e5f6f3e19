using UnityEngine;

namespace Brametro
{
	abstract class PartRoboticArm : Part
	{
		public abstract Transform armTip { get; }
		public string ModuleName;
		public LazorRoboticArmBuran robotArm;

		protected override void onFlightStart()
		{
			// Adds the module only when it is absent, so a repeated flight start does not add it
			// twice.
			if(!Modules.Contains(ModuleName)) AddModule(ModuleName);
		}
	}

	interface IRoboticArmControl
	{
		void Initialize();
		bool Fixed();
		void Gui();
	}

	interface IRoboticArmControlSuper
	{
		string title { get; }
		Vector3 cameraPosition { get; }
		Vector3 cameraForward { get; }
		Vector3 cameraNormal { get; }
	}
}
