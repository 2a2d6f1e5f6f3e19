/*
 * Draws the "Targets" tab window, which switches between a filtered list of targets and a list of
 * saved map locations. In Targets mode, rows come from system.targetList grouped by TargetType and
 * filtered by visibleTargetTypes, with markers for target and track state. Clicking a row stores
 * its id in focusedListItem, and the focused item's action buttons are drawn below the scroll
 * area. Each entry in standardButtons is a delegate that draws its own button for the item it
 * gets. In Locations mode, rows come from locationList, and new locations can be added from the
 * map, the vessel's position, the laser hitpoint, manual input or the current target. The
 * self-destruct button only records the vessel and opens a popup; SDPopup does the destroying once
 * it is confirmed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Brametro
{
	internal class GUItargets:GUItab
	{
		/// <summary>
		/// One flag per TargetType value, indexed in Enum.GetValues order; all start true so every
		/// type is listed.
		/// </summary>
		private		bool[]					visibleTargetTypes;
		/// <summary>
		/// Id of the selected row in either mode, set by clicking a row.
		/// </summary>
		private		string					focusedListItem		= "";
		/// <summary>
		/// The four list styles are built on the first WindowGUI pass.
		/// </summary>
		private		GUIStyle				listItemRight		= null;
		private		GUIStyle				listItem			= null;
		private		GUIStyle				listItemSelected	= null;
		private		GUIStyle				listItemHeader		= null;
		private		Vector2					scrollArea			= new Vector2(0,0);
		/// <summary>
		/// Last measured size of the list content, taken on Repaint and used to size the scroll
		/// view on the next pass.
		/// </summary>
		private		Rect					area				= new Rect(0f,0f,100f,100f);
		private		List<GUItargetsList.Buttons>	standardButtons		= new List<GUItargetsList.Buttons>();
		public		CFGI_KPS				locationList;
		/// <summary>
		/// While set, each DrawGUI polls the map overlay for a picked point.
		/// </summary>
		public		bool					toggleKSPmap		= false;
		/// <summary>
		/// deathStack, deathVessel and deathList carry the self-destruct state from
		/// ButtonSefDestruct to SDPopup.
		/// </summary>
		private		Stack<Part>				deathStack;
		public		DoubleSwitch			visiblePopUp;
					GUItargetsListItem		activeGUItargetsListItem;
		private		Vessel					deathVessel;
		private		List<Part>				deathList;
					Texture2D				textureHighlight	= Util.getTexture(Color.yellow);
					Texture2D				textureNormal		= Util.getTexture(Color.clear);
					int						index				= 23;
		private		Color					colorHeader			= LazorGlobals.COLOR_GREENISH;
		private enum TargetModes
		{
			Targets,
			Locations
		}
		private TargetModes targetMode = TargetModes.Targets;
		
		public GUItargets(LazorSystem system):base(system)
		{
			visibleTargetTypes	= new bool[Enum.GetValues(typeof(TargetType)).Length];
			for(int i=0; i<visibleTargetTypes.Length; i++) visibleTargetTypes[i] = true;
			
			// This order is the left-to-right order of the buttons under a focused target.
			AddStandardButton(new GUItargetsList.Buttons(StdButtonTarget));
			AddStandardButton(new GUItargetsList.Buttons(StdButtonTrack));
			AddStandardButton(new GUItargetsList.Buttons(StdButtonFly));
			AddStandardButton(new GUItargetsList.Buttons(ButtonSefDestruct));
			
			locationList	= new CFGI_KPS(system);
		}
		
		public override string Name { get{return "Targets";} }
		
		public override string GetTabName()
		{
			// Shows the count when the list is non-empty, for example "Targets (3)".
			return system.targetList.list.Count > 0 ? "Targets ("+system.targetList.list.Count+")" : "Targets";
		}

		public override float GUIbutton( float indent, int width=200, int height=100)
		{
			// Fixed 210 by 100, whatever size is passed in.
			return base.GUIbutton(indent, 210, 100);
		}

		private void AddStandardButton(GUItargetsList.Buttons b)
		{
			standardButtons.Add(b);
		}

		public override void DrawGUI(string name)
		{
			GUI.skin		= Util.LazorSkin;
			
			if(toggleKSPmap)
			{
				double	lati, longi;
				// On a successful pick the toggle clears, and the picked latitude and longitude
				// become a new location on the vessel's current body.
				if(system.guiOverlays.MapSelect(out lati, out longi))
				{
					toggleKSPmap = false;
					locationList.StdButtonAdd(new KPSmapLocation("","",lati, longi, system.vessel.mainBody));
				}
			}
			
			locationList.ExecuteTasks();
			
			windowPos		= GUILayout.Window (id, windowPos, WindowGUI, name, Util.Window_border);
			if(!docked) windowPos	= Util.ClampToScreen(windowPos);
		}
		
		public override void WindowGUI(int windowID)
		{
			Header();
			// Each style is created once; listItemRight is a right-aligned copy of listItem, so it
			// has to be built after listItem.
			if(listItem==null)
			{
				listItem			= Util.Label(12, Color.white, Color.yellow, new Color(0.1f,0.1f,0.1f,0.9f));
				listItem.stretchWidth = true;
			}
			if(listItemSelected==null)
			{
				listItemSelected	= Util.Label(12, Color.white, Color.yellow, new Color(0.1f,0.2f,0.2f,0.9f));
				listItemSelected.stretchWidth = true;
			}
			if(listItemHeader==null)
			{
				listItemHeader		= Util.Label(12, colorHeader, Color.yellow, new Color(0.2f,0.2f,0.2f,0.9f));
				listItemHeader.stretchWidth = true;
			}
			if(listItemRight==null)
			{
				listItemRight		= new GUIStyle(listItem);
				listItemRight.alignment	= TextAnchor.MiddleRight;
				listItemRight.stretchWidth = false;
			}
			
			GUILayout.BeginVertical(Util.Space_Formatted);
			targetMode = (TargetModes)GUILayout.SelectionGrid( (int)targetMode, Enum.GetNames(typeof(TargetModes)), 2);
			if(targetMode == TargetModes.Targets)
			{
				GUILayout.BeginHorizontal(Util.Space_Compact);
				for(int i=0; i<visibleTargetTypes.Length; i++)
					visibleTargetTypes[i]	= GUILayout.Toggle(visibleTargetTypes[i], Enum.GetNames(typeof(TargetType))[i].ToString().Substring(0,3), Util.Button_Toggle);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
			
			// Scrolling area
			float				height		= area.height > 400f ? 410f : area.height+10f;
			scrollArea					= GUILayout.BeginScrollView(scrollArea, false, false, GUILayout.MinHeight(height), GUILayout.ExpandHeight(false));
			GUILayout.BeginVertical(GUILayout.MaxWidth(windowPos.width-22));
			if(targetMode == TargetModes.Locations)
			{
				GUILayout.Label("Locations", listItemHeader);
				index++;
				foreach(KPSmapLocation i in locationList.Get())
				{
					GUILayout.BeginHorizontal();
					// Clicking either the location name or its body name focuses the location.
					if(GUILayout.Button(i.name, focusedListItem==i.id ? listItemSelected : listItem)
						|| GUILayout.Button(i.cb.name, listItemRight))
						focusedListItem = i.id;
					
					GUILayout.EndHorizontal();
					index++;
				}
			}
			else
			{
				for(int i=0; i<visibleTargetTypes.Length; i++)
				{
					if(visibleTargetTypes[i])
					{
						TargetType	type	= (TargetType)Enum.GetValues(typeof(TargetType)).GetValue(i);
						List<GUItargetsListItem>	list	= system.targetList.GetByTargetType(type);
						if(list.Count>0)
						{
							GUILayout.Label(type.ToString().Replace('_',' '), listItemHeader);
							index++;
							foreach(GUItargetsListItem j in list)
							{
								// An item whose target is gone is handed to AddTask rather than
								// removed while this list is iterated; targetList.ExecuteTasks
								// runs at the end of this method.
								if(j.target == null)
								{
									system.targetList.AddTask(j, system.targetList.Remove);
								}
								else
								{	// Colour type code
									// Markers by state: the active vessel gets green text and
									// never the selected style, "(X)" means targeted and tracked,
									// "X" targeted, and "()" tracked. listItem is shared, so its
									// text colour goes back to white right after.
									if(j.target is Vessel && system.IsActiveVessel((Vessel)j.target))
									{
										listItem.normal.textColor = Color.green;
										if(GUILayout.Button(j.name, listItem)) focusedListItem = j.id;
										listItem.normal.textColor = Color.white;
									}
									else if(j.target == system.Target && system.targetsTracked.Contains(j.target))
									{
										GUILayout.BeginHorizontal();
										GUILayout.Label("(X)", Util.StdLabelSmallCustom(Color.red));
										if(GUILayout.Button(j.name, focusedListItem==j.id ? listItemSelected : listItem)) focusedListItem = j.id;
										GUILayout.EndHorizontal();
									}
									else if(j.target == system.Target)
									{
										GUILayout.BeginHorizontal();
										GUILayout.Label("X", Util.StdLabelSmallCustom(Color.red));
										if(GUILayout.Button(j.name, focusedListItem==j.id ? listItemSelected : listItem)) focusedListItem = j.id;
										GUILayout.EndHorizontal();
									}
									else if(system.targetsTracked.Contains(j.target))
									{
										GUILayout.BeginHorizontal();
										GUILayout.Label("()", Util.StdLabelSmallCustom(Color.red));
										if(GUILayout.Button(j.name, focusedListItem==j.id ? listItemSelected : listItem)) focusedListItem = j.id;
										GUILayout.EndHorizontal();
									}
									else
									{
										if(GUILayout.Button(j.name, focusedListItem==j.id ? listItemSelected : listItem)) focusedListItem = j.id;
									}
								}
								index++;
							}
						}
					}
				}
			}
			GUILayout.EndVertical();
			// GetLastRect is read only on Repaint, when layout rects are final; the result sets
			// the next pass's scroll height.
			if(Event.current.type == EventType.Repaint) area		= GUILayoutUtility.GetLastRect();
			GUILayout.EndScrollView();
			
			GUILayout.Space(5);
			
			GUILayout.BeginVertical(Util.Space_Formatted);
			if(targetMode == TargetModes.Targets)
			{
				// Only the focused item gets buttons: the standard buttons first, then any
				// item-specific ones.
				foreach(GUItargetsListItem i in system.targetList.list)
				{
					if(focusedListItem == i.id)
					{
						GUILayout.BeginHorizontal();
						foreach(GUItargetsList.Buttons j in standardButtons) j.Invoke(i);
						if(i.buttons != null)
						{
							for(int n=0; n<i.buttons.Length; n++)
							{
								i.buttons[n].Invoke(i);
							}
						}
						GUILayout.EndHorizontal();
						
						// EVA vessels also get a beam-aboard button.
						if(i.target is Vessel && ((Vessel)i.target).isEVA)
						{
							Util.GUIButton_BeamAboard(system, (Vessel)i.target);
						}
					}
				}
				if(GUILayout.Button("Refresh Vessel List"))
				{
					// Adds one replacement item per vessel in FlightGlobals.Vessels, using the
					// vessel's id as a string for the item id.
					foreach(Vessel v in FlightGlobals.Vessels) system.targetList.AddReplacement(new GUItargetsListItem(v.id+"", TargetType.Vessel, v.vesselName, v, 0, 0));
				}
			}
			else	// Locations
			{
				GUILayout.BeginHorizontal();
				foreach(KPSmapLocation i in locationList.Get())
				{
					if(focusedListItem == i.id)
					{
						foreach(CFGI_KPS.Buttons j in locationList.standardButtons) j.Invoke(i);
					}
				}
				GUILayout.EndHorizontal();
				
				GUILayout.Label("Add location: ",		Util.StdLabelSmallCustom(Color.yellow));
				GUILayout.BeginHorizontal(Util.Space_Compact);
				toggleKSPmap = GUILayout.Toggle(toggleKSPmap, "Select on map", Util.Button_Toggle);
				if(GUILayout.Button("This location"))
				{
					locationList.StdButtonAdd(new KPSmapLocation("","",system.LATITUDE, system.LONGITUDE, system.vessel.mainBody));
				}
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("Lazor hitpoint"))
				{
					Vector3d	hit	= Vector3d.zero;
					// The aim must point below the vessel's horizon (dot with upAxis under 0), and
					// the ray, taken relative to the body's centre, must hit a sphere of the
					// body's radius. The hit comes back body-relative, so the body position is
					// added before converting to latitude and longitude.
					if(	Vector3.Dot(system.Leader.GetAim(), (Vector3)system.vessel.upAxis)<0
						&& PQS.LineSphereIntersection(system.Leader.GetOrigin() - system.vessel.mainBody.position, system.Leader.GetAim(), system.vessel.mainBody.Radius, out hit))
					{
						hit	+= system.vessel.mainBody.position;
						locationList.StdButtonAdd(new KPSmapLocation("","",system.vessel.mainBody.GetLatitude(hit), system.vessel.mainBody.GetLongitude(hit), system.vessel.mainBody));
					}
				}
				if(GUILayout.Button("Manual input"))
				{
					locationList.StdButtonAdd(new KPSmapLocation("","",0, 0, system.vessel.mainBody));
				}
				GUILayout.EndHorizontal();
				// Enabled only with a target less than 10000 above the current body; GUI.enabled
				// is reset right after so the later controls stay usable.
				GUI.enabled = system.Target!=null && system.vessel.mainBody.GetAltitude(system.Target.transform.position)<10000;
				if(GUILayout.Button("Target location"))
					locationList.StdButtonAdd(new KPSmapLocation("",system.Target.name ,system.vessel.mainBody.GetLatitude(system.Target.transform.position), system.vessel.mainBody.GetLongitude(system.Target.transform.position), system.vessel.mainBody));
				GUI.enabled = true;	
				system.guiOverlays.toggleKPSlocations = GUILayout.Toggle(system.guiOverlays.toggleKPSlocations, "Show locations on map");
			}
			GUILayout.EndVertical();
		
			system.targetList.ExecuteTasks();
			Footer();
		}
		
		public virtual void StdButtonTarget(GUItargetsListItem i)
		{
			// This if has no braces and governs the whole if/else below, so no button is drawn for
			// the active vessel; otherwise the button toggles between Target and UnTarget.
			if(!(i.target is Vessel) || !system.IsActiveVessel((Vessel)i.target))
			if(system.Target==i.target)
			{
				if(GUILayout.Button("UnTarget")) system.Target	= null;
			}
			else
			{
				if(GUILayout.Button("Target"))
				{
					system.Target	= i.target;
				}
			}
		}
		
		public void StdButtonTrack(GUItargetsListItem i)
		{
			// The active vessel gets no button; others toggle between Track and UnTrack depending
			// on targetsTracked.
			if(!(i.target is Vessel) || !system.IsActiveVessel((Vessel)i.target))
			{
				if(!system.targetsTracked.Contains(i.target))
				{
					if(GUILayout.Button("Track"))
						system.TrackTarget(i.target);
				}
				else
				{
					if(GUILayout.Button("UnTrack"))
						system.UnTrackTarget(i.target);
				}
			}
		}
		
		public virtual void StdButtonFly(GUItargetsListItem i)
		{
			// Fly switches to a vessel that is not active; for the active vessel, Set Focus
			// appears only when FlightGlobals.ActiveVessel is not this system's vessel.
			if(i.target is Vessel && !system.IsActiveVessel((Vessel)i.target))
			{
				if(GUILayout.Button("Fly"))
				{
					FlightGlobals.SetActiveVessel((Vessel)i.target);
				}
			}
			else if(i.target is Vessel && FlightGlobals.ActiveVessel != system.vessel)
			{
				if(GUILayout.Button("Set Focus"))
				{
					FlightGlobals.SetActiveVessel((Vessel)i.target);
				}
			}
		}
		
		public void ButtonSefDestruct(GUItargetsListItem i)
		{
			// Drawn only for vessel targets; pressing it stores the vessel and its list item and
			// shows the confirmation popup.
			if(i.target!=null && i.target is Vessel)
			{
				if(GUILayout.Button("S-D"))
				{
					deathVessel					= (Vessel)i.target;
					activeGUItargetsListItem	= i;
					visiblePopUp.set			= true;
				}
			}
		}
		
		/// <summary>
		/// Confirmation window: Yes hides the popup, clears the target, untracks the vessel,
		/// destroys it and queues its list item for removal; NO only hides the popup.
		/// </summary>
		public void SDPopup(int windowID)
		{
			GUILayout.BeginVertical();
			GUILayout.Label("DESTROY this vessel?");
			
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Yes"))
			{
				visiblePopUp.set	= false;
				system.Target		= deathVessel;
				if(deathVessel) system.Target = null;
				system.UnTrackTarget(deathVessel);
				// With no root part the whole vessel goes through Die; otherwise each part is
				// destroyed on its own.
				if(deathVessel.rootPart == null)
				{
					deathVessel.Die();
				}
				else
				{
					// deathList must exist before DeptFirstParts runs, because the recursion
					// appends to it.
					deathList			= new List<Part>();
					deathList.Add(DeptFirstParts(deathVessel.rootPart));
					// DeptFirstParts leaves children before their parent and the root last;
					// reversing and then pushing onto the stack makes the pops come back in that
					// same order. For root R with leaf children A and B: the list is A,B,R,
					// reversed it is R,B,A, and the pops are A, B, R.
					deathList.Reverse();
					deathStack			= new Stack<Part>(deathList);
					while(deathStack.Count>0)
					{
						Part	currentPart	= deathStack.Pop();
						MonoBehaviour.print("+++++exploded++++++ "+currentPart.name+" ++ "+currentPart.GetType());
						// Parachutes parts go through Die; every other part goes through explode.
						if(currentPart!=null && currentPart is Parachutes)
						{
							currentPart.Die();
						}
						else if(currentPart!=null)
						{
							currentPart.explode();
						}
					}
				}
				system.targetList.AddTask(activeGUItargetsListItem, system.targetList.Remove);
			}
			if(GUILayout.Button("NO"))
				visiblePopUp.set	= false;
			
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
		
		/// <summary>
		/// Appends each child's whole subtree to deathList and then returns p, so the caller adds p
		/// after all its descendants.
		/// </summary>
		private Part DeptFirstParts(Part p)
		{
			if(p.children != null && p.children.Count != 0)
			{
				foreach(Part i in p.children)
				{
					deathList.Add(DeptFirstParts(i));
				}
			}
			return p;
		}
		
		/// <summary>
		/// Both pass the fixed key "GUItargets" to the two-argument overloads.
		/// </summary>
		public void onFlightStateLoad(System.Collections.Generic.Dictionary<string, KSPParseable> parsedData){ onFlightStateLoad(parsedData, "GUItargets"); }
		public void onFlightStateSave(System.Collections.Generic.Dictionary<string, KSPParseable> partDataCollection){ onFlightStateSave(partDataCollection, "GUItargets"); }
	}
}
