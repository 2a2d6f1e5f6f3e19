/*
 * Sorts the vessel's parts into symmetry groups and records which groups carry aimable lasers and
 * which carry tier-1 or tier-2 control modules. It gives each tier-2 part its own yaw and pitch
 * PID pair, then keeps the configurations whose Detect accepts the laser groups. Group keys are
 * the dictionary's count at insertion, so they run 0, 1, 2 in part order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	class Config
	{
		public Dictionary<int, List<LazorAimable>> LazorCounterparts = new Dictionary<int, List<LazorAimable>>();
		public List<CFG> cfgActive = new List<CFG>();
		public Dictionary<int, List<Part>> modulesCounterparts = new Dictionary<int, List<Part>>();
		public List<Config.ModuleInfo> modulesT1Active = new List<ModuleInfo>();
		public List<Config.ModuleInfo> modulesT2Active = new List<ModuleInfo>();
		/// <summary>
		/// Filled only for parts in tier-2 groups, one PidControllers per part.
		/// </summary>
		public Dictionary<Part, Config.PidControllers> pids = new Dictionary<Part, PidControllers>();

		internal class ModuleInfo
		{
			public string title;
			public List<string> behaviours = new List<string>();
			/// <summary>
			/// Keys into modulesCounterparts for every group that shares this title.
			/// </summary>
			public List<int> counterparts = new List<int>();
			public bool toggle;
			public string triggerName = "";
			public bool triggerOn;
			public bool proximitydetonate;
			public float proximitydetonate_range;
			public float proximitydetonate_maxrange;
		}

		internal class PidControllers
		{
			public PID yaw = new PID(0.02f, 0f, 0.002f);
			public PID pitch = new PID(0.02f, 0f, 0.002f);
		}

		public Config(LazorSystem system)
		{
			HashSet<Part> grouped = new HashSet<Part>();
			foreach (Part p in system.vessel.parts)
			{
				// A counterpart already placed in an earlier group is skipped, so Emitters[0] and
				// Emitters[1] in the example scene form one group with key 0, not two.
				if (grouped.Contains(p)) continue;
				List<Part> group = new List<Part>();
				group.Add(p);
				group.AddRange(p.symmetryCounterparts);
				grouped.UnionWith(group);

				if (p.Modules.Contains("LazorAimable"))
					LazorCounterparts[LazorCounterparts.Count] = group.ConvertAll(x => (LazorAimable)x.Modules["LazorAimable"]);

				if (p.Modules.Contains("LazorControlT1"))
					AddModule(modulesT1Active, p, group, " (T1)");
				if (p.Modules.Contains("LazorControlT2"))
				{
					AddModule(modulesT2Active, p, group, " (T2)");
					foreach (Part x in group) pids[x] = new PidControllers();
				}
			}

			// CFG_red is the only candidate; it is kept only if it recognises the laser groups.
			foreach (CFG c in new CFG[] { new CFG_red(system) })
				if (c.Detect(LazorCounterparts)) cfgActive.Add(c);
		}

		void AddModule(List<ModuleInfo> list, Part p, List<Part> group, string tier)
		{
			// The key counts across both tiers, so a part with both T1 and T2 modules gets two
			// different keys for the same group.
			int key = modulesCounterparts.Count;
			modulesCounterparts[key] = group;
			string title = p.name + tier;
			// Parts with the same name share one entry: in the example scene the turret gives
			// "Lazor Turret (T1)" and the missile "Lazor Missile (T2)".
			ModuleInfo info = list.Find(m => m.title == title);
			if (info == null)
			{
				info = new ModuleInfo();
				info.title = title;
				// Behaviours, trigger name and detonation range come from the first part seen with
				// this title; later groups only add their key.
				foreach (PartModule m in p.Modules) info.behaviours.Add(m.GetType().Name);
				if (p.Modules.Contains("LazorTriggerContinous"))
					info.triggerName = ((LazorTriggerContinous)p.Modules["LazorTriggerContinous"]).triggerName;
				if (p.Modules.Contains("LazorWarhead"))
					info.proximitydetonate_range = info.proximitydetonate_maxrange = ((LazorWarhead)p.Modules["LazorWarhead"]).maxRange;
				list.Add(info);
			}
			info.counterparts.Add(key);
		}

		public void ActivateCFG(CFG c)
		{
			MonoBehaviour.print("[" + c.name + " activated]");
		}

		public void DeactivateCFG(CFG c)
		{
			MonoBehaviour.print("[" + c.name + " deactivated]");
		}
	}
}
