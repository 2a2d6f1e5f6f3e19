/*
 * Shows the active subsystem configurations, either as buttons inside the "Subsystems" tab window
 * or, when undocked, as separate windows. WindowGUI draws the docked ones, while DrawWindows opens
 * a screen-clamped window for each undocked one that is not configured for EVA. Header and Footer
 * must bracket a panel's content, because Header can disable GUI controls that only Footer turns
 * back on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
    class GUIsubsystems : GUItab
    {
        public GUIsubsystems(LazorSystem system) : base(system) { }

        public override string Name
        {
            get { return "Subsystems"; }
        }

        public override string GetTabName()
        {
            return "Subsystems (" + system.config.cfgActive.Count + ")";
        }

        public override float GUIbutton(float indent, int width = 200, int height = 100)
        {
            // Any width and height passed in are ignored; the tab button is always drawn 210 wide
            // and 50 high.
            return base.GUIbutton(indent, 210, 50);
        }

        public override void DrawGUI(string name)
        {
            GUI.skin = Util.LazorSkin;
            windowPos = GUILayout.Window(id, windowPos, WindowGUI, name, Util.Window_border);
            if (!docked) windowPos = Util.ClampToScreen(windowPos);
        }

        public void DrawWindows()
        {
            hasContent = system.config.cfgActive.Count > 0;
            foreach (CFG c in system.config.cfgActive)
            {
                if (!c.docked)
                {
                    if (!c.ConfiguredEVA)
                    {
                        c.rect = Util.ClampToScreen(GUILayout.Window(c.id, c.rect, c.ContentGUI, c.name));
                        // After each repaint the stored height drops to 10, below any content, so
                        // the next layout pass grows the window to just fit its content and lets
                        // it shrink when the content gets shorter.
                        if (Event.current.type == EventType.Repaint) c.rect.height = 10f;
                    }
                }
            }
        }

        public override void WindowGUI(int windowID)
        {
            Header();

            foreach (CFG c in system.config.cfgActive)
                if (c.docked) c.DrawGUIbutton();

            GUILayout.Space(1f);

            Footer();
        }

        public delegate void Content(int i);

        /// <summary>
        /// The side-strip style is chosen by exact match with five colors; any other color falls
        /// back to white. While the panel is expanded, the small top-left button sets docked to
        /// false. While collapsed, that button expands the panel. The right strip toggles the panel
        /// in either state. content is drawn only while expanded, and the return value is the new
        /// expanded state.
        /// </summary>
        public bool SubsystemButton(bool toggle, string name, Color c, out bool docked, Content content, int id)
        {
            GUIStyle button = Util.Button_color_white;
            if (c == Color.red) button = Util.Button_color_red;
            else if (c == Color.green) button = Util.Button_color_green;
            else if (c == Color.blue) button = Util.Button_color_blue;
            else if (c == Color.yellow) button = Util.Button_color_yellow;
            else if (c == Color.magenta) button = Util.Button_color_magenta;

            GUILayout.BeginHorizontal(Util.Space_Compact);

            GUILayout.BeginVertical(Util.Space_Compact);

            GUILayout.BeginHorizontal(toggle ? Util.Divider : Util.Divider_gray);
            GUILayout.BeginHorizontal(Util.Space_Compact, GUILayout.Width(20), GUILayout.Height(20));
            // Starts true so docked turns false only on a click of the undock button in this same
            // call.
            docked = true;
            if (toggle)
            {
                if (GUILayout.Button("", Util.Divider_gray_button, GUILayout.Width(20), GUILayout.Height(20))) docked = false;
            }
            else if (GUILayout.Button(" ", GUIStyle.none, GUILayout.Width(20), GUILayout.Height(20))) toggle = true;
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(Util.Space_Compact);
            GUILayout.Label("  " + name, Util.LabelBold);
            GUILayout.EndHorizontal();
            GUILayout.EndHorizontal();

            if (toggle)
            {
                GUILayout.Space(3f);
                content(id);
                GUILayout.Space(7f);
            }

            GUILayout.EndVertical();

            GUILayout.BeginHorizontal(Util.Space_Compact, GUILayout.Width(20));
            toggle = GUILayout.Toggle(toggle, "", button, GUILayout.ExpandHeight(true), GUILayout.Width(20));
            GUILayout.EndHorizontal();

            GUILayout.EndHorizontal();

            return toggle;
        }

        /// <summary>
        /// Copies enabled into enable first, so a docked panel keeps its current state. An undocked
        /// panel gets a minimize button and an enable toggle in its top-right corner; with
        /// rect.width 210 they sit at x 190 and x 170. A minimize click returns true before the
        /// toggle is drawn; otherwise the result equals docked.
        /// </summary>
        public bool Header(bool docked, Rect rect, bool enabled, ref DoubleSwitch enable)
        {
            enable.set = enabled;
            if (!docked)
            {
                if (GUI.Button(new Rect(rect.width - 20, 0, 20, 20), "", Util.Button_header_minimize)) return true;
                enable.set = GUI.Toggle(new Rect(rect.width - 40, 0, 20, 20), enable, "");
                GUI.enabled = enable;
            }
            GUI.backgroundColor = Color.white;
            return docked;
        }

        public void Footer(bool docked, Rect rect)
        {
            // Only the top 30 pixels of an undocked window act as the drag handle, so controls
            // lower down still get their clicks.
            if (!docked) GUI.DragWindow(new Rect(0, 0, rect.width, 30));
            GUI.enabled = true;
        }

        /// <summary>
        /// Opens a block indented 10 pixels on the left; DividerBottom must close it and adds the
        /// same gap on the right.
        /// </summary>
        public static void DividerTop()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Space(10f);
            GUILayout.BeginVertical();
        }

        public static void DividerBottom()
        {
            GUILayout.EndVertical();
            GUILayout.Space(10f);
            GUILayout.EndHorizontal();
        }

        public void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData)
        {
            onFlightStateLoad(parsedData, "GUIsubsystems");
        }

        public void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection)
        {
            onFlightStateSave(partDataCollection, "GUIsubsystems");
        }
    }
}
