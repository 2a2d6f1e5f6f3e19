/*
 * Tracks a vessel's parts, mass and resource totals, and moves resource amounts into or out of its
 * part tree. VesselIterator keeps per-resource totals in resourceParts. It drains or adds
 * resources by walking the part tree layer by layer from the root and spreading the amount evenly
 * over each layer; on a non-active vessel it first forces Update(true) so the totals it reads are
 * fresh. VesselIteratorOwn fills those totals: ResetResourceLists decides which parts and resource
 * names are tracked. Update sums mass, runs registered per-part tasks, and recomputes totals and
 * flow. It rebuilds the lists when the stage drops or a tracked part leaves the vessel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brametro
{
	abstract class VesselIterator
	{
		public LazorSystem system;
		public Vessel vessel;
		public float mass = 0f;
		/// <summary>
		/// Keyed by resource name; each entry holds totals over the tracked parts and is refilled
		/// by Update.
		/// </summary>
		public Dictionary<string, VesselIterator.Resource> resourceParts = new Dictionary<string, Resource>();
		
		public VesselIterator(LazorSystem system, Vessel vessel)
		{
			this.system = system;
			this.vessel = vessel;
		}

		public abstract void Update(bool force);
		
		internal class Resource
		{
			public List<Part> parts = new List<Part>();
			public double amount = 0;
			public double amountPre = 0;
			public double maxAmount = 0;
			/// <summary>
			/// capacity is the room left, maxAmount minus amount.
			/// </summary>
			public double capacity { get { return maxAmount - amount; } }
			public UtilAverage flow = new UtilAverage(40);
			public Resource() { }
			/// <summary>
			/// Clear resets only the totals; parts, amountPre and flow survive, so the next flow
			/// value compares the new total with the previous one.
			/// </summary>
			public void Clear() { amount = 0; maxAmount = 0; }
		}

		/// <summary>
		/// A part is added once for each ModuleEngines module it carries.
		/// </summary>
		public static List<Part> GetEngines(Vessel vessel)
		{
			List<Part> l = new List<Part>();
			foreach(Part p in vessel.parts)
				foreach (PartModule m in p.Modules)
					if (m is ModuleEngines)
						l.Add(p);
			return l;
		}

		public double DrainResource(string resource, float amount)
		{
			// Totals are refreshed automatically only for the active vessel, so any other vessel
			// is summed here before its totals are read.
			if (vessel != FlightGlobals.ActiveVessel)
				Update(true);

			double drained = 0;
			double rest = amount;
			
			// On EVA, the total for resource decides how much is available, but the amount is
			// taken from the EVA module's propellant. A request at or above the available amount
			// empties that propellant and returns the available amount. An untracked resource name
			// makes the dictionary lookup throw KeyNotFoundException.
			if (vessel.isEVA)
			{
				if (amount < resourceParts[resource].amount)
				{
					drained += amount;
					KerbalEVA eva = vessel.rootPart.Modules["KerbalEVA"] as KerbalEVA;
					PartResource hascontainer = eva.part.Resources.Get(eva.propellantResourceId);
					hascontainer.amount -= amount;
				}
				else
				{
					drained += resourceParts[resource].amount;
					KerbalEVA eva = vessel.rootPart.Modules["KerbalEVA"] as KerbalEVA;
					PartResource hascontainer = eva.part.Resources.Get(eva.propellantResourceId);
					hascontainer.amount = 0;
				}
				
				return drained;
			}

			// The first layer is the root together with its direct children.
			List<Part> next = new List<Part>();
			next.AddRange(vessel.rootPart.children);
			next.Add(vessel.rootPart);

			while (true)
			{
				var parts = new List<Part>(next);

				if (parts.Count > 0)
				{
					// These are the parts of the layer that still hold some of the resource; the
					// remaining request is split evenly over them.
					var left = parts.FindAll((x) => x.Resources.Contains(resource) && x.Resources[resource].amount > 0);
					if (left.Count > 0)
					{
						double each = rest / left.Count;
						double totaldrained = 0;
						foreach (var p in parts)
						{
							if (!p.Resources.Contains(resource))
								continue;

							var rs = p.Resources[resource];
							if (each < rs.amount)
							{
								// totaldrained sums what stays in parts that could cover their
								// whole share; the walk moves past this layer only once that sum
								// is below 0.1.
								totaldrained += Mathf.Clamp((float)(rs.amount - each), 0, (float)rs.amount);
								
								drained += each;
								rs.amount -= each;
								rest -= each;
							}
							else
							{
								rest -= rs.amount;
								drained += rs.amount;
								rs.amount = 0;
							}
						}

						// Stops once less than one unit is still wanted, so up to just under one
						// unit of the request can go unmet. Example: a request of 10 on a layer
						// holding 3 and 20 gives each=5. The first part gives 3 and the second
						// gives 5, leaving rest=2 with 15 still in the layer. The same layer is
						// tried again with each=2, rest reaches 0, and 10 is returned.
						if (rest < 1)
						{
							return drained;
						}

						if (totaldrained < 0.1)
						{
							// Moves to the next layer, made of the children of every part in this
							// one.
							next.Clear();
							foreach (var p in parts)
							{
								next.AddRange(p.children);
							}
						}
					}
					else
					{
						// is only necessasry because some parts of the system might have resource the draining part doesnt have
						next.Clear();
						foreach (var p in parts)
						{
							next.AddRange(p.children);
						}
					}
				}
				else
					return drained;
			}
		}

		public void AddResource(string resource, float amount)
		{
			if (vessel != FlightGlobals.ActiveVessel)
				Update(true);

			// On EVA, fills the EVA propellant up to the module's FuelCapacity, judging the room
			// from the total for resource.
			if (vessel.isEVA)
			{
				if (resourceParts[resource].amount + amount < (vessel.rootPart.Modules["KerbalEVA"] as KerbalEVA).FuelCapacity)
				{
					KerbalEVA eva = vessel.rootPart.Modules["KerbalEVA"] as KerbalEVA;
					PartResource hascontainer = eva.part.Resources.Get(eva.propellantResourceId);
					hascontainer.amount += amount;
				}
				else
				{
					KerbalEVA eva = vessel.rootPart.Modules["KerbalEVA"] as KerbalEVA;
					PartResource hascontainer = eva.part.Resources.Get(eva.propellantResourceId);
					hascontainer.amount = eva.FuelCapacity;
				}
				
				return;
			}

			// Any amount still unplaced when the tree runs out of layers is dropped without being
			// reported.
			List<Part> next = new List<Part>();
			next.AddRange(vessel.rootPart.children);
			next.Add(vessel.rootPart);
			float rest = amount;

			while (true)
			{
				var parts = new List<Part>(next);

				if (parts.Count > 0)
				{
					// The share is split over the parts of this layer that hold the resource and
					// are not full; parts that are already full take the else branch and add
					// nothing.
					float each = rest / parts.FindAll((x) => x.Resources.Contains(resource) && x.Resources[resource].amount < x.Resources[resource].maxAmount).Count;
					bool allFull = true;
					bool filled = false;

					foreach (var p in parts)
					{
						if (!p.Resources.Contains(resource))
							continue;

						var rs = p.Resources[resource];
						if (rs.amount + each < rs.maxAmount)
						{
							rs.amount += each;
							rest -= each;
							allFull = false;
						}
						else
						{
							// filled marks a part topped up in this pass, meaning part of its
							// share did not fit; allFull stays true only if no part took a whole
							// share.
							filled |= rs.amount < rs.maxAmount;
							rest -= (float)(rs.maxAmount - rs.amount);
							rs.amount = rs.maxAmount;
						}
					}

					// If no part took a full share, the next layer is tried. If every share fit,
					// the loop ends; otherwise the same layer is retried with the leftover.
					// Example: 10 over parts with room for 2 and 20 gives each=5. The first part
					// is topped up with 2 and the second takes 5. On the retry the second part
					// takes the last 3 and the loop ends.
					if (allFull)
					{
						next.Clear();
						foreach (var p in parts)
						{
							if (p.children.Count > 0)
								next.AddRange(p.children);
						}
					}
					else if (!filled)
						break;
				}
				else
					break;
			}
		}
	}

	class VesselIteratorOwn : VesselIterator
	{
		/// <summary>
		/// Callback run once per part on every Update.
		/// </summary>
		public delegate void VesselOperation(Part p);

		List<VesselOperation> tasks = new List<VesselOperation>();

		public LazorParameters lp;
		public LazorParameters.ParameterWrapper param_MissionTime;
		public LazorParameters.ParameterWrapper param_Crew;
		public LazorParameters.ParameterWrapper param_Situation;
		public LazorParameters.ParameterWrapper param_SoI;
		public LazorParameters.ParameterWrapper param_AltitudeFT;
		public LazorParameters.ParameterWrapper param_SurfaceSpeed;
		public LazorParameters.ParameterWrapper param_VerticalSpeed;
		public LazorParameters.ParameterWrapper param_Latitude;
		public LazorParameters.ParameterWrapper param_Apoapsis;
		public LazorParameters.ParameterWrapper param_Acceleration;
		public LazorParameters.ParameterWrapper param_OrbitSpeed;
		public LazorParameters.ParameterWrapper param_Altitude;
		public LazorParameters.ParameterWrapper param_TimeToApoapsis;
		public LazorParameters.ParameterWrapper param_Periapsis;
		public LazorParameters.ParameterWrapper param_TimeToPeriapsis;
		public LazorParameters.ParameterWrapper param_Period;
		public LazorParameters.ParameterWrapper param_Eccentricity;
		public LazorParameters.ParameterWrapper param_Inclination;
		public LazorParameters.ParameterWrapper param_MeanAnomaly;
		public LazorParameters.ParameterWrapper param_EccentricAnomaly;
		public LazorParameters.ParameterWrapper param_TrueAnomaly;
		public LazorParameters.ParameterWrapper param_CurrentStage;
		public LazorParameters.ParameterWrapper param_AtmosphericDensity;
		public LazorParameters.ParameterWrapper param_Pressure;
		public LazorParameters.ParameterWrapper param_DynamicPressure;
		public LazorParameters.ParameterWrapper param_GeeForce;
		public LazorParameters.ParameterWrapper param_Gravity;
		public LazorParameters.ParameterWrapper param_Temperature;
		public LazorParameters.ParameterWrapper param_Mass;

		public void Draw(LazorParameters.ParameterWrapper x){ x.Draw(); }
		public void DrawResources(){ foreach(LazorParameters.ResourceWrapper rw in resourceWrappers) rw.Draw(); }

		public bool hasFuel = false;

		Dictionary<uint, float> capacitiesFuel = new Dictionary<uint, float>();
		Dictionary<uint, float> capacitiesRCS = new Dictionary<uint, float>();

		public int stage = int.MaxValue;
		
		public List<Part> resourcesInParts = new List<Part>();
		public List<string> resourceTypes = new List<string>();
		public List<LazorParameters.ResourceWrapper> resourceWrappers = new List<LazorParameters.ResourceWrapper>();

		public VesselIteratorOwn(LazorSystem system, Vessel vessel):base(system, vessel)
		{
			stage = vessel.currentStage;

			// lp is built from system.vessel's main body. It must exist before ResetResourceLists,
			// which creates one ResourceWrapper per resource type from lp.ResourceItem.
			lp = new LazorParameters(system, this, system.vessel.mainBody);
			foreach (string r in resourceTypes)
				resourceWrappers.Add(new
					LazorParameters.ResourceWrapper(new LazorParameters.Resource(lp.ResourceItem), false, r));
			
			param_MissionTime = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.MissionTime), false);
			param_Crew = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Crew), false);
			param_Situation = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Situation), false);
			param_SoI = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.SoI), false);
			param_AltitudeFT = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.AltitudeFT), false);
			param_SurfaceSpeed = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.SurfaceSpeed), false);
			param_VerticalSpeed = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.VerticalSpeed), false);
			param_Latitude = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Latitude), false);
			param_Acceleration = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Acceleration), false);
			param_OrbitSpeed = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.OrbitSpeed), false);
			param_Altitude = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Altitude), false);
			param_Apoapsis = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Apoapsis), false);
			param_TimeToApoapsis = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.TimeToApoapsis), false);
			param_Periapsis = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Periapsis), false);
			param_TimeToPeriapsis = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.TimeToPeriapsis), false);
			param_Period = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Period), false);
			param_Eccentricity = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Eccentricity), false);
			param_Inclination = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Inclination), false);
			param_MeanAnomaly = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.MeanAnomaly), false);
			param_EccentricAnomaly = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.EccentricAnomaly), false);
			param_TrueAnomaly = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.TrueAnomaly), false);
			param_CurrentStage = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CurrentStage), false);
			param_AtmosphericDensity = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.AtmosphericDensity), false);
			param_Pressure = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Pressure), false);
			param_DynamicPressure = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.DynamicPressure), false);
			param_GeeForce = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.GeeForce), false);
			param_Gravity = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Gravity), false);
			param_Temperature = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Temperature), false);
			param_Mass = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Mass), false);

			// Fills resourceParts, resourceTypes, resourcesInParts and the resource wrappers.
			ResetResourceLists();
		}

		public void ResetResourceLists()
		{
			resourceParts.Clear();
			resourceTypes.Clear();
			resourcesInParts.Clear();
			foreach (Part p in vessel.parts)
			{
				// Parts carrying a module named ModuleEngines are skipped, so resources held in
				// engine parts never enter the totals or the wrappers.
				if (p.Modules.Contains("ModuleEngines"))
					continue;
				
				if(p.Resources.list.Count > 0)
					resourcesInParts.Add(p);
				
				foreach (PartResource r in p.Resources.list)
				{
					// Resource names are kept in first-seen order, which is also the order of the
					// wrappers and of DrawResources.
					if (!resourceParts.ContainsKey(r.resourceName))
					{
						resourceParts.Add(r.resourceName, new Resource());
						resourceTypes.Add(r.resourceName);
					}
					resourceParts[r.resourceName].parts.Add(p);
				}
			}

			resourceWrappers.Clear();
			foreach (string r in resourceTypes)
				resourceWrappers.Add(new
					LazorParameters.ResourceWrapper(new LazorParameters.Resource(lp.ResourceItem), false, r));

			// hasFuel is true when any non-engine part holds LiquidFuel.
			hasFuel = resourceTypes.Contains("LiquidFuel");
		}
		
		/// <summary>
		/// Adding the same delegate twice runs it twice per part; RemoveTask removes only the first
		/// matching entry.
		/// </summary>
		public void AddTask(VesselOperation p)
		{
			tasks.Add(p);
		}
		
		public void RemoveTask(VesselOperation p)
		{
			tasks.Remove(p);
		}

		public override void Update(bool force = false)
		{
			// Mass is recounted from every part on each call, whether the vessel is active or not.
			// Tasks run for each part in the order they were added.
			mass = 0f;
			
			foreach (Part p in vessel.parts)
			{
				mass += p.mass;
				foreach (var o in tasks)
					o(p);
			}
			
			// Totals are recomputed only for the active vessel or when forced, as DrainResource
			// and AddResource do for other vessels.
			if (vessel == FlightGlobals.ActiveVessel || force)
			{
				foreach (var r in resourceParts.Values)
				{
					r.Clear();
				}
				
				foreach (var p in resourcesInParts)
				{
					
					// A tracked part whose localRoot is no longer the vessel's root has been
					// separated. The lists are rebuilt and the call returns at once, leaving the
					// totals cleared or partly summed and skipping the flow and stage checks until
					// the next call.
					if (p.localRoot != vessel.rootPart)
					{
						UnityEngine.MonoBehaviour.print("VesselIterator ... part not attached to vessel");
						ResetResourceLists();
						return;
					}

					foreach (PartResource r in p.Resources.list)
					{
						var rr = resourceParts[r.resourceName];
						rr.amount += r.amount;
						rr.maxAmount += r.maxAmount;
					}
				}
				
				foreach (var r in resourceParts.Values)
				{
					// Flow is the drop in total per second, positive while the resource is
					// consumed. Example: amountPre 100, amount 99.5 and deltaTime 0.02 pass 25 to
					// flow.Average.
					r.flow.Average((r.amountPre - r.amount) / Time.deltaTime);
					r.amountPre = r.amount;
				}
			}
			
			// Only a drop in currentStage counts as a change: the event is registered, the new
			// stage is stored, and the lists are rebuilt because parts may be gone.
			if (stage > vessel.currentStage)
			{
				system.localEvents.RegisterStageChange(this);
				stage = vessel.currentStage;
				ResetResourceLists();
			}
		}
	}
}
