/*
 * Abstract base for a configuration that claims groups of lazors by key, switches them on or off
 * with its enabled switch, and drives every claimed lazor on each fixed update. Subclasses supply
 * detection, per-lazor commands and GUI. The base provides color-matching detection helpers and
 * saves or loads its window rect, docked flag and enabled state. Claimed keys index
 * system.config.LazorCounterparts, which claiming, unclaiming and OnFixedUpdate all read.
 * claimedLazorsCount holds the total number of entries behind those keys.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


namespace Brametro
{
  abstract class CFG : IDisposable
  {
    protected DoubleSwitch enabled;
    protected DoubleSwitch enabledMain;
    protected DoubleSwitch enabledEVA;
    protected DoubleSwitch configuredEVA;
    /// <summary>
    /// The window's top-left corner starts at the screen centre, 200 wide and 10 high.
    /// </summary>
    public Rect rect = new Rect(Screen.width / 2, Screen.height / 2, 200, 10);
    public bool docked = true;
    public bool hasEvaSystem;
    protected LazorSystem system;
    /// <summary>
    /// Keys into system.config.LazorCounterparts; claimedLazorsCount tracks the summed list sizes
    /// for these keys.
    /// </summary>
    protected HashSet<int> claimedLazors = new HashSet<int>();
    protected int claimedLazorsCount = 0;
    public int id;
    public string name;
    public string nameEVA;
    public int systemActive = 1;
    public int systemCount = 1;
    protected Color color;
    protected Texture2D colorTexture;
    public CFG(LazorSystem system)
    {
      this.system = system;
      // The system's guiController must already exist, because it is read here without a check.
      this.id = system.guiController.GenerateID();
    }
    public bool Enabled
    {
      get { return this.enabled; }
    }
    public bool ConfiguredEVA
    {
      get { return this.configuredEVA; }
      // Writes the switch, then calls swapConfig, which does nothing unless a subclass overrides
      // it.
      set { this.configuredEVA.set = value; this.swapConfig(); }
    }
    public Color Color { get { return this.color; } }
    public Texture2D ColorTexture { get { return this.colorTexture; } }

    public abstract void ExecuteCommand(LazorAimable lazor);

    public virtual void Dispose()
    {
    }

    public HashSet<int> GetClaimedLazors()
    {
      return this.claimedLazors;
    }
    /// <summary>
    /// Every lazor under key i is switched off even if i was not claimed, but the count drops only
    /// when i was in the set, so a repeated unclaim subtracts once.
    /// </summary>
    public virtual bool UnclaimLazors(int i)
    {
      foreach (LazorAimable l in this.system.config.LazorCounterparts[i])
      {
        if (l != null)
          l.Lazor.Off();
      }
      if (claimedLazors.Remove(i))
      {
        claimedLazorsCount -= this.system.config.LazorCounterparts[i].Count;
        return true;
      }
      else
      {
        return false;
      }
    }
    /// <summary>
    /// Lazors turn on only while enabled. The count grows by the full list size, null entries
    /// included, and only on the first claim: claiming a key with 2 lazors twice adds 2 once.
    /// </summary>
    public virtual bool ClaimLazors(int i)
    {
      foreach (LazorAimable l in this.system.config.LazorCounterparts[i])
      {
        if (l != null && this.enabled)
          l.Lazor.On();
      }
      if (claimedLazors.Add(i))
      {
        claimedLazorsCount += this.system.config.LazorCounterparts[i].Count;
        return true;
      }
      else
      {
        return false;
      }
    }

    public abstract bool Detect(Dictionary<int, List<LazorAimable>> lazors);

    public abstract void DrawGUIbutton();
    public virtual void DrawGUI() {}
    public virtual void DrawGUIbuttonLeader() {}
    public virtual void Inject_EVA() {}
    public virtual void OnTargetSwitch() {}
    public virtual void OnEnabledFixedUpdate() {}
    public virtual void swapConfig() {}
    public virtual void OnEnable() {}
    public virtual void OnDisable() {}
    public virtual void Reset() { }
    public virtual void RemoveLazorRef(LazorAimable l) { }
    public abstract void ContentGUI(int windowID);

    /// <summary>
    /// Returns how many non-null claimed lazors received a command this update.
    /// </summary>
    public int OnFixedUpdate()
    {
      int lazorsControled = 0;
      if (this.enabled.In())
      {
        this.OnEnable();
        foreach (int i in this.GetClaimedLazors())
        {
          if (this.system.config.LazorCounterparts.ContainsKey(i))
          foreach (LazorAimable l in this.system.config.LazorCounterparts[i])
          {
            if (l != null)
              l.Lazor.On();
          }
        }
        // Reports the change to the system config after the lazors have been switched on; the
        // other branch below reports deactivation after switching them off.
        this.system.config.ActivateCFG(this);
      }
      else if (this.enabled.Out())
      {
        this.OnDisable();
        foreach (int i in this.GetClaimedLazors())
        {
          if (this.system.config.LazorCounterparts.ContainsKey(i))
          foreach (LazorAimable l in this.system.config.LazorCounterparts[i])
          {
            if (l != null)
              l.Lazor.Off();
          }
        }
        this.system.config.DeactivateCFG(this);
      }
      // Uses the switch's bool value and runs after either branch above, so lazors switched on
      // there are commanded on the same update.
      if (this.enabled)
      {
        foreach (int i in GetClaimedLazors())
        {
          if (this.system.config.LazorCounterparts.ContainsKey(i))
          {
            foreach (LazorAimable l in this.system.config.LazorCounterparts[i])
            {
              if (l != null)
              {
                this.ExecuteCommand(l);
                // Range is reapplied after each command, so it follows system.lazorRange every
                // update.
                l.Lazor.SetRange(this.system.lazorRange);
                lazorsControled++;
              }
              else
                UnityEngine.MonoBehaviour.print("CFG.OnFixedUpdate : LazorCounterparts returned null");
            }
          }
          else
            UnityEngine.MonoBehaviour.print("CFG.OnFixedUpdate : key not found in LazorCounterparts");
        }
        this.OnEnabledFixedUpdate();
      }
      return lazorsControled;
    }

    /// <summary>
    /// Counts non-null claimed lazors whose beam is not hitting the own vessel; keys missing from
    /// LazorCounterparts are skipped.
    /// </summary>
    protected int ClaimedLazorNotHittingOwnVessel()
    {
      int c = 0;
      foreach (int i in this.claimedLazors)
      {
        if (this.system.config.LazorCounterparts.ContainsKey(i))
        foreach (LazorAimable lazor in this.system.config.LazorCounterparts[i])
        {
          if (lazor != null && !lazor.Lazor.LazorIsHittingOwnVessel)
            c++;
        }
      }
      return c;
    }

    /// <summary>
    /// Only each group's first lazor is compared. The first matching key in dictionary order wins,
    /// so the count becomes that group's size, for example 3, or 0 when nothing matches.
    /// </summary>
    public HashSet<int> StdDetect(Color c, Dictionary<int, List<LazorAimable>> lazors)
    {
      this.claimedLazorsCount = 0; // Reset claimedLazorsCount

      foreach (int k in lazors.Keys)
      {
        if (lazors[k][0].Lazor.GetColor() == c)
        {
          this.claimedLazorsCount += lazors[k].Count; // Populate claimedLazorsCount
          return new HashSet<int>(new int[] { k });
        }
      }
      return new HashSet<int>();
    }

    /// <summary>
    /// Collects every matching key; matching groups of 2 and 1 leave the count at 3.
    /// </summary>
    public HashSet<int> StdDetectAll(Color c, Dictionary<int, List<LazorAimable>> lazors)
    {
      this.claimedLazorsCount = 0; // Reset claimedLazorsCount

      HashSet<int> had = new HashSet<int>();
      foreach (int k in lazors.Keys)
      {
        if (lazors[k][0].Lazor.GetColor() == c)
        {
          had.Add(k);
          this.claimedLazorsCount += lazors[k].Count; // Populate claimedLazorsCount
        }
      }
      if (had.Count > 0)
        return had;

      return new HashSet<int>();
    }

    /// <summary>
    /// True only for this configuration's own color.
    /// </summary>
    public bool Claimable(Color c)
    {
      return c == this.color;
    }


    /// <summary>
    /// Keys are the identifier plus a suffix, such as "X_docked" for identifier "X". A key that is
    /// absent leaves the current value unchanged.
    /// </summary>
    protected void onFlightStateLoadX(Dictionary<string, KSPParseable> parsedData, string identifier)
    {
      Util.LoadKSPParseableRect(parsedData, identifier + "_rect", ref rect);

      if (parsedData.ContainsKey(identifier + "_docked"))
        docked = parsedData[identifier + "_docked"].value_bool;

      if (parsedData.ContainsKey(identifier + "_enabled"))
        enabled.set = parsedData[identifier + "_enabled"].value_bool;
    }
    protected void onFlightStateSaveX(Dictionary<string, KSPParseable> partDataCollection, string identifier)
    {
      // Dictionary.Add throws on an existing key, so each identifier can be saved only once per
      // collection.
      Util.SaveKSPParseableRect(partDataCollection, identifier + "_rect", rect);
      partDataCollection.Add(identifier + "_docked", new KSPParseable(docked, KSPParseable.Type.Bool));
      partDataCollection.Add(identifier + "_enabled", new KSPParseable((bool)enabled, KSPParseable.Type.Bool));
    }


    public abstract void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData);
    public abstract void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection);

  }
}
