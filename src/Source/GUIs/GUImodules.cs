/*
 * Lists the configured tier-two and tier-one modules as toggle buttons, and on each physics tick
 * steers or aims the parts tied to every toggled module. WindowGUI writes the user's choices
 * (toggle, proximity range, trigger, mouse-look lock) into the ModuleInfo objects kept in
 * system.config. OnFixedUpdate reads those same objects and sends commands to the parts that
 * modulesCounterparts lists under each module's counterpart indices. ModuleTriggerOn sets a flag
 * that WindowGUI merges into the tier-one trigger state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brametro
{
	internal class GUImodules :GUItab
	{
		public GUImodules (LazorSystem system) : base (system)
		{
			// With no modules of either tier the tab reports that it has nothing to show.
			if (system.config.modulesT1Active.Count + system.config.modulesT2Active.Count == 0) this.hasContent = false;
		}

		public override string Name
		{
			get { return "Modules"; }
		}

		public override String GetTabName ()
		{
			return "Modules";
		}

		public override void DrawGUI (String name)
		{
			GUI.skin = Util.LazorSkin;
			// GUILayout.Window returns the rectangle after any drag, and it is kept back on screen
			// only while the window is undocked.
			windowPos = GUILayout.Window (id, windowPos, WindowGUI, name);
			if (!docked)
				windowPos = Util.ClampToScreen (windowPos);
		}

		public override void WindowGUI (int windowID)
		{
			Header ();
				for(int i=0;i<modulesT2Active.Count();i++)
				{
					modulesT2Active[i].toggle=GUILayout.Toggle(modulesT2Active[i].toggle,modulesT2Active[i].title,Util.Button_bold,GUILayout.Height(26));
					if(modulesT2Active[i].toggle)
					{
						if(modulesT2Active[i].behaviours.Contains("LazorWarhead"))
						{
							GUIsubsystems.DividerTop();
							modulesT2Active[i].proximitydetonate=GUILayout.Toggle(modulesT2Active[i].proximitydetonate,"Proximity Detonation");
							if(modulesT2Active[i].proximitydetonate)
							{
								GUILayout.BeginHorizontal();
								GUILayout.Label("Range: ");
								// Newlines and dots are stripped, so typing 12.5 becomes 125,
								// which is then clamped; text that fails to parse, such as an
								// empty field, leaves the stored range unchanged.
								string rangeText=GUILayout.TextField(modulesT2Active[i].proximitydetonate_range.ToString()).Replace("\n", "").Replace("\r", "").Replace(".","");
								float range;
								if(Single.TryParse(rangeText,out range))
									modulesT2Active[i].proximitydetonate_range=Mathf.Clamp(range,0,modulesT2Active[i].proximitydetonate_maxrange);
								GUILayout.Label("Max= "+modulesT2Active[i].proximitydetonate_maxrange);
								GUILayout.EndHorizontal();
							}
							GUIsubsystems.DividerBottom();
						}
					}	
				}

				for(int i=0;i<modulesT1Active.Count();i++)
				{
					modulesT1Active[i].toggle=GUILayout.Toggle(modulesT1Active[i].toggle,modulesT1Active[i].title,Util.Button_bold,GUILayout.Height(26));
					if(modulesT1Active[i].toggle)
					{
						if(modulesT1Active[i].behaviours.Contains("LazorTriggerContinous"))
						{
							GUIsubsystems.DividerTop();
							// RepeatButton is true only in frames where it is held, so the trigger
							// also stays on while fireSunbeam is set from outside.
							modulesT1Active[i].triggerOn=GUILayout.RepeatButton(modulesT1Active[i].triggerName) || fireSunbeam;
							
							system.SunbeamLock=GUILayout.Toggle(system.SunbeamLock,"Toggle MouseLook");
							if(system.SunbeamLock)GUILayout.Label("Hit hotkey \"1\" or \"2\" to exit this mode");
							GUIsubsystems.DividerBottom();
						}
					}	
				}
			
			Footer ();
		}
			

		public void ModuleTriggerOn(bool trigger)
		{
			this.fireSunbeam=trigger;
		}

		public override void OnFixedUpdate ()
		{
			//Tier 2
			for(int i=0;i<modulesT2Active.Count();i++)
			{
				Config.ModuleInfo module=modulesT2Active[i];
				if(module.toggle)
				{
					foreach (int cp in module.counterparts) {
						foreach (Part end in modulesCounterparts[cp]) {
							// Only parts that are loaded, no longer attached and flagged to
							// receive control are steered.
							if (end != null && !end.packed && !end.isConnected && end.Modules["LazorControlT2"].Fields.GetValue<bool>("receiveControl")) {
								// A range of 0 is passed when proximity detonation is off; pids
								// must hold an entry for every such part, or the dictionary lookup
								// throws.
								Vector3 newdetonatorAim = Controllers.MissileControl (end, system.Target, system.Leader.GetAim (), pids [end].yaw, pids [end].pitch, modulesT2Active [i].proximitydetonate?modulesT2Active [i].proximitydetonate_range:0f);
								BaseEventData data = new BaseEventData (BaseEventData.Sender.AUTOPILOT);
								data.Set ("vector", newdetonatorAim);
								end.Modules.Send ("AddTorque", data);
							}
						}
					}
				}
			}
			//Tier 1

			for(int i=0;i<modulesT1Active.Count();i++)
			{
				
				if(modulesT1Active[i].toggle)
				{	
					foreach (int cp in modulesT1Active[i].counterparts) {
						foreach (Part end in modulesCounterparts[cp]) {
							if (end != null) {
								
								// Tier-one parts are re-marked as controlled on every tick while
								// the module stays toggled.
								end.Modules ["LazorControlT1"].Fields.SetValue<bool> ("underControl", true);

								BaseEventData data = new BaseEventData (BaseEventData.Sender.AUTOPILOT);

								Vector3 aimT1 = system.Leader.GetAim ();
								// The aim is chosen in order: the selected target, then the point
								// the leader's lazor is hitting, else the leader's own aim
								// direction.
								if (system.Target != null) {
									Vector3 targetPos = system.Target.transform.position;
									// aimingOrigin is in the part's local space, so it is moved
									// into world space before the direction to the target is
									// taken.
									Vector3 aimPos = end.transform.TransformPoint (end.Modules ["LazorControlT1"].Fields.GetValue<Vector3> ("aimingOrigin"));
									aimT1 = (targetPos - aimPos).normalized;
								} else if (system.Leader.LazorIsHittingSomething) {
									Vector3 targetPos = system.Leader.GetHitPoint ();
									Vector3 aimPos = end.transform.TransformPoint (end.Modules ["LazorControlT1"].Fields.GetValue<Vector3> ("aimingOrigin"));
									aimT1 = (targetPos - aimPos).normalized;
								}

								data.Set ("vector", aimT1);

								end.Modules.Send ("Aim", data);
								
								// The trigger is copied every tick, so releasing the button stops
								// firing on the next tick.
								end.Modules ["LazorTriggerContinous"].Fields.SetValue ("triggerOn", modulesT1Active [i].triggerOn);

							}
						}
					}


				} 
				else {
					// A toggled-off module releases control of its parts and turns their triggers
					// off on each tick.
					foreach (int cp in modulesT1Active[i].counterparts) {
						foreach (Part end in modulesCounterparts[cp]) {
							if (end) {	
								end.Modules ["LazorControlT1"].Fields.SetValue<bool> ("underControl", false);
								end.Modules ["LazorTriggerContinous"].Fields.SetValue ("triggerOn", false);
							}
						}
					}
				}
			}

		}

		public void onFlightStateLoad (Dictionary<String, KSPParseable> parsedData)
		{
			this.onFlightStateLoad (parsedData, "GUImodules");
		}

		public void onFlightStateSave (Dictionary<String, KSPParseable> partDataCollection)
		{
			this.onFlightStateSave (partDataCollection, "GUImodules");
		}

		/// <summary>
		/// Stays set until ModuleTriggerOn is called again with false.
		/// </summary>
		private bool fireSunbeam = false;

		/// <summary>
		/// Read live from system.config, so these lists are the same objects that OnFixedUpdate and
		/// the GUI both change.
		/// </summary>
		private List<Config.ModuleInfo> modulesT2Active
		{
			get {return system.config.modulesT2Active;}
		}

		private List<Config.ModuleInfo> modulesT1Active
		{
			get {return system.config.modulesT1Active;}
		}
		
		private Dictionary<int,List<Part>> modulesCounterparts
		{
			get {return system.config.modulesCounterparts;}
		}
		private Dictionary<Part,Config.PidControllers> pids
		{
			get {return system.config.pids;}
		}
	}

}
