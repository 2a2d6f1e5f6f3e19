/*
 * Tracks milestone achievements per celestial body for the active vessel, saves them to disk and
 * shows them in a tab window. The constructor builds a fixed achievement table from
 * FlightGlobals.Bodies, subscribes to sphere-of-influence, situation, kill and destruction events,
 * then loads saved completions and counters. OnSoIChange sets flags for the unfinished
 * achievements on the current body. OnSituationChange and OnFixedUpdate test those flags against
 * vessel state and call CompleteAchievement, which records the result and rewrites
 * achievements.txt. Return achievements take two steps: landing on a body queues it in returnList,
 * and a later landing on Kerbin completes every queued body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Brametro {

    /// <summary>
    /// Tab window that owns the achievement table, the kill and destruction counters, and the
    /// pending-return list; all of it is held per instance.
    /// </summary>
    class GUIachievements : GUItab {
        /// <summary>
        /// Incremented once for each Achievement the constructor creates, and shown as the
        /// denominator of the "Completed" line.
        /// </summary>
        int achievements_Possible = 0;
        /// <summary>
        /// Per-body and overall completion counts; only CompleteAchievement and Load increment
        /// them, and nothing decrements them.
        /// </summary>
        int achievements_CompletedTotal = 0;
        Dictionary<string, int> achievements_Completed = new Dictionary<string, int>();
        /// <summary>
        /// Keyed by body name. The constructor adds each type at most once per body, so Find by
        /// type in CompleteAchievement and Load returns that single entry.
        /// </summary>
        Dictionary<string, List<Achievement>> achievements_All = new Dictionary<string, List<Achievement>>();
        /// <summary>
        /// Bodies collapsed in the full list view; this is UI state only and is not saved.
        /// </summary>
        HashSet<string> collapsedItems = new HashSet<string>();

        /// <summary>
        /// Bodies landed on while their Return achievement was still open, waiting for a landing on
        /// Kerbin. It is kept across flight saves as a '#'-joined string.
        /// </summary>
        HashSet<string> returnList = new HashSet<string>();

        bool checkLanded, checkReturn, checkReturnComplete, checkOrbit, checkGeoOrbit, checkEscape, checkReachSpace;  //when the planet is changed decides which achievements can be completed
        /// <summary>
        /// X component of LazorGlobals.GeosyncAltVel for the current body, refreshed only when that
        /// body still has an open GeoOrbit achievement.
        /// </summary>
        float geosyncAlt;

        /// <summary>
        /// Persisted in counters.txt and rewritten on every increment.
        /// </summary>
        int counter_KerbalsKilled = 0;
        int counter_VesselsDestroyed = 0;

        /// <summary>
        /// toggleSoI limits the list to the vessel's current body; toggleCompleted set to false
        /// hides completed rows.
        /// </summary>
        bool toggleSoI = false;
        bool toggleCompleted = true;

        //GUI related - stuff that doesn't need to be re inited every frame

        Vector2 scrollArea = Vector2.zero;
        /// <summary>
        /// Rect of the list contents captured during Repaint; the next frame uses it to size the
        /// scroll view.
        /// </summary>
        Rect area;

        Texture2D listItemBG = Util.getTexture(new Color(0.1f, 0.1f, 0.1f, 0.9f));
        Texture2D listItemBGHeader = Util.getTexture(new Color(0.2f, 0.2f, 0.2f, 0.9f));
        /// <summary>
        /// Built lazily on the first WindowGUI call and then reused, so they are not recreated
        /// every frame.
        /// </summary>
        GUIStyle listItem, listItemCompleted, listItemHeader;
        Color colorHeader = LazorGlobals.COLOR_GREENISH;

        /// <summary>
        /// Example of achievement counts per body: Sun gets Orbit, GeoOrbit and Escape (3). Kerbin
        /// gets Orbit, GeoOrbit, ReachSpace and Escape (4). Eve gets Landed, Return, Orbit and
        /// GeoOrbit (4). A body not named in any condition gets Landed, Return and Orbit (3).
        /// </summary>
        public GUIachievements(LazorSystem system) : base(system) {
            system.localEvents.onSoIChange += OnSoIChange;
            system.localEvents.onSituationChange += OnSituationChange;
            Events.onKerbalKilled += OnKerbalKilled;
            Events.onVesselDestroyed += OnVesselDestroyed;

            foreach (var celestial in FlightGlobals.Bodies) {
                // Creates the list and zero completion count the first time a body name is seen.
                if (!achievements_All.ContainsKey(celestial.name)) {
                    achievements_All.Add(celestial.name, new List<Achievement>());
                    achievements_Completed.Add(celestial.name, 0);
                }
                if (celestial.name != "Kerbin" && celestial.name != "Sun") {
                    achievements_All[celestial.name].Add(new Achievement(celestial.name, AchievementType.Landed)); achievements_Possible++;
                    achievements_All[celestial.name].Add(new Achievement(celestial.name, AchievementType.Return)); achievements_Possible++;
                }
                achievements_All[celestial.name].Add(new Achievement(celestial.name, AchievementType.Orbit)); achievements_Possible++;
                if (celestial.name == "Sun" || celestial.name == "Kerbin" || celestial.name == "Eve" || celestial.name == "Duna" || celestial.name == "Moho" ||
                    celestial.name == "Jool" || celestial.name == "Gilly" || celestial.name == "Minmus" || celestial.name == "Bop") {
                    achievements_All[celestial.name].Add(new Achievement(celestial.name, AchievementType.GeoOrbit)); achievements_Possible++;
                }
                if (celestial.name == "Kerbin") {
                    achievements_All[celestial.name].Add(new Achievement(celestial.name, AchievementType.ReachSpace)); achievements_Possible++;
                }
                if (celestial.name == "Kerbin" || celestial.name == "Sun") {
                    achievements_All[celestial.name].Add(new Achievement(celestial.name, AchievementType.Escape)); achievements_Possible++;
                }
            }

            // Must run after the table is built, because Load finds entries by body name and type.
            // A saved line with no matching entry throws inside its own try block and is logged
            // and skipped.
            Load();
            LoadCounters();
        }

        /// <summary>
        /// Removes the same four handlers the constructor added, so events no longer reach this tab
        /// once it is destroyed.
        /// </summary>
        public override void OnDestroy() {
            system.localEvents.onSoIChange -= OnSoIChange;
            system.localEvents.onSituationChange -= OnSituationChange;
            Events.onKerbalKilled -= OnKerbalKilled;
            Events.onVesselDestroyed -= OnVesselDestroyed;
        }

        public override string Name { get { return "Achievements"; } }
        public override string GetTabName() { return "Achievements"; }

        /// <summary>
        /// The flags are reset only when the new body is in the table; for an unknown body the
        /// previous flags stay as they were. A flag is set only if that type is still incomplete on
        /// this body, so completed achievements are never rechecked.
        /// </summary>
        public void OnSoIChange() {
            if (achievements_All.ContainsKey(system.vessel.mainBody.name)) {
                checkLanded = false; checkOrbit = false; checkGeoOrbit = false; checkEscape = false; checkReachSpace = false; checkReturn = false; checkReturnComplete = false;
                foreach (Achievement achievement in achievements_All[system.vessel.mainBody.name].FindAll(x => !x.completed)) {
                    if (achievement.aT == AchievementType.Landed) { checkLanded = true; }
                    else if (achievement.aT == AchievementType.Return) { checkReturn = true;  }
                    else if (achievement.aT == AchievementType.Orbit) { checkOrbit = true; }
                    else if (achievement.aT == AchievementType.GeoOrbit) { checkGeoOrbit = true; geosyncAlt = LazorGlobals.GeosyncAltVel(system.vessel.mainBody.name).x; }
                    else if (achievement.aT == AchievementType.Escape) { checkEscape = true; }
                    else if (achievement.aT == AchievementType.ReachSpace) { checkReachSpace = true; }
                }
                // Drops any queued body whose Return is already completed. A queued name that is
                // not a table key is left in the list.
                returnList.RemoveWhere(x => achievements_All.Keys.Contains(x) && achievements_All[x].Exists(y => y.completed && y.SoI == x && y.aT == AchievementType.Return));
                // Completing returns is armed only on Kerbin with at least one queued body. For
                // example, returnList {Duna} plus an SoI change to Kerbin arms it.
                if (system.vessel.mainBody.name == "Kerbin" && returnList.Count > 0) { checkReturnComplete = true; }
            }
        }

        /// <summary>
        /// Landing handles Landed, queues Return and completes queued returns. Escape is checked
        /// separately for any situation change.
        /// </summary>
        public void OnSituationChange() {
            if (system.vessel.situation == Vessel.Situations.LANDED) {
                if (checkLanded) {
                    CompleteAchievement(system.vessel.mainBody.name, AchievementType.Landed, "[" + DateTime.Now.ToString() + " Achievement completed: Landed on " + system.vessel.mainBody.name + " with the vessel " + system.vessel.vesselName + "]" );
                    checkLanded = false;
                }
                if (checkReturn) {
                    returnList.Add(system.vessel.mainBody.name); //wait until we're back on home planet
                    checkLanded = false;
                }
                if (checkReturnComplete) {
                    // Every queued body gets its own Return completed. For example, {Duna, Eve}
                    // produces two completions and two saves on a single Kerbin landing.
                    foreach (var returnPlanetName in returnList) {
                        CompleteAchievement(returnPlanetName, AchievementType.Return, "[" + DateTime.Now.ToString() + " Achievement completed: Returned from " + returnPlanetName + " with the vessel " + system.vessel.vesselName + "]");
                    }
                    returnList.Clear(); //empty return list after touching down on kerbin
                    checkReturnComplete = false;
                }
            }

            // Only Kerbin and Sun ever have an Escape entry, so only those bodies can set this
            // flag.
            if (checkEscape) {
                if (system.vessel.situation == Vessel.Situations.ESCAPING) {
                    CompleteAchievement(system.vessel.mainBody.name, AchievementType.Escape, "[" + DateTime.Now.ToString() + " Achievement completed: Escape orbit registered from " + system.vessel.mainBody.name + " with the vessel " + system.vessel.vesselName + "]");
                    checkEscape = false;
                }
            }
        }

        /// <summary>
        /// Each event rewrites counters.txt immediately, so the counts persist without any other
        /// save call.
        /// </summary>
        public void OnKerbalKilled() {
            counter_KerbalsKilled++;
            SaveCounters();
        }

        public void OnVesselDestroyed() {
            counter_VesselsDestroyed++;
            SaveCounters();
        }

        /// <summary>
        /// Polls the conditions that have no matching situation event: altitude for ReachSpace and
        /// orbit shape for Orbit and GeoOrbit.
        /// </summary>
        public override void OnFixedUpdate() {
            if (checkReachSpace) {
                // Fixed 70000 threshold on altitude. ReachSpace exists only for Kerbin, so only
                // Kerbin can set this flag.
                if (system.vessel.altitude > 70000){
                    CompleteAchievement(system.vessel.mainBody.name, AchievementType.ReachSpace, "[" + DateTime.Now.ToString() + " Achievement completed: Reached space with the vessel " + system.vessel.vesselName + "]");
                    checkReachSpace = false;
                }
            }
            if (checkOrbit) {
                if (system.vessel.situation == Vessel.Situations.ORBITING) {
                    // Periapsis must clear maxAtmosphereAltitude when the body has an atmosphere,
                    // or exceed 1000 when it does not. For example, an airless body with a PeA of
                    // 900 does not count.
                    if ((system.vessel.mainBody.atmosphere && system.vessel.orbit.PeA > system.vessel.mainBody.maxAtmosphereAltitude) || (!system.vessel.mainBody.atmosphere && system.vessel.orbit.PeA > 1000)) {
                        CompleteAchievement(system.vessel.mainBody.name, AchievementType.Orbit, "[" + DateTime.Now.ToString() + " Achievement completed: Orbit recorded around " + system.vessel.mainBody.name + " with the vessel " + system.vessel.vesselName + "]");
                        checkOrbit = false;
                    }
                }
            }
            if (checkGeoOrbit) {
                if (system.vessel.situation == Vessel.Situations.ORBITING) {
                    // Both apoapsis and periapsis must pass Util.CloseEnough against geosyncAlt
                    // with 1d as the tolerance argument, so a matching but eccentric orbit does
                    // not count.
                    if (Util.CloseEnough(system.vessel.orbit.ApA, geosyncAlt, 1d) && Util.CloseEnough(system.vessel.orbit.PeA, geosyncAlt, 1d)) {
                        CompleteAchievement(system.vessel.mainBody.name, AchievementType.GeoOrbit, "[" + DateTime.Now.ToString() + " Achievement completed: Geostationary orbit recorded around " + system.vessel.mainBody.name + " with the vessel " + system.vessel.vesselName + "]");
                        checkGeoOrbit = false;
                    }
                }
            }
        }

        /// <summary>
        /// The SoI key and an entry of that type must exist, or the dictionary lookup or the null
        /// result of Find throws. Callers reach this only through flags set from the table, or from
        /// bodies in returnList. Each completion rewrites the whole achievements.txt file.
        /// </summary>
        void CompleteAchievement(string SoI, AchievementType type, string message) {
            print(message);
            Achievement achievement = achievements_All[SoI].Find(x => x.aT == type);
            achievement.completed = true; achievement.time = DateTime.Now; achievement.missionTime = system.vessel.missionTime; achievement.vesselName = system.vessel.vesselName;
            achievements_Completed[achievement.SoI]++; achievements_CompletedTotal++;
            system.lazorSound.Play(SoundType.ACHIEVEMENT);
            Save();
        }

        #region IO

        /// <summary>
        /// Load and LoadCounters split on either '#' or tab; the save methods write only '#'.
        /// </summary>
        static char[] delimiters = new char[] { '#', '\t' };

        /// <summary>
        /// A missing file is created by Save, which writes whatever is already completed, usually
        /// nothing. Each line has the form body#type#time#missionTime#vessel. Every line parses
        /// inside its own try block, so one bad line is logged without stopping the rest. The
        /// method always returns 0.
        /// </summary>
        public int Load() {
            if (!KSP.IO.File.Exists<GUIachievements>("achievements.txt")) { Save(); }
            else {
                try {
                    using KSP.IO.TextReader Reader = KSP.IO.TextReader.CreateForType<GUIachievements>("achievements.txt");
                    while (Reader.Peek() != (-1)) {
                        String line = Reader.ReadLine();
                        try {
                            String[] item = line.Split(delimiters);
                            // The type is matched by its integer value; for example, "Duna#1#..."
                            // selects Duna's Landed entry.
                            Achievement achievement = achievements_All[item[0]].Find(x => (int)x.aT == int.Parse(item[1]));
                            achievement.completed = true;
                            // InvariantCulture matches the format Save writes, so the file parses
                            // the same under any system locale.
                            achievement.time = DateTime.Parse(item[2], CultureInfo.InvariantCulture);
                            achievement.missionTime = double.Parse(item[3], CultureInfo.InvariantCulture);
                            achievement.vesselName = item[4];
                            achievements_Completed[achievement.SoI]++; achievements_CompletedTotal++;
                        }
                        catch (Exception e) { PDebug.Log("[LAZOR] " + e.ToString()); }
                    }
                }
                catch (KSP.IO.IOException ioe) { PDebug.Log("[LAZOR] " + ioe.ToString()); }
                catch (Exception e) { PDebug.Log("[LAZOR] " + e.ToString()); }
            }

            return 0;
        }

        /// <summary>
        /// Rewrites the file from scratch with every completed achievement, in table order, using
        /// the same '#' layout that Load splits.
        /// </summary>
        public void Save() {
            try {
                KSP.IO.TextWriter Writer = KSP.IO.TextWriter.CreateForType<GUIachievements>("achievements.txt");
                foreach (var list in achievements_All.Values) { foreach (var achievement in list) if (achievement.completed) {
                        Writer.WriteLine(achievement.SoI + "#" + (int)achievement.aT + "#" + achievement.time.ToString(CultureInfo.InvariantCulture) + "#" + achievement.missionTime.ToString(CultureInfo.InvariantCulture) + "#" + achievement.vesselName);
                } }
                Writer.Flush(); Writer.Close(); Writer.Dispose();
            }
            catch (KSP.IO.IOException ioe) { PDebug.Log("[LAZOR] " + ioe.ToString()); }
            catch (Exception e) { PDebug.Log("[LAZOR] " + e.ToString()); }
        }

        /// <summary>
        /// Format is kills#destroyed. Each line overwrites both counters, so the last line in the
        /// file wins.
        /// </summary>
        public void LoadCounters() {
            if (!KSP.IO.File.Exists<GUIachievements>("counters.txt")) { SaveCounters(); }
            else {
                try {
                    using KSP.IO.TextReader Reader = KSP.IO.TextReader.CreateForType<GUIachievements>("counters.txt");
                    while (Reader.Peek() != (-1)) {
                        String line = Reader.ReadLine();
                        String[] counter = line.Split(delimiters);
                        counter_KerbalsKilled = int.Parse(counter[0]);
                        counter_VesselsDestroyed = int.Parse(counter[1]);
                    }
                }
                catch (KSP.IO.IOException ioe) { PDebug.Log("[LAZOR] " + ioe.ToString()); }
                catch (Exception e) { PDebug.Log("[LAZOR] " + e.ToString()); }
            }
        }

        /// <summary>
        /// Writes a single line that replaces the previous file contents.
        /// </summary>
        public void SaveCounters() {
            try {
                KSP.IO.TextWriter Writer = KSP.IO.TextWriter.CreateForType<GUIachievements>("counters.txt");
                Writer.WriteLine(counter_KerbalsKilled + "#" + counter_VesselsDestroyed);
                Writer.Flush(); Writer.Close(); Writer.Dispose();
            }
            catch (KSP.IO.IOException ioe) { PDebug.Log("[LAZOR] " + ioe.ToString()); }
            catch (Exception e) { PDebug.Log("[LAZOR] " + e.ToString()); }
        }
        #endregion

        public override void DrawGUI(string name) {
            GUI.skin = Util.LazorSkin;
            windowPos = GUILayout.Window(id, windowPos, WindowGUI, name, Util.Window_border);
            // Docked windows are positioned by the dock, so clamping to the screen applies only to
            // free windows.
            if (!docked) windowPos = Util.ClampToScreen(windowPos);
        }

        /// <summary>
        /// Draws the header, builds the lazy styles, shows totals and toggles, then the scrollable
        /// list and the footer.
        /// </summary>
        public override void WindowGUI(int windowID) {
            Header();
            if (listItem == null) {
                listItem = new GUIStyle(Util.ListItem_std);
                listItem.normal.background = listItemBG;
                listItem.hover.background = listItemBG;
            }
            if (listItemCompleted == null) {
                listItemCompleted = new GUIStyle(Util.ListItem_std);
                listItemCompleted.normal.background = listItemBG;
                listItemCompleted.hover.background = listItemBG;
                listItemCompleted.normal.textColor = new Color(0.6f, 0.6f, 0.6f, 1f);
            }
            if (listItemHeader == null) {
                listItemHeader = new GUIStyle(Util.ListItem_std);
                listItemHeader.normal.background = listItemBGHeader;
                listItemHeader.hover.background = listItemBGHeader;
                listItemHeader.normal.textColor = colorHeader;
            }

            GUILayout.BeginVertical(Util.Space_Formatted);
            GUILayout.BeginHorizontal();
            GUILayout.Label("Completed: ", Util.StdLabelSmallCustom(colorHeader));
            GUILayout.Label(achievements_CompletedTotal + " / " + achievements_Possible, Util.StdLabelSmallCustom(Color.white));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Kerbals Killed:", Util.StdLabelSmallCustom(colorHeader));
            GUILayout.Label(counter_KerbalsKilled + "", Util.StdLabelSmallCustom(Color.white));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Vessels Destroyed:", Util.StdLabelSmallCustom(colorHeader));
            GUILayout.Label(counter_VesselsDestroyed + "", Util.StdLabelSmallCustom(Color.white));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            toggleSoI = GUILayout.Toggle(toggleSoI, "SoI Only", Util.Button_Toggle);
            toggleCompleted = GUILayout.Toggle(toggleCompleted, "Show Completed", Util.Button_Toggle);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            // For example, an area height of 250 gives 260, while 600 is capped at 410.
            float clamp = area.height > 400 ? 410 : area.height + 10; //expand GUI a little so we can expand list items
            scrollArea = GUILayout.BeginScrollView(scrollArea, false, false, GUILayout.MinHeight(clamp), GUILayout.ExpandHeight(false));
            GUILayout.BeginVertical(GUILayout.MaxWidth(windowPos.width - 22));

            // SoI-only mode shows just the current body without collapse buttons. Otherwise every
            // body gets a header button that toggles collapsedItems.
            foreach (string keyStore in achievements_All.Keys) {
                if (toggleSoI) {
                    if (keyStore == system.vessel.mainBody.name) {
                        GUILayout.Label(keyStore + " (" + achievements_Completed[keyStore] + "/" + achievements_All[keyStore].Count + ")", listItemHeader);
                        foreach (var achievement in achievements_All[keyStore]) {
                            if (achievement.completed) {
                                if (toggleCompleted) GUILayout.Label("   " + achievement.aT + " " + achievement.time.ToShortDateString(), listItemCompleted);
                            }
                            else
                                GUILayout.Label("   " + achievement.aT + ((achievement.aT == AchievementType.Return && returnList.Contains(keyStore))?" (R)":""), listItem);
                        }
                    }
                }
                else {
                    if (!collapsedItems.Contains(keyStore)) {
                        // Clicking the header of an expanded body collapses it on the next frame.
                        if (GUILayout.Button(keyStore + " (" + achievements_Completed[keyStore] + "/" + achievements_All[keyStore].Count + ")", listItemHeader)) {
                            collapsedItems.Add(keyStore);
                        }
                        foreach (var achievement in achievements_All[keyStore]) {
                            if (achievement.completed) {
                                if (toggleCompleted) GUILayout.Label("   " + achievement.aT + " " + achievement.time.ToShortDateString(), listItemCompleted);
                            }
                            else {
                                GUILayout.Label("   " + achievement.aT + ((achievement.aT == AchievementType.Return && returnList.Contains(keyStore)) ? " (progress)" : ""), listItem);
                            }
                        }
                    }
                    else {
                        // Collapsed bodies show only the header; clicking it expands the body
                        // again.
                        if (GUILayout.Button(keyStore + " (" + achievements_Completed[keyStore] + "/" + achievements_All[keyStore].Count + ")", listItemHeader)) {
                            collapsedItems.Remove(keyStore);
                        }
                    }
                    
                }
            }
            GUILayout.EndVertical();
            // Layout rects are valid only during Repaint; other event passes leave area unchanged.
            if (Event.current.type == EventType.Repaint) area = GUILayoutUtility.GetLastRect();
            GUILayout.EndScrollView();

            Footer();
        }

        /// <summary>
        /// Merges saved names into the current set rather than replacing it. Splitting an empty
        /// value yields an empty string, which is then removed.
        /// </summary>
        public void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData) {
            if (parsedData != null) {
                if (parsedData.ContainsKey("returnList")) returnList.UnionWith(parsedData["returnList"].value.Split(delimiters));
            }
            returnList.Remove("");
            onFlightStateLoad(parsedData, "GUIachievements");
        }

        /// <summary>
        /// Joins with '#', which is one of the delimiters onFlightStateLoad splits on.
        /// </summary>
        public void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection) {
            partDataCollection.Add("returnList", new KSPParseable(string.Join("#", returnList.ToArray()), KSPParseable.Type.VALUE));
            onFlightStateSave(partDataCollection, "GUIachievements");
        }

        #region enums

        /// <summary>
        /// These integer values are what achievements.txt stores, so renumbering them would
        /// misassign entries in existing saved files.
        /// </summary>
        public enum AchievementType { Landed = 1, Orbit = 2, GeoOrbit = 3, Escape = 4, ReachSpace = 5, Return = 6 };

        /// <summary>
        /// One milestone for a single body and type. It starts incomplete, and time, missionTime
        /// and vesselName are filled in when it is completed or loaded.
        /// </summary>
        internal class Achievement {
            public string SoI;
            public AchievementType aT;
            public DateTime time;
            public double missionTime;
            public string vesselName;
            public bool completed = false;
            public Achievement(string SoI, AchievementType aT) { this.SoI = SoI; this.aT = aT; }
            public Achievement(string SoI, AchievementType aT, DateTime time, double missionTime, string vesselName) { this.SoI = SoI; this.aT = aT; this.time = time; this.missionTime = missionTime; this.vesselName = vesselName; }
        }
        #endregion
    }
}
