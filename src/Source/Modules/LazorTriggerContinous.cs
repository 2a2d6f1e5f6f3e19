/*
 * Each physics tick turns the laser on or off to match triggerOn, then updates it; the green laser
 * is created on first use.
 */
using UnityEngine;

namespace Brametro
{
	class LazorTriggerContinous : PartModule
	{
		public bool triggerOn;
		public string triggerName = "Fire";
		Lazor lazor;

		public Lazor Lazor
		{
			get { return lazor ?? (lazor = new Lazor(part.transform, Color.green)); }
		}

		public override void OnFixedUpdate()
		{
			if (triggerOn) Lazor.On();
			else Lazor.Off();
			Lazor.Update();
		}
	}
}
