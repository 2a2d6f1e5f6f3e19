// The example does KSP's part on the stand-in host: a flight scene over Kerbin with the "Lazor Carrier" craft,
// whose part classes are created by name as KSP creates them from a craft file.
using System;
using UnityEngine;
using Brametro;

/// <summary>
/// Build keeps every object it makes in these static fields, so Act and Program can reach them
/// after it returns; each call to Build reassigns them.
/// </summary>
static class Scene
{
	public static CelestialBody Sun, Kerbin, Mun;
	public static Vessel Craft, Probe, Eva;
	public static LazorSystem System;
	public static Part Tank, Turret, Missile;
	public static Part[] Emitters = new Part[2];
	public static PartLazorCam Cam;
	public static PartRoboticArmBuran Arm;
	public static Camera FlightCamera, MapCamera;

	// Kerbin sits at the origin with its axis along +Y: at latitude 0, longitude 0 the local up is +X, north +Y, east +Z.
	public static void Build()
	{
		// The host's input, events and scaled-space list are reset before anything is built. The
		// bodies below then add their scaled twins to an empty list, and the events start with no
		// listeners.
		Player.Reset();
		UserInput.Reset();
		MapView.MapIsEnabled = false;
		FlightInputHandler.state = new FlightCtrlState();
		FlightInputHandler.fetch.precisionMode = false;
		GameEvents.onVesselChange = new EventData<Vessel>();
		GameEvents.onVesselDestroy = new EventData<Vessel>();
		GameEvents.onCrewKilled = new EventData<EventReport>();
		ScaledSpace.Instance.scaledSpaceTransforms.Clear();

		// Each body's parent gets it added to its orbitingBodies, so the Sun is made before Kerbin
		// and Kerbin before the Mun.
		Sun = Body("Sun", "the Sun", new Vector3(-1.3599840256e10f, 0, 0), 261600000, 1.1723328e18, 432000, null);
		Kerbin = Body("Kerbin", "Kerbin", Vector3.zero, 600000, 3.5316e12, 21600, Sun);
		// The chained assignment sets all three flags to true.
		Kerbin.atmosphere = Kerbin.atmosphereContainsOxygen = Kerbin.ocean = true;
		Kerbin.maxAtmosphereAltitude = 69078; Kerbin.staticPressureASL = 1;
		Kerbin.orbit = new Orbit { period = 9203545, vel = new Vector3d(0, 0, 9285), referenceBody = Sun, semiMajorAxis = 13599840256 };
		Mun = Body("Mun", "the Mun", new Vector3(0, 0, 12000000), 200000, 6.5138398e10, 138984, Kerbin);
		Mun.tidallyLocked = true;
		Mun.orbit = new Orbit { period = 138984, vel = new Vector3d(542.5, 0, 0), referenceBody = Kerbin, semiMajorAxis = 12000000 };
		Planetarium.fetch.Sun = Sun;
		Planetarium.fetch.Home = Kerbin;

		// 1000 m above Kerbin's 600000 m radius at latitude 0, longitude 0, so here local up is +X
		// and the nose of the level attitude points north.
		Vector3 pos = new Vector3(601000, 0, 0);
		Quaternion level = Quaternion.LookRotation(Vector3.left, Vector3.up);	// nose (up) north, top (-forward) up
		// The flight camera looks north along the nose from 30 m behind and 5 m above the craft.
		// The scaled-space camera takes the same rotation at the craft's position divided by 6000,
		// the factor Body also uses for scaled twins.
		FlightCamera = NewCamera("Camera 00", pos + new Vector3(5, -30, 0), Quaternion.LookRotation(Vector3.up, Vector3.right));
		NewCamera("Camera 01", pos, FlightCamera.transform.rotation);
		NewCamera("Camera ScaledSpace", pos / 6000f, FlightCamera.transform.rotation);
		MapCamera = NewCamera("Camera Planetarium", new Vector3(0, 0, -400), Quaternion.identity);
		MapCamera.gameObject.AddComponent<PlanetariumCamera>();

		// NewVessel reads Kerbin, so vessels are made after the bodies.
		Craft = NewVessel("Lazor Carrier", pos, level);
		Craft.currentStage = 1;
		// The orbit KSP works out from the craft's state (601 km from Kerbin's centre, 201.4 m/s level): at its apoapsis.
		Craft.orbit.ApA = 1000; Craft.orbit.PeA = -597918; Craft.orbit.timeToPe = 276.8; Craft.orbit.period = 553.6;
		Craft.orbit.eccentricity = 0.9931; Craft.orbit.inclination = 29.77; Craft.orbit.meanAnomaly = Craft.orbit.eccentricAnomaly = Math.PI; Craft.orbit.trueAnomaly = 180;
		// The root part is the LazorSystem class itself, created by name; the cast holds because
		// AddPart returns the component of the class it was given.
		System = (LazorSystem)AddPart(Craft, "LazorSystem", null, Vector3.zero);
		System.protoModuleCrew.Add(new ProtoCrewMember("Jebediah Kerman"));
		System.CrewCapacity = 2;
		Tank = AddPart(Craft, "Part", System, new Vector3(0, -2, 0), "Fuel Tank");
		Resource(Tank, "LiquidFuel", 360);
		Resource(Tank, "ElectricCharge", 1000);
		for (int i = 0; i < 2; i++)
		{
			// The two emitters sit 1.5 m either side of the tank's line and each gets its own
			// LazorAimable module.
			Emitters[i] = AddPart(Craft, "Part", Tank, new Vector3(i == 0 ? 1.5f : -1.5f, -2, 0));
			Emitters[i].AddModule("LazorAimable");
		}
		// Each emitter names the other as symmetry counterpart, so Config puts both LazorAimable
		// modules into one group.
		Emitters[0].symmetryCounterparts.Add(Emitters[1]);
		Emitters[1].symmetryCounterparts.Add(Emitters[0]);
		Cam = (PartLazorCam)AddPart(Craft, "PartLazorCam", Tank, new Vector3(0, -3, 1));
		Transform model = Child(Cam.transform, "model");
		// All four names are children of model, not of each other.
		foreach (string n in new string[] { "CameraChassy", "CameraSphere", "CameraRotator", "CameraLense" }) Child(model, n);
		Arm = (PartRoboticArmBuran)AddPart(Craft, "PartRoboticArmBuran", Tank, new Vector3(0, -3, -1));
		// Each name is made a child of the one before, so the arm transforms form one chain from
		// arm_base down to Arm_camera.
		Transform t = Child(Child(Child(Arm.transform, "model"), "Buran"), "arm_base");
		foreach (string n in new string[] { "Arm_base_rotate", "arm_shoulder", "Arm_shoulder_long", "arm_elbow_long", "Arm_whist", "Arm_whist_rotate", "Arm_camera" })
			t = Child(t, n);
		Turret = AddPart(Craft, "Part", Tank, new Vector3(0, -4, 2), "Lazor Turret");
		Turret.AddModule("LazorControlT1");
		Turret.AddModule("LazorTriggerContinous");
		Missile = AddPart(Craft, "Part", Tank, new Vector3(0, -4, -1), "Lazor Missile");
		Missile.gameObject.AddComponent<Rigidbody>();
		Missile.AddModule("LazorControlT2");
		Missile.AddModule("LazorWarhead");
		Resource(Missile, "LiquidFuel", 40);

		// The probe is 300 m north of the craft, ahead of its nose; the EVA kerbal is 20 m south,
		// behind it.
		Probe = NewVessel("Target Probe", pos + new Vector3(0, 300, 0), level);
		AddPart(Probe, "Part", null, Vector3.zero);
		Eva = NewVessel("Bill Kerman", pos + new Vector3(0, -20, 0), level);
		Eva.isEVA = true;
		Part kerbal = AddPart(Eva, "Part", null, Vector3.zero);
		kerbal.AddModule("KerbalEVA");
		kerbal.protoModuleCrew.Add(new ProtoCrewMember("Bill Kerman"));
		kerbal.CrewCapacity = 1;
		Resource(kerbal, "EVA Propellant", 5);

		// Set last, once every vessel and part exists.
		FlightGlobals.ActiveVessel = Craft;
	}

	static CelestialBody Body(string name, string theName, Vector3 position, double radius, double gm, double rotationPeriod, CelestialBody parent)
	{
		CelestialBody b = new GameObject(name).AddComponent<CelestialBody>();
		b.transform.position = position;
		// Mass is gm divided by the gravitational constant. GeeASL is surface gravity in g: for
		// Kerbin, 3.5316e12 / 600000² = 9.81 m/s², so GeeASL is 1.
		b.bodyName = name; b.theName = theName; b.Radius = radius; b.gravParameter = gm; b.Mass = gm / 6.674e-11;
		b.GeeASL = gm / (radius * radius) / 9.81; b.rotationPeriod = rotationPeriod; b.rotates = true; b.referenceBody = parent;
		if (parent != null) parent.orbitingBodies.Add(b);
		GameObject scaled = new GameObject(name);
		// The scaled-space twin sits at the body's position divided by 6000.
		scaled.transform.position = position / 6000f;
		ScaledSpace.Instance.scaledSpaceTransforms.Add(scaled.transform);
		return b;
	}

	static Camera NewCamera(string name, Vector3 position, Quaternion rotation)
	{
		Camera c = new GameObject(name).AddComponent<Camera>();
		c.transform.position = position;
		c.transform.rotation = rotation;
		return c;
	}

	static Vessel NewVessel(string name, Vector3 position, Quaternion rotation)
	{
		Vessel v = new GameObject(name).AddComponent<Vessel>();
		v.vesselName = name;
		v.transform.position = position;
		v.transform.rotation = rotation;
		v.mainBody = Kerbin;
		// Altitude, orbit altitude and height above terrain all take one value, the height above
		// Kerbin's radius: 1000 m for the craft.
		v.altitude = v.orbit.altitude = v.heightFromTerrain = (float)Kerbin.GetAltitude(position);
		v.angularVelocity = v.angularMomentum = new Vector3(0.01f, 0.01f, 0.01f);	// a craft KSP simulates never reports exactly zero spin
		v.srfSpeed = 100;
		// Every vessel moves at 100 m/s along its nose, which is north for the level attitude.
		v.srf_velocity = v.transform.up * 100f;
		// Orbital velocity adds Kerbin's rotating-frame velocity. At 601 km from the axis with a
		// 21600 s day that is about 174.8 m/s east; with the 100 m/s north it gives the 201.4 m/s
		// and 29.77° inclination written into the craft's orbit.
		v.obt_velocity = v.orbit.vel = v.srf_velocity + Kerbin.getRFrmVel(position);
		v.orbit.referenceBody = Kerbin;
		// Pressure and density follow from the altitude set above.
		v.staticPressure = Kerbin.GetPressure(v.altitude);
		v.atmDensity = FlightGlobals.getAtmDensity(v.staticPressure);
		return v;
	}

	// KSP creates the part class named in the craft file.
	public static Part AddPart(Vessel v, string className, Part parent, Vector3 offset, string name = null)
	{
		GameObject go = new GameObject(name ?? className);
		// A 1 m box collider on every part gives Lazor's raycasts something to hit; Lazor then
		// finds the part by walking up from the collider.
		go.AddComponent<BoxCollider>().size = Vector3.one;
		go.transform.parent = v.transform;
		go.transform.localPosition = offset;
		go.transform.localRotation = Quaternion.identity;
		// The part is made from the class name, so className must name a Part subclass or the cast
		// fails.
		Part p = (Part)go.AddComponent(className);
		p.vessel = v;
		p.mass = 1;
		v.parts.Add(p);
		// With no parent the part becomes the vessel's root; otherwise both the parent link and
		// the parent's children list are filled.
		if (parent == null) v.rootPart = p;
		else { p.parent = parent; parent.children.Add(p); }
		return p;
	}

	static void Resource(Part p, string name, double amount)
	{
		// Every resource starts full, with amount equal to maxAmount.
		p.Resources.list.Add(new PartResource { resourceName = name, amount = amount, maxAmount = amount, part = p });
	}

	static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		return t;
	}

	// Pitches the craft's nose by deg above the horizon (90: a rocket standing up).
	public static void Pitch(float deg)
	{
		// Rotates the level attitude about world +Z, which is east at the craft's position,
		// turning the nose from north toward up. It replaces the rotation rather than adding to
		// it, so pitch:30 followed by pitch:10 leaves 10°.
		Craft.transform.rotation = Quaternion.AngleAxis(-deg, Vector3.forward) * Quaternion.LookRotation(Vector3.left, Vector3.up);
	}

	// One user or host action, then one frame; a number runs that many frames.
	public static void Act(string action)
	{
		int n;
		// The split happens only at the first colon, so the argument keeps colons of its own, as
		// repeat needs.
		string[] a = action.Split(new char[] { ':' }, 2);
		// In click and type a "#n" suffix passes n as the index and defaults to 1: click:Fire#2
		// calls Click("Fire", 2), and type:Name#2=abc types abc with index 2.
		string arg = a.Length > 1 ? a[1] : "";
		// A bare number n runs n-1 frames here and the last one at the end, so 5 gives five
		// frames, and 0 or a negative number still gives one.
		if (int.TryParse(action, out n)) { for (int i = 1; i < n; i++) Player.Frame(); }
		else if (a[0] == "click") { string[] c = arg.Split('#'); UserInput.Click(c[0], c.Length > 1 ? int.Parse(c[1]) : 1); }
		else if (a[0] == "repeat") { int k = arg.LastIndexOf(':'); string[] c = arg.Substring(0, k).Split('#'); int nth = c.Length > 1 ? int.Parse(c[1]) : 1; for (int i = 1; i < int.Parse(arg.Substring(k + 1)); i++) { UserInput.Click(c[0], nth); Player.Frame(); } UserInput.Click(c[0], nth); }
		else if (a[0] == "type") { string[] c = arg.Split('='), f = c[0].Split('#'); UserInput.Type(f[0], c[1], f.Length > 1 ? int.Parse(f[1]) : 1); }
		else if (a[0] == "hold") UserInput.Hold((KeyCode)Enum.Parse(typeof(KeyCode), arg));
		else if (a[0] == "release") UserInput.Release((KeyCode)Enum.Parse(typeof(KeyCode), arg));
		else if (a[0] == "mouse") { string[] c = arg.Split(','); UserInput.MouseAt(float.Parse(c[0]), float.Parse(c[1])); }
		else if (a[0] == "press") UserInput.MouseButton(int.Parse(arg), true);
		else if (a[0] == "unpress") UserInput.MouseButton(int.Parse(arg), false);
		else if (a[0] == "wheel") UserInput.Wheel(float.Parse(arg));
		else if (a[0] == "pitch") Pitch(float.Parse(arg));
		else if (a[0] == "stage") { Craft.currentStage--; Missile.isConnected = false; Craft.parts.Remove(Missile); Tank.children.Remove(Missile); }
		else if (a[0] == "altitude") Craft.altitude = Craft.orbit.altitude = double.Parse(arg);
		else if (a[0] == "situation") Craft.situation = (Vessel.Situations)Enum.Parse(typeof(Vessel.Situations), arg);
		else if (a[0] == "precision") FlightInputHandler.fetch.precisionMode = !FlightInputHandler.fetch.precisionMode;
		else if (a[0] == "charge") Tank.Resources["ElectricCharge"].amount = double.Parse(arg);
		else if (a[0] == "soi") Craft.mainBody = FlightGlobals.Bodies.Find(b => b.name == arg);
		else if (a[0] == "pe") Craft.orbit.PeA = double.Parse(arg);
		else if (a[0] == "node") { string[] c = arg.Split(','); Craft.patchedConicSolver.maneuverNodes.Add(new ManeuverNode { DeltaV = new Vector3d(double.Parse(c[0]), double.Parse(c[1]), double.Parse(c[2])) }); }
		else throw new ArgumentException("unknown action: " + action);
		// Every action ends with one frame. For repeat:Up#2:3 this means three clicks on Up with
		// index 2, each followed by a frame. stage takes the missile out of the craft's parts and
		// the tank's children but leaves its GameObject under the craft.
		Player.Frame();
	}
}

static class Program
{
	static void Main(string[] args)
	{
		// One frame runs after the build before any action. Each command-line argument is then
		// done as one action, and the last frame's window lines and the craft's control state are
		// printed.
		Scene.Build();
		Player.Frame();
		foreach (string a in args) Scene.Act(a);
		Console.WriteLine("---- what the windows drew in the last frame ----");
		foreach (string l in UserInput.Lines) Console.WriteLine(l);
		FlightCtrlState s = Scene.Craft.ctrlState;	// what KSP's flight gauges show
		Console.WriteLine("---- controls of the Lazor Carrier: yaw {0:F2}, pitch {1:F2}, roll {2:F2}, X {3:F2}, Y {4:F2}, Z {5:F2}", s.yaw, s.pitch, s.roll, s.X, s.Y, s.Z);
	}
}
