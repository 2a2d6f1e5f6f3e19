/*
 * Base for the windows that hang off the main panel. Each tab gets a window ID from the controller
 * at construction, so guiController must exist before any tab is built. GUIbutton draws the tab's
 * button and places an open docked window beside the panel. Header and Footer give subclasses
 * dock, close and drag controls, and the save and load methods keep position, docking and open
 * state under keys built from an identifier.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	abstract class GUItab
	{
		public LazorSystem system;
		public int id;
		public Rect windowPos = new Rect(0, 0, 200, 100);
		public bool docked = true;
		public bool enabledSet;
		public bool hasContent = true;
		public bool open;

		public GUItab(LazorSystem system)
		{
			this.system = system;
			id = system.guiController.GenerateID();
		}

		public abstract string Name { get; }
		public abstract string GetTabName();
		public abstract void DrawGUI(string name);
		public abstract void WindowGUI(int id);

		// Draws the tab's button on the main panel; an open docked tab sits beside the panel at this indent.
		public virtual float GUIbutton(float indent, int width = 200, int height = 100)
		{
			// A tab without content shows a greyed button that cannot be clicked.
			GUI.enabled = hasContent;
			if (GUILayout.Button(GetTabName()))
			{
				open = !open;
				// Each opening clears enabledSet.
				if (open) enabledSet = false;
			}
			GUI.enabled = true;
			// Closed or undocked tabs take one button height. With the panel at y 80, a closed
			// first tab passes on 105; an open docked second tab is then placed at y 105 and
			// passes on 205.
			if (!open || !docked) return indent + GUIController.BUTTON_HEIGHT;
			windowPos = new Rect(system.guiController.panelPos.xMax, indent, width, height);
			return indent + height;
		}

		public virtual void OnFixedUpdate() {}
		public virtual void OnDestroy() {}

		protected void Header()
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(docked ? "Undock" : "Dock", GUILayout.Width(60))) docked = !docked;
			if (GUILayout.Button("X", GUILayout.Width(20))) open = false;
			GUILayout.EndHorizontal();
		}

		protected void Footer()
		{
			// Only undocked windows can be dragged, since GUIbutton resets a docked one's position
			// every frame.
			if (!docked) GUI.DragWindow();
		}

		public void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData, string identifier)
		{
			Util.LoadKSPParseableRect(parsedData, identifier + "_rect", ref windowPos);
			// Only keys present in the data override the current values.
			if (parsedData.ContainsKey(identifier + "_docked")) docked = parsedData[identifier + "_docked"].value_bool;
			if (parsedData.ContainsKey(identifier + "_open")) open = parsedData[identifier + "_open"].value_bool;
		}

		public void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection, string identifier)
		{
			Util.SaveKSPParseableRect(partDataCollection, identifier + "_rect", windowPos);
			// Dictionary.Add throws on a repeated key, so each identifier must be used once per
			// collection.
			partDataCollection.Add(identifier + "_docked", new KSPParseable(docked, KSPParseable.Type.Bool));
			partDataCollection.Add(identifier + "_open", new KSPParseable(open, KSPParseable.Type.Bool));
		}

		public static void print(object o)
		{
			MonoBehaviour.print(o);
		}
	}
}
