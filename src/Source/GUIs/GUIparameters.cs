/*
 * Draws the flight-data window for the system's vessel. On the first DrawGUI call it picks Surface
 * or Orbit mode from the vessel's situation. After that, each frame WindowGUI lays out the vessel
 * name, the shared readouts, the readouts for the chosen mode and two foldable sections, all
 * through system.VI. The mode and both fold states are kept in fields, so they carry over from
 * frame to frame. Flight-state load and save go to the base overloads under the key
 * "GUIparameters".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Brametro
{
    class GUIparameters : GUItab
    {
        /// <summary>
        /// Fold states of the "Physical Parameters" and "Resources" sections; both start false, so
        /// the sections start collapsed.
        /// </summary>
        bool togglePhysical, toggleResources;

        /// <summary>
        /// Member order matters: the selection grid uses each member's integer value as its button
        /// index, Surface 0 and Orbit 1.
        /// </summary>
        enum InfoModes { Surface, Orbit };
        InfoModes infoMode = InfoModes.Surface;

        public GUIparameters(LazorSystem system) : base(system) {}

        public override string Name
        {
            get { return "Parameters"; }
        }

        public override string GetTabName()
        {
            return "Parameters";
        }

        public override void DrawGUI(string name)
        {
            // Runs the situation check only until enabledSet is set, so later frames keep whatever
            // mode the player picks on the grid.
            if (!enabledSet)
            {
                // Sub-orbital, landed, prelaunch, splashed and flying vessels open in Surface
                // mode; any other situation, such as orbiting, opens in Orbit mode.
                if (system.vessel.situation == Vessel.Situations.SUB_ORBITAL
                    || system.vessel.situation == Vessel.Situations.LANDED
                    || system.vessel.situation == Vessel.Situations.PRELAUNCH
                    || system.vessel.situation == Vessel.Situations.SPLASHED
                    || system.vessel.situation == Vessel.Situations.FLYING)
                    infoMode = InfoModes.Surface;
                else
                    infoMode = InfoModes.Orbit;
                enabledSet = true;
            }
            GUI.skin = Util.LazorSkin;
            windowPos = GUILayout.Window(id, windowPos, WindowGUI, name);
            // Only a free-floating window is kept on screen; a docked tab keeps the position it
            // was given.
            if (!docked) windowPos = Util.ClampToScreen(windowPos);
        }

        public override void WindowGUI(int windowID)
        {
            Header();

            // Enum.GetNames returns the names in value order, so clicking "Orbit", the second of
            // two buttons in one row, returns index 1, which casts back to InfoModes.Orbit.
            infoMode = (InfoModes)GUILayout.SelectionGrid((int)infoMode, Enum.GetNames(typeof(InfoModes)), 2);

            Vessel v = system.vessel;

            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal(Util.Parameters_highlight);
            GUILayout.Label("► ", Util.StdLabelSmallCustom(Color.green));
            GUILayout.Label(v.vesselName, Util.StdLabelSmallCustom(Color.white));
            GUILayout.Label(" ◄", Util.StdLabelSmallCustom(Color.green));
            GUILayout.EndHorizontal();
            system.VI.Draw(system.VI.param_MissionTime);
            system.VI.Draw(system.VI.param_Crew);
            system.VI.Draw(system.VI.param_Situation);
            system.VI.Draw(system.VI.param_SoI);
            system.VI.Draw(system.VI.param_Acceleration);
            switch (infoMode)
            {
                case InfoModes.Surface:
                    system.VI.Draw(system.VI.param_AltitudeFT);
                    system.VI.Draw(system.VI.param_SurfaceSpeed);
                    system.VI.Draw(system.VI.param_VerticalSpeed);
                    system.VI.Draw(system.VI.param_Latitude);
                    break;

                case InfoModes.Orbit:
                    system.VI.Draw(system.VI.param_Altitude);
                    system.VI.Draw(system.VI.param_OrbitSpeed);
                    system.VI.Draw(system.VI.param_Apoapsis);
                    system.VI.Draw(system.VI.param_TimeToApoapsis);
                    system.VI.Draw(system.VI.param_Periapsis);
                    system.VI.Draw(system.VI.param_TimeToPeriapsis);
                    system.VI.Draw(system.VI.param_Period);
                    system.VI.Draw(system.VI.param_Eccentricity);
                    system.VI.Draw(system.VI.param_Inclination);
                    system.VI.Draw(system.VI.param_MeanAnomaly);
                    system.VI.Draw(system.VI.param_EccentricAnomaly);
                    system.VI.Draw(system.VI.param_TrueAnomaly);
                    break;
            }
            GUILayout.EndVertical();

            // The toggle's returned value is stored back each frame; without storing it a click
            // would have no lasting effect.
            togglePhysical = GUILayout.Toggle(togglePhysical, "Physical Parameters", Util.Button_Toggle);
            if (togglePhysical)
            {
                GUILayout.BeginVertical();
                system.VI.Draw(system.VI.param_CurrentStage);
                system.VI.Draw(system.VI.param_Mass);
                system.VI.Draw(system.VI.param_AtmosphericDensity);
                system.VI.Draw(system.VI.param_Pressure);
                system.VI.Draw(system.VI.param_DynamicPressure);
                system.VI.Draw(system.VI.param_GeeForce);
                system.VI.Draw(system.VI.param_Gravity);
                system.VI.Draw(system.VI.param_Temperature);
                GUILayout.EndVertical();
            }

            toggleResources = GUILayout.Toggle(toggleResources, "Resources", Util.Button_Toggle);
            if (toggleResources) system.VI.DrawResources();

            Footer();
        }

        /// <summary>
        /// Both flight-state methods hand the work to the base overloads with this tab's own key.
        /// </summary>
        public void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData)
        {
            onFlightStateLoad(parsedData, "GUIparameters");
        }

        public void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection)
        {
            onFlightStateSave(partDataCollection, "GUIparameters");
        }
    }
}
