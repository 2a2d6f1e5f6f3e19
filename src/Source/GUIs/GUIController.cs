/*
 * Draws the main "Lazor System" panel: each tab's button in order, then the Free Aim toggle, which
 * writes straight into the system. Also hands out window IDs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	class GUIController
	{
		public const float BUTTON_HEIGHT = 25f;
		/// <summary>
		/// Shared by every controller: the panel takes the first ID and each tab and popup another,
		/// so no two windows share one.
		/// </summary>
		static int nextID = 71300;

		public LazorSystem system;
		public List<GUItab> tabs = new List<GUItab>();
		public Rect panelPos = new Rect(20, 80, 130, 10);
		int panelId;

		public GUIController(LazorSystem system)
		{
			this.system = system;
			panelId = GenerateID();
		}

		public int GenerateID()
		{
			return nextID++;
		}

		public void DrawMainPanel()
		{
			GUI.skin = Util.LazorSkin;
			// The window is clamped to the screen after each draw, so it cannot be dragged off it.
			panelPos = Util.ClampToScreen(GUILayout.Window(panelId, panelPos, Panel, "Lazor System"));
		}

		void Panel(int windowID)
		{
			float indent = panelPos.y;
			// Each tab returns where the next one starts, so open docked tabs stack beside the
			// panel from the panel's top down.
			foreach (GUItab tab in tabs) indent = tab.GUIbutton(indent);
			system.toggleFreeAim = GUILayout.Toggle(system.toggleFreeAim, "Free Aim", Util.Button_Toggle);
			GUI.DragWindow();
		}
	}
}
