/*
 * Provides a red-lazor flight controller that runs in one of two modes, chosen by
 * system.IsHorizontal: plane steering and rocket attitude/RCS control. OnOff subscribes fly or
 * flyRocket to the vessel's OnFlyByWire, and those callbacks write pitch, yaw, roll and
 * translation into each FlightCtrlState. ContentGUI draws the window and also changes the targets
 * the callbacks read. These include bearing, targetPitch, roll, yaw, target_angle and
 * target_angle_thrust, plus key nudges and clamping. OnEnabledFixedUpdate refreshes velocity-based
 * heading, side slip, turn rate and the great-circle bearing. ExecuteCommand points each claimed
 * lazor along the current target.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Brametro
{
	internal class CFG_red: CFG, IDisposable
	{
		/// <summary>
		/// These PID properties read and write static members of LazorGlobals, so gains tuned in
		/// the Advanced panel are shared by every CFG_red instance.
		/// </summary>
		private PIDclamp pid_plane_roll_manual { get { return LazorGlobals.GLOBALCONFIG_pid_plane_roll_manual; } set { LazorGlobals.GLOBALCONFIG_pid_plane_roll_manual = value; } }
		private PIDclamp pid_plane_roll_auto { get { return LazorGlobals.GLOBALCONFIG_pid_plane_roll_auto; } set { LazorGlobals.GLOBALCONFIG_pid_plane_roll_auto = value; } }
		private PIDclamp pid_plane_yaw_auto { get { return LazorGlobals.GLOBALCONFIG_pid_plane_yaw_auto; } set { LazorGlobals.GLOBALCONFIG_pid_plane_yaw_auto = value; } }
		private PIDclamp pid_plane_pitch { get { return LazorGlobals.GLOBALCONFIG_pid_plane_pitch; } set { LazorGlobals.GLOBALCONFIG_pid_plane_pitch = value; } }

		/// <summary>
		/// The rocket rate loops: flyRocket feeds yaw with angularVelocity.z, pitch with .x and
		/// roll with .y.
		/// </summary>
		private PIDclamp pid_rocket_yaw { get { return LazorGlobals.GLOBALCONFIG_pid_rocket_yaw; } set { LazorGlobals.GLOBALCONFIG_pid_rocket_yaw = value; } }
		private PIDclamp pid_rocket_pit { get { return LazorGlobals.GLOBALCONFIG_pid_rocket_pit; } set { LazorGlobals.GLOBALCONFIG_pid_rocket_pit = value; } }
		private PIDclamp pid_rocket_rol { get { return LazorGlobals.GLOBALCONFIG_pid_rocket_rol; } set { LazorGlobals.GLOBALCONFIG_pid_rocket_rol = value; } }

		/// <summary>
		/// The translation loops: flyRocket feeds them the local x, z and y of target_angle_thrust
		/// and writes the results to s.X, s.Y and s.Z.
		/// </summary>
		private PIDclamp pid_rocket_lr { get { return LazorGlobals.GLOBALCONFIG_pid_rocket_lr; } set { LazorGlobals.GLOBALCONFIG_pid_rocket_lr = value; } }
		private PIDclamp pid_rocket_ud { get { return LazorGlobals.GLOBALCONFIG_pid_rocket_ud; } set { LazorGlobals.GLOBALCONFIG_pid_rocket_ud = value; } }
		private PIDclamp pid_rocket_fb { get { return LazorGlobals.GLOBALCONFIG_pid_rocket_fb; } set { LazorGlobals.GLOBALCONFIG_pid_rocket_fb = value; } }

		//planes
		private GUItargets guiTargets;

		/// <summary>
		/// hEnabled is the plane window's on-switch and vEnabled the rocket one; DrawGUIbutton and
		/// ContentGUI keep the other one off.
		/// </summary>
		private DoubleSwitch hEnabled; //布尔
		private DoubleSwitch vEnabled; //布尔
		/// <summary>
		/// Starts true, so fly adds angular-velocity damping unless the pilot unticks "Dampen
		/// Input".
		/// </summary>
		private bool toggleDampen = true;//阻尼布尔
		private bool toggleFollowLeader;//跟随目标布尔
		private bool toggleAdvanced;//显示PID布尔
		private bool toggleAltitude;//自动高度布尔
		private FlightCtrlState ctrlStateRemote;//FlightCtrlState--控制状态

		/// <summary>
		/// The altitude the automatic pitch loop steers to; fly compares it with orbit.altitude.
		/// </summary>
		private double cruiseAlt = 1000;//最终目标高度
		private float bearing;//方向值

		/// <summary>
		/// Bounds both the accumulated tuner and the final automatic targetPitch to ±maxClimb
		/// degrees.
		/// </summary>
		private float maxClimb = 25;

		/// <summary>
		/// Held as a percentage of stick travel (±100 after ContentGUI clamps it); fly divides it
		/// by 100 when yaw hold is on.
		/// </summary>
		private float yaw;//偏航值
		private float targetPitch;//俯仰值
		private float roll;//倾斜值

		private DoubleSwitch toggleBearing;//”指向头部“类（布尔变化）
		private DoubleSwitch toggleYaw ;//”偏航值“类（布尔变化）
		private DoubleSwitch togglePitch;//”俯仰值“类（布尔变化）
		private DoubleSwitch toggleRoll ;//”倾斜值“类（布尔变化）

		private LinkedList<float> altcoeff;
		/// <summary>
		/// Ten-sample averages used only by the automatic altitude branch of fly.
		/// </summary>
		private UtilAverage avgAcc;
		private UtilAverage avgPitch;
		private UtilAverage avgPitchAcc;
		private UtilAverage avgVspd;

		/// <summary>
		/// Lies in [1, 2]: 1 at a staticPressure of 1 or more, rising to 2 as pressure falls to 0.
		/// </summary>
		private float dPDinv = 0;
		private float pitch = 0;//俯仰值

		/// <summary>
		/// The previous actualPitch and Time.fixedTime, used by the next fly call to estimate pitch
		/// rate.
		/// </summary>
		private double lastPitch = 0;
		/// <summary>
		/// A pitch correction in degrees that builds up across fly calls. It is reset to 0 whenever
		/// the vessel is outside the capture window around cruiseAlt.
		/// </summary>
		private float tuner = 0;
		private float lastTime = 0;

		//速度补偿
		private float sideSlipAngle;//侧向滑动角度
		/// <summary>
		/// Velocity-corrected bearing from the previous fixed update; the difference from
		/// actualBearing_Velocity drives TurnRate.
		/// </summary>
		float actualBearing_Velocity_last;//实际方向（速度补偿）
		float actualBearing_Velocity;//实际方向（速度补偿）
		/// <summary>
		/// The signed angle between the nose and the velocity direction. It is zero below a speed
		/// of 20.
		/// </summary>
		float velocityOffset;//速度偏差
		/// <summary>
		/// Fed once per fixed update in plane mode and shown in the GUI as the turn rate.
		/// </summary>
		UtilAverage TurnRate = new UtilAverage(25);//转动速度（平均值）

		/// <summary>
		/// Set by fly as bearing minus actualBearing, wrapped into [-180, 180]. ExecuteCommand
		/// reuses it to aim lazors.
		/// </summary>
		private float diff = 0;//差异值

		//地面目标航行
		private DoubleSwitch toggle_GS_travel;//地面目标路线
		/// <summary>
		/// True while the pilot is picking a destination on the map. A left click or the toggle
		/// button ends it.
		/// </summary>
		private bool toggleMapSelect;
		/// <summary>
		/// Becomes true after a map click commits a destination. From then on the distance and
		/// bearing readout is drawn.
		/// </summary>
		bool GS_destination_set;

		Vector3d surfacePos = Vector3d.zero;//三轴矢量

		//地面目标航行坐标
		double GS_destination_LATITUDE = 0;//地面目标纬度
		double GS_destination_LONGITUDE = 0;//地面目标经度
		/// <summary>
		/// Stay at -5000 until OnEnabledFixedUpdate first computes them while coordinate travel is
		/// on.
		/// </summary>
		double GS_destination_distance = -5000;//地面目标距离
		double GS_destination_bearing = -5000;//地面目标方向

		//坐标
		double fLon = 0;
		/// <summary>
		/// The destination that OnEnabledFixedUpdate steers to. It can be typed in directly or
		/// copied from a map click.
		/// </summary>
		double fLat = 0;
		/// <summary>
		/// Text shown under the coordinate fields; only a map click fills these.
		/// </summary>
		string fLonSex = "";
		string fLatSex = "";

		//rockets
		private bool comingFromEVA;
		private float throttleEVA;//EVA油门

		private Ray ray;

		private CFG_red.RocketModes rocketMode;//火箭模式
		private CFG_red.RocketModesThrust rocketModeThrust;//推力模式

		/// <summary>
		/// Captured once from transform.up when CurrentDirection mode is entered. It is cleared by
		/// ExecuteCommand when another mode is chosen.
		/// </summary>
		private Vector3 vectorCustom = Vector3.zero;//自定义瞄准向量
		private Vector3 vectorLock = Vector3.zero;//目标锁定向量
		/// <summary>
		/// A world-space aim vector: ContentGUI's mode switch writes it and both flyRocket and
		/// rocket-mode ExecuteCommand read it.
		/// </summary>
		private Vector3 target_angle = Vector3.zero;
		/// <summary>
		/// The velocity vector that the RCS thrust modes try to cancel. ContentGUI writes it and
		/// flyRocket turns it into local translation commands.
		/// </summary>
		private Vector3 target_angle_thrust = Vector3.zero;

		/// <summary>
		/// The constant used in flyRocket's stopping-angle estimate.
		/// </summary>
		private float torque;

		private EnumToggleGroup<RocketModes> toggleRocketModes = new EnumToggleGroup<RocketModes>(RocketModes.Free);
		private EnumToggleGroup<RocketModesThrust> toggleRocketModesThrust = new EnumToggleGroup<RocketModesThrust>(RocketModesThrust.Free);

		/// <summary>
		/// Set by RepeatButton on each GUI pass, so they are true only while the buttons are held.
		/// flyRocket applies them after the PID translation.
		/// </summary>
		bool rcsFwd, rcsBack;
		/// <summary>
		/// True once CurrentDirection has captured vectorCustom, so the captured direction is not
		/// overwritten on later GUI passes.
		/// </summary>
		bool lockDirectionSet;

		/// <summary>
		/// Each member maps to one case in ContentGUI that sets target_angle. Modes that need a
		/// target or maneuver node fall back to Free when none exists.
		/// </summary>
		private enum RocketModes
		{
			Free, RSAS, CurrentDirection,
			Prograde, Retrograde, ProGee, RetroGee, Vplus, Vminus, Nplus, Nminus,
			Maneuver, TargetDirPlus, TargetDirMinus, TargetVelPlus, TargetVelMinus, TargetRelDirPlus, TargetRelDirMinus,
			TargetRelVelPlus, TargetRelVelMinus
		};

		/// <summary>
		/// Free leaves translation to the pilot. The two brake modes let flyRocket drive RCS
		/// translation against a velocity.
		/// </summary>
		private enum RocketModesThrust
		{ 
			Free, RCSBrake, RCSBrakeRelVel
		}
		//!rockets

		public CFG_red (LazorSystem system) : base(system)
		{
			// Starts with zero attitude targets and Free rocket mode. torque is set to 5 for the
			// flyRocket braking estimate.
			guiTargets = system.guiTargets;
			roll = 0f;
			targetPitch = 0f;
			bearing = 0f;
			rocketMode = RocketModes.Free;

			altcoeff = new LinkedList<float>();
			avgAcc = new UtilAverage(10);
			avgPitch = new UtilAverage(10);
			avgPitchAcc = new UtilAverage(10);
			avgVspd = new UtilAverage(10);

			ctrlStateRemote = new FlightCtrlState();

			torque = 5;

			name = "Lazor Guided Flight";
			color = Color.red;
			colorTexture = Util.LightTexture(Util.getTexture(new Color (color.r, color.g, color.b, 0.9f)),0.6f);
		}

		public override bool Detect (Dictionary<int, System.Collections.Generic.List<LazorAimable>> lazors)
		{
			// Claims the lazors of this colour; the controller counts as present when at least one
			// was claimed.
			claimedLazors = StdDetect (Color.red, lazors);
			return claimedLazors.Count > 0;
		}

		public override void Dispose()
		{
			// Removes both callbacks, because the controller may have subscribed either one.
			// Removing a delegate that is not subscribed does nothing in C# events.
			system.vessel.OnFlyByWire -= new FlightInputCallback(fly);
			system.vessel.OnFlyByWire -= new FlightInputCallback(flyRocket);
		}

		public override void OnEnabledFixedUpdate()
		{
			// Requests energy every fixed update while enabled, in both modes.
			system.RequestEnergyDelta(.15);//消耗能量

			if (system.IsHorizontal) { // in plane mode - control ship heading
										
				// Relates the vessel's rotation to a look rotation along the rotating-frame
				// velocity. Its y Euler angle is turned into velocityOffset below.
				Quaternion _rotFix = Quaternion.Inverse(Quaternion.Euler(90f, 0f, 0f) * Quaternion.Inverse(system.vessel.transform.rotation) * 
					Quaternion.LookRotation((Vector3)system.rotatingFrameVelocity, (Vector3)system.vessel.upAxis));//四元数（坐标系相关）

				// Below a speed of 20 the velocity vector is small and its direction is not used,
				// so both angles are zeroed.
				if (system.rotatingFrameVelocity.magnitude > 20) {
					velocityOffset = -Brametro.Util.TwoPiToSignedAngle(_rotFix.eulerAngles.y);//速度偏差~四元数球坐标系方向（偏航值的反方向）
					sideSlipAngle = Brametro.Util.AngleAroundNormal(system.LocalForward, (Vector3)system.rotatingFrameVelocity, system.LocalUp);//侧向滑动角度~V轴夹角
				} else {
					velocityOffset = 0;
					sideSlipAngle = 0;
				}

				// While coordinate travel is on, this overwrites bearing every fixed update with
				// the great-circle bearing to fLat/fLon. fly then steers to that bearing as if
				// bearing hold were on.
				if (toggle_GS_travel) {//找到正弦值和余弦值与距离，使目标正确
					GS_destination_bearing = Util.GreatCircleBearing(system.LATITUDE, system.LONGITUDE, fLat, fLon);
					bearing = (float)GS_destination_bearing;
					GS_destination_distance = Util.GreatCircleDistance(system.LATITUDE, system.LONGITUDE, fLat, fLon, system.vessel.mainBody.Radius);
				}

				// Adds velocityOffset to the nose bearing, so the heading follows the direction of
				// travel.
				actualBearing_Velocity = (float)Util.NormalizeAngle(system.actualBearing + velocityOffset);//实际方向（速度补偿）
				// The change since the last fixed update is normalized, made signed and divided by
				// Time.deltaTime, giving a rate per second. Inside FixedUpdate, Unity's
				// Time.deltaTime is the fixed step.
				TurnRate.Average(Util.TwoPiToSignedAngle((float)Util.NormalizeAngle(actualBearing_Velocity - actualBearing_Velocity_last)) / Time.deltaTime);//转动速度（平均值）
				actualBearing_Velocity_last = actualBearing_Velocity;//保存实际方向（速度补偿）
			}			
		}

		//瞄准目标
		public override void ExecuteCommand (LazorAimable lazor)
		{
			
			// Plane mode builds a ray from the lazor origin. Its direction is replaced by one of
			// three aims below.
			if (system.IsHorizontal) { //执行镭射操作
				ray = new Ray(lazor.Lazor.GetOrigin(), system.vessel.transform.up);
				// Mouse Look only takes effect when the system's free aim is also on; then the
				// lazor follows the leader's aim.
				if (toggleFollowLeader && system.toggleFreeAim) { // 跟随目标
					ray.direction = system.Leader.GetAim();
				} else if (toggleBearing || toggle_GS_travel) {//飞向目标
					// The aim is tilted by the pitch error and by the heading error diff that the
					// last fly call computed.
					ray.direction = Quaternion.LookRotation(system.vessel.transform.up, (system.vessel.rootPart.transform.position - system.vessel.mainBody.position).normalized) *
						Quaternion.Euler(system.actualPitch - targetPitch, diff, 0f) * Vector3.forward;
				} else ray.direction = Quaternion.LookRotation(system.vessel.transform.up, (system.vessel.rootPart.transform.position - system.vessel.mainBody.position).normalized) *
						Quaternion.Euler(system.actualPitch - targetPitch, yaw / 7, 0f) * Vector3.forward;//修正视线

				// Both plane branches end here, pointing the lazor along the chosen direction.
				lazor.Lazor.Aim(ray.direction);//瞄准
			} else {
				// Rocket mode aims straight along target_angle as the GUI last computed it.
				lazor.Lazor.Aim(target_angle);
				// Leaving CurrentDirection clears the captured vector, so choosing it again
				// captures the direction at that moment.
				if (rocketMode != RocketModes.CurrentDirection && lockDirectionSet) {//自定义瞄准向量计数
					vectorCustom = Vector3.zero;
					lockDirectionSet = false;
				}
			}
		}

		//更换绘制按钮
		public override void DrawGUIbutton()
		{
			if (system.IsHorizontal) {

				// Only the switch for the current orientation can come from the button; the other
				// is forced off. The controller is enabled if either is on.
				hEnabled.set = system.guiSubSystems.SubsystemButton(hEnabled, name, color, out docked, new GUIsubsystems.Content(ContentGUI), id);//更换界面布尔值
				vEnabled.set = false;//竖直布尔值
			} else {
				vEnabled.set = system.guiSubSystems.SubsystemButton(vEnabled, name, color, out docked, new GUIsubsystems.Content(ContentGUI), id);
				hEnabled.set = false;
			}

			enabled.set = hEnabled || vEnabled;//是否激活
		}

		public override void OnEnable ()
		{
			// Turns on only the switch that matches the current orientation. OnOff then subscribes
			// the matching callback.
			if (system.IsHorizontal) {
				hEnabled.set = true;
				vEnabled.set = false;
			} else {
				hEnabled.set = false;
				vEnabled.set = true;
			}
			OnOff ();//开关
		}

		public override void OnDisable()
		{
			// Turns Mouse Look off as well, so the leader-lock flag PlaneOnOff copies is cleared
			// the next time it runs.
			hEnabled.set = false;
			vEnabled.set = false;
			toggleFollowLeader = false;
			OnOff();
		}
		private void OnOff()
		{
			// PlaneEnable or PlaneDisable runs according to hEnabled's In()/Out(), and the rocket
			// pair according to vEnabled's.
			if(hEnabled.In()) PlaneEnable();//飞行状态
			else if(hEnabled.Out()) PlaneDisable();//停止状态

			if(vEnabled.In()) RocketEnable();
			else if(vEnabled.Out()) RocketDisable();
		}

		//重置
		public override void Reset()
		{
			// A disable then an enable leaves one subscription and resets the mode switches.
			if(hEnabled)
			{
				PlaneDisable();
				PlaneEnable();
			}
			else if(vEnabled) {
				RocketDisable();
				RocketEnable();
			}
		}
		private void PlaneEnable()
		{
			// Subscribes fly and turns on yaw, roll and pitch hold, with bearing and coordinate
			// travel off. PlaneOnOff then applies the In()/Out() branches for these switches,
			// seeding or clearing the targets.
			system.vessel.OnFlyByWire+= new FlightInputCallback(fly);//激活雷铸
			toggleBearing.set = false;
			toggle_GS_travel.set = false;
			toggleYaw.set = true;
			toggleRoll.set = true;
			togglePitch.set = true;
			PlaneOnOff();

			MonoBehaviour.print("[Plane LGF On]");
		}

		//重置后，所有参数全为空与0
		private void PlaneDisable()
		{
			// Unsubscribes fly, clears every hold switch and hides the map overlays.
			system.vessel.OnFlyByWire -= new FlightInputCallback(fly);
			toggleBearing.set = false;
			toggle_GS_travel.set = false;
			toggleYaw.set = false;
			toggleRoll.set = false;
			togglePitch.set = false;

			system.guiOverlays.toggleLGF = false;
			system.guiOverlays.toggleLGFnewBearing = false;
			PlaneOnOff();

			MonoBehaviour.print("[Plane LGF Off]");
		}

		//火箭飞行开
		private void RocketEnable()
		{
			// Subscribes flyRocket. It keeps whatever rocketMode was in effect, which is Free
			// after a RocketDisable.
			system.vessel.OnFlyByWire += new FlightInputCallback(flyRocket);

			MonoBehaviour.print("[Rocket LGF On]");
		}

		//火箭飞行关
		private void RocketDisable()
		{
			system.vessel.OnFlyByWire -= new FlightInputCallback(flyRocket);
			// Resets to Free, so the next rocket enable does not command attitude until a mode is
			// picked.
			rocketMode = RocketModes.Free;

			MonoBehaviour.print("[Rocket LGF Off]");
		}

		//模式调整
		private void PlaneOnOff()
		{
			// Copies Mouse Look into the system's leader-lock flag. It then seeds or clears each
			// target according to its switch's In()/Out().
			system.sysLock_LEADER_ignorehits = toggleFollowLeader;//领导跟随
			// Scales the yaw stick by 100 to the percent form that yaw is stored in.
			if(toggleYaw.In()) yaw = FlightUIController.fetch.stgYaw.Value * 100f;//偏向值等于偏航杆*100
			else if(toggleYaw.Out()) yaw = 0;
			if(toggleRoll.In()) roll = system.actualRoll;//倾斜值等于当前值
			else if(toggleRoll.Out()) roll = 0;
			if(togglePitch.In()) targetPitch = system.actualPitch;//俯仰值等于当前值
			else if(togglePitch.Out()) targetPitch = 0;
			// Bearing hold and coordinate travel exclude each other: turning one on clears the
			// other. Bearing is checked first.
			if(toggleBearing.In())
			{
				bearing = system.actualBearing;//偏航值等于当前值
				toggle_GS_travel.set = false;
			}
			else if(toggleBearing.Out()) bearing = 0;//偏航值等于0

			if(toggle_GS_travel.In()) toggleBearing.set = false;
			else if(toggle_GS_travel.Out()) {}//保持当前值
		}

		//名称界面
		public override void ContentGUI(int windowID)
		{
			
			//飞行器
			if(system.IsHorizontal) {
			// Runs at the start of every GUI pass, so toggles changed on the previous pass take
			// effect before the fields are drawn.
			PlaneOnOff();//模式调整

			//prerender housekeeping
			docked = system.guiSubSystems.Header(docked, rect, hEnabled, ref hEnabled);//绘制头部
			// Only the plane switch can be on while the plane window is drawn.
			vEnabled.set = false;

			GUILayout.BeginVertical(Util.ListItemBG_compact);
			GUILayout.BeginHorizontal(Util.Space_Compact);
			GUILayout.Label("Yaw: ", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier), GUILayout.Width(29));
			GUILayout.Label((FlightUIController.fetch.stgYaw.Value * 100f).ToString("f0") + "%", Util.StdLabelSmallCustom(Color.white), GUILayout.Width(35));//当前状态
			GUILayout.Label("Pit: ", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier), GUILayout.Width(26));
			GUILayout.Label((FlightUIController.fetch.stgPitch.Value * 100f).ToString("f0") + "%", Util.StdLabelSmallCustom(Color.white), GUILayout.Width(35));
			GUILayout.Label("Rol: ", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier), GUILayout.Width(26));
				GUILayout.Label((FlightUIController.fetch.stgRoll.Value * 100f).ToString("f0") + "%", Util.StdLabelSmallCustom(Color.white), GUILayout.Width(35));
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();

			GUILayout.BeginHorizontal(Util.Space_Compact);
			GUILayout.Label("Current Bearing: ", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.Label(system.actualBearing.ToString("f2"));//小数点后两位
			GUILayout.Label(" °", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(Util.Space_Compact);
			GUILayout.Label("Turn rate: ", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.Label(TurnRate.value.ToString("f2"));//小数点后两位
			GUILayout.Label(" °/sec", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(Util.Space_Compact);
			GUILayout.Label("Side slip: ", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.Label(sideSlipAngle.ToString("f2"));//小数点后两位
			GUILayout.Label(" °", Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.EndHorizontal();

			// This slider only shows the side slip, on a scale of -5 to 5. Its return value is
			// discarded.
			GUILayout.HorizontalSlider(sideSlipAngle, -5f, 5f, Util.Slider_balance, Util.Slider_balance_button, GUILayout.Width(190), GUILayout.Height(24));//倾斜条（当前倾斜值，最小倾斜值，最大倾斜值）
			GUILayout.Space(5);

			float parsedFloat;
			double parsedDouble;
			// The yaw and roll fields are greyed out while bearing hold or coordinate travel
			// steers those axes.
			GUI.enabled = (!toggleBearing && !toggle_GS_travel);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Yaw: ", GUILayout.ExpandWidth(true));
			GUILayout.Label( (FlightUIController.fetch.stgYaw.Value*100f).ToString("f2") + " %", GUILayout.Width(58));
			// The text is parsed again on every pass. A value that doesn't parse leaves yaw
			// unchanged, and the newline characters are removed first.
			if (float.TryParse(GUILayout.TextField(yaw.ToString("f2"), GUILayout.Width(58)).Replace("\n", "").Replace("\r", ""), out parsedFloat)) yaw = parsedFloat;
			toggleYaw.set = GUILayout.Toggle(toggleYaw, "", GUILayout.Width(20), GUILayout.Height(20));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Roll: ", GUILayout.ExpandWidth(true));
			GUILayout.Label(system.actualRoll.ToString("f2") + " °", GUILayout.Width(58));
			if (float.TryParse(GUILayout.TextField(roll.ToString("f2"), GUILayout.Width(58)).Replace("\n", "").Replace("\r", ""), out parsedFloat)) roll = parsedFloat;
			toggleRoll.set = GUILayout.Toggle(toggleRoll, "", GUILayout.Width(20), GUILayout.Height(20));
			GUILayout.EndHorizontal();
				
			// The pitch field is greyed out while automatic pitch computes targetPitch.
			GUI.enabled = !toggleAltitude;
			GUILayout.BeginHorizontal();
			GUILayout.Label("Pitch: ", GUILayout.ExpandWidth(true));
			GUILayout.Label(system.actualPitch.ToString("f2") + " °", GUILayout.Width(58));
			if (float.TryParse(GUILayout.TextField(targetPitch.ToString("f2"), GUILayout.Width(58)).Replace("\n", "").Replace("\r", ""), out parsedFloat)) targetPitch = parsedFloat;
			togglePitch.set = GUILayout.Toggle(togglePitch, "", GUILayout.Width(20), GUILayout.Height(20));
			GUILayout.EndHorizontal();
			GUI.enabled = true;

			GUILayout.BeginHorizontal();
			toggleFollowLeader = GUILayout.Toggle(toggleFollowLeader, "Mouse Look");
			toggleDampen = GUILayout.Toggle(toggleDampen, "Dampen Input");
			GUILayout.EndHorizontal();
			GUILayout.Space(5);

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("- - - - -", Util.StdLabelSmallCustom(Color.white, TextAnchor.MiddleCenter));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Label("Pitch and Altitude Control: ", Util.StdLabelSmallCustom(Color.yellow));
			toggleAltitude = GUILayout.Toggle(toggleAltitude, "Automatic Pitch");
			GUILayout.Space(3);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Altitude: ");
			// Limited to 5 characters, so the typed cruise altitude can be at most 99999.
			if (double.TryParse(GUILayout.TextField(cruiseAlt.ToString("f0"), 5).Replace("\n", "").Replace("\r", ""), out parsedDouble)) cruiseAlt = parsedDouble;
			GUILayout.Label("Max °: ");
			if (float.TryParse(GUILayout.TextField(maxClimb.ToString("f0"), GUILayout.Width(45)).Replace("\n", "").Replace("\r", ""), out parsedFloat)) maxClimb = parsedFloat;
			GUILayout.EndHorizontal();

			GUILayout.Space(3);

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("- - - - -");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Label("Yaw/Roll and Bearing Control: ", Util.StdLabelSmallCustom(Color.yellow));
			toggleBearing.set = GUILayout.Toggle(toggleBearing, "Fly towards bearing");
			GUILayout.BeginHorizontal();
			GUILayout.Label("Bearing: ", GUILayout.ExpandWidth(true));
			GUILayout.Label(system.actualBearing.ToString("f2") + " °", GUILayout.Width(58));
			if (float.TryParse(GUILayout.TextField(bearing.ToString("f2"), GUILayout.Width(58)).Replace("\n", "").Replace("\r", ""), out parsedFloat)) bearing = parsedFloat;
			GUILayout.EndHorizontal();
				
			GUILayout.BeginHorizontal();
			toggle_GS_travel.set = GUILayout.Toggle(toggle_GS_travel, "Fly to coordinate");//地面目标航行

			GUILayout.FlexibleSpace();

			// The button label shows the action the next click will take.
			toggleMapSelect = GUILayout.Toggle(toggleMapSelect, (!toggleMapSelect ? "Select on map" : "Cancel select"), Util.Button_Toggle);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label("Latitude: ");//纬度
			if (double.TryParse(GUILayout.TextField(fLat.ToString("f4")).Replace("\n", "").Replace("\r", ""), out parsedDouble)) fLat = parsedDouble;
			GUILayout.Label(fLatSex);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label("Longitude: ");//经度
			if (double.TryParse(GUILayout.TextField(fLon.ToString("f4")).Replace("\n", "").Replace("\r", ""), out parsedDouble)) fLon = parsedDouble;
			GUILayout.Label(fLonSex);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();

			// While picking, a ray through the mouse from the planetarium camera is moved out of
			// scaled space. It is then tested against a sphere of the body's radius, so terrain
			// height is ignored.
			if(toggleMapSelect) {
				if (MapView.MapIsEnabled) { //开启地图
					Ray surf = system.planetariumCamera.camera.ScreenPointToRay(Input.mousePosition); // 镜头指向鼠标
					surf.origin = ScaledSpace.ScaledToLocalSpace(surf.origin); // 位置
					Vector3d position = surf.origin - system.vessel.mainBody.position;
					string latitude = "";
					string longitude = "";
					
					//检查PQS（行星四叉树卫星）是否位于地面交点直径的行星质心
					if (PQS.LineSphereIntersection(position, surf.direction, system.vessel.mainBody.Radius, out surfacePos)) {
						// The intersection is relative to the body's centre, so adding its
						// position gives world coordinates for GetLatitude/GetLongitude.
						surfacePos += system.vessel.mainBody.position; // 将球体坐标转换为世界坐标
						GS_destination_LATITUDE = system.vessel.mainBody.GetLatitude(surfacePos); // 单位为度
						GS_destination_LONGITUDE = system.vessel.mainBody.GetLongitude(surfacePos); // 单位为度
						// Hemisphere letters use a strict > 0 test, so exactly 0 shows as S or W.
						latitude = Util.DegToSex(GS_destination_LATITUDE) + (GS_destination_LATITUDE > 0 ? " N" : " S");//-90~90
						longitude = Util.DegToSex(GS_destination_LONGITUDE) + (GS_destination_LONGITUDE > 0 ? " E" : " W");//-180~180
						// Gives a preview of the bearing and distance to the point under the
						// mouse, fed to the overlays on every pass while hovering.
						double pickedBearing = Util.GreatCircleBearing(system.LATITUDE, system.LONGITUDE, GS_destination_LATITUDE, GS_destination_LONGITUDE);
						double pickedDistance = Util.GreatCircleDistance(system.LATITUDE, system.LONGITUDE, GS_destination_LATITUDE, GS_destination_LONGITUDE, system.vessel.mainBody.Radius);
						system.guiOverlays.FeedLGF(GS_destination_LATITUDE.ToString("f4"), latitude, GS_destination_LONGITUDE.ToString("f4"), longitude, pickedBearing, pickedDistance);

						// A left click commits the point. It is copied into fLat/fLon, which
						// OnEnabledFixedUpdate steers to, and picking ends.
						if (Input.GetMouseButtonDown(0)) {//视线是否与地图交点
							system.guiOverlays.FeedLGFTarget(surfacePos, GS_destination_LATITUDE, GS_destination_LONGITUDE);//设置标记
							fLat = GS_destination_LATITUDE;
							fLon = GS_destination_LONGITUDE;
							fLatSex = latitude;
							fLonSex = longitude;
							system.guiOverlays.toggleLGF = false;
							GS_destination_set = true;
							toggleMapSelect = false;
						}
						
						system.guiOverlays.toggleLGFnewBearing = true;
					} else {
						system.guiOverlays.toggleLGFnewBearing = false;
					}
				} else {
					// With the map closed, the first pass only opens it; picking starts on later
					// passes.
					MapView.EnterMapView();
				}
			} else {
				system.guiOverlays.toggleLGF = false;
				system.guiOverlays.toggleLGFnewBearing = false;
			}

			if(GS_destination_set) {//设置成功
				GUILayout.BeginHorizontal();
				Util.DistanceFormatted(GS_destination_distance, Color.white, "Distance remaining: ");//目标地面距离
				GUILayout.EndHorizontal();
				GUILayout.Label("Great cirle bearing: " + GS_destination_bearing.ToString("f2") + "°");//目标地面方位角
			}

			//advanced

			toggleAdvanced = GUILayout.Toggle(toggleAdvanced, "Advanced Controller Options");//PID控制界面
			if(toggleAdvanced) {
				PIDclamp.DebugGuiPanel(pid_plane_roll_manual, pid_plane_roll_auto, pid_plane_yaw_auto, pid_plane_pitch);
			}

			// Key nudges apply only when the active vessel is not on EVA. In bearing hold, yaw and
			// roll track the stick and current roll instead of holding targets.
			if(!FlightGlobals.ActiveVessel.isEVA) {
				bool precision = FlightInputHandler.fetch.precisionMode;
				if(toggleBearing) {//方向值微调
					// A held key moves bearing by 0.1 per pass, or 0.01 in precision mode.
					if(Input.GetKey(GameSettings.YAW_LEFT.primary)) bearing -= (precision ? .01f : .1f);
					else if(Input.GetKey(GameSettings.YAW_RIGHT.primary)) bearing += (precision ? .01f : .1f);

					yaw = FlightUIController.fetch.stgYaw.Value;
					roll = system.actualRoll;
				} else {//移动偏向值与俯仰值
					// In manual mode, bearing follows the actual heading, so turning on bearing
					// hold starts from the current heading.
					if(!toggle_GS_travel)//目标为地面
					{
						bearing = system.actualBearing;
						if(toggleYaw) {
							// Yaw moves 0.2 percent per pass and roll 0.1 degree, each divided by
							// ten in precision mode.
							if(Input.GetKey(GameSettings.YAW_LEFT.primary)) yaw -= (precision ? .02f : .2f);
							else if(Input.GetKey(GameSettings.YAW_RIGHT.primary)) yaw += (precision ? .02f : .2f);
						}//倾斜值微调
						if(toggleRoll) {
							if(Input.GetKey(GameSettings.ROLL_LEFT.primary)) roll -= (precision ? .01f : .1f);
							else if(Input.GetKey(GameSettings.ROLL_RIGHT.primary)) roll += (precision ? .01f : .1f);
						}
					} else {

						yaw = FlightUIController.fetch.stgYaw.Value;
						roll = system.actualRoll;
					}
				}
				// When pitch hold is off and automatic pitch is off, targetPitch follows the
				// actual pitch, so re-enabling hold does not cause a jump.
				if(!toggleAltitude) {
					if(togglePitch) {//俯仰值微调
						if(Input.GetKey(GameSettings.PITCH_DOWN.primary)) targetPitch -= (precision ? .0075f : .075f);
						else if(Input.GetKey(GameSettings.PITCH_UP.primary)) targetPitch += (precision ? .0075f : .075f);
					} else targetPitch = system.actualPitch;
				}
			}


			// Wraps one full turn per pass, for example 365 becomes 5 and -3 becomes 357.
			if (bearing >= 360) bearing -= 360;//使方向值在0~360之间
			else if (bearing < 0) bearing = 360 + bearing;
			else if(bearing > 720 || bearing < -720)  bearing = 0;//若超过+-720则自动轉回0度

			// Pitch and roll targets are limited to ±90 degrees.
			if (targetPitch > 90) {//限制俯仰值
				targetPitch = 90;
			} else if (targetPitch < -90) {
				targetPitch = -90;
			}
			if (roll > 90) {//限制倾斜值
				roll = 90;
			} else if (roll < -90) {
				roll = -90;
			}
		

			// Yaw stays within ±100 percent, which fly's yaw / 100 turns into a full-range
			// command.
			if (yaw > 100) {//限制偏航值
				yaw = 100;
			} else if (yaw < -100) {
				yaw = -100;
			}
			//!advanced

		} else {//航天器
			//prerender housekeeping
			docked = system.guiSubSystems.Header(docked, rect, vEnabled, ref vEnabled);
			// Only the rocket switch can be on while the rocket window is drawn.
			hEnabled.set = false;
				
			GUILayout.BeginHorizontal(Util.ListItemBG_compact);
				
			// target_angle is recomputed on each GUI pass from the selected mode. flyRocket reads
			// whatever was computed last. Missing targets or nodes switch the mode to Free.
			switch(rocketMode) {//飞行模式更改
				case RocketModes.Prograde://顺速度模式
					GUILayout.Label("Direction of rotating frame");
					// Aims along the velocity relative to the body's rotating frame at the
					// vessel's position.
					target_angle = system.vessel.mainBody.getRFrmVel(system.vessel.transform.position).normalized;
					break;
				case RocketModes.Retrograde://逆速度模式
					GUILayout.Label("Opposite dir. rotating frame");
					target_angle = system.vessel.mainBody.getRFrmVel(system.vessel.transform.position).normalized * -1;
					break;
				case RocketModes.ProGee://重力方向模式
					GUILayout.Label("Direction of gravity");
					// ProGee points from the vessel to the body's centre, RetroGee the opposite
					// way.
					target_angle = (system.vessel.mainBody.position - system.vessel.transform.position).normalized;
					break;
				case RocketModes.RetroGee://逆重力方向模式
					GUILayout.Label("Opposite direction of gravity");
					target_angle = (system.vessel.transform.position - system.vessel.mainBody.position).normalized;
					break;
				case RocketModes.Vplus://速度模式
					GUILayout.Label("Direction of Velocity");
					// Vplus and Vminus use the orbital velocity instead of the rotating-frame
					// velocity.
					target_angle = system.vessel.orbit.GetVel().normalized;
					break;
				case RocketModes.Vminus://逆速度模式
					GUILayout.Label("Opposite dir. of Velocity");
					target_angle = system.vessel.orbit.GetVel().normalized * -1;
					break;
				case RocketModes.Nplus://逆正向轨道平面模式
					GUILayout.Label("Orbit normal '+' inclination");
					// Uses the normalized cross product of orbital velocity and the vector to the
					// body. Normal + negates it and Normal - does not.
					target_angle = (Vector3.Cross(system.vessel.orbit.GetVel(), system.vessel.mainBody.position - system.vessel.transform.position).normalized) * -1;
					break;
				case RocketModes.Nminus://正向轨道平面模式
					GUILayout.Label("Orbit normal '-' inclination");
					target_angle = Vector3.Cross(system.vessel.orbit.GetVel(), system.vessel.mainBody.position - system.vessel.transform.position).normalized;
					break;
				case RocketModes.RSAS://自动驾驶模式
					GUILayout.Label("Brametro SAS");
					// RSAS and Free still fill target_angle, but flyRocket does not steer to it in
					// either mode.
					target_angle = system.LocalUp;
					break;
				case RocketModes.CurrentDirection://当前方向
					GUILayout.Label("Current direction");
					// Captures the current nose direction once; later passes keep it until
					// ExecuteCommand clears the lock.
					if(!lockDirectionSet) {
						vectorCustom = target_angle = system.vessel.transform.up;
						lockDirectionSet = true;
					}
						break;
				case RocketModes.Free://自由模式
					GUILayout.Label("Moving freely");
					target_angle = system.LocalUp;
					break;
				case RocketModes.TargetDirPlus://正向朝向目标
					GUILayout.Label("Targets heading +");
					if(system.Target != null) {
						vectorLock = target_angle = system.Target.transform.up;
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.TargetDirMinus://反向朝向目标
					GUILayout.Label("Targets heading -");
					if(system.Target != null) {
						vectorLock = target_angle = -system.Target.transform.up;
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.TargetRelDirPlus://正向相对目标矢量方向
					GUILayout.Label("Face target +");
					if(system.Target != null) {
						// The relative-direction modes give an unnormalized vector from the vessel
						// to the target, or from the target to the vessel.
						vectorLock = target_angle = system.Target.transform.position - system.vessel.transform.position;
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.TargetRelDirMinus://反向相对目标矢量方向
					GUILayout.Label("Face target -");
					if(system.Target != null) {
						vectorLock = target_angle = system.vessel.transform.position - system.Target.transform.position;
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.Maneuver://机动节点
					GUILayout.Label("Maneuver Node");
					// Aims along the burn vector of the first maneuver node.
					if(system.vessel.patchedConicSolver.maneuverNodes.Count > 0) target_angle = system.vessel.patchedConicSolver.maneuverNodes[0].GetBurnVector(system.vessel.orbit);
					else rocketMode = RocketModes.Free;
						break;
				case RocketModes.TargetRelVelPlus://正向速度相对目标
					GUILayout.Label("Relative Velocity +");
					if(system.Target != null && system.Target is ITargetable)
					{ 
						// The velocity modes need a target that is an ITargetable, because they
						// read its orbital velocity.
						target_angle = (system.Target as ITargetable).GetObtVelocity() - system.vessel.GetObtVelocity();
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.TargetRelVelMinus://反向速度相对目标
					GUILayout.Label("Relative Velocity -");
					if(system.Target != null && system.Target is ITargetable)
					{
						target_angle = system.vessel.GetObtVelocity() - (system.Target as ITargetable).GetObtVelocity();
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.TargetVelPlus://目标速度
					GUILayout.Label("Targets Velocity +");
					if(system.Target != null && system.Target is ITargetable)
					{ 
					    target_angle = (system.Target as ITargetable).GetObtVelocity();
					} else rocketMode = RocketModes.Free;
					break;
				case RocketModes.TargetVelMinus://目标反向速度
					GUILayout.Label("Targets Velocity -");
					if(system.Target != null && system.Target is ITargetable)
					{ 
						target_angle = -(system.Target as ITargetable).GetObtVelocity();
					 } else rocketMode = RocketModes.Free;
				break;
			}
				
			// The thrust mode is resolved after the attitude mode. Relative braking falls back to
			// Free without an ITargetable target, and surface braking uses the rotating-frame
			// velocity.
			switch(rocketModeThrust) {//推力模式
				case RocketModesThrust.RCSBrakeRelVel://相对刹车
					if(system.Target != null && system.Target is ITargetable) target_angle_thrust = system.vessel.GetObtVelocity() - (system.Target as ITargetable).GetObtVelocity();
					else
						rocketModeThrust = RocketModesThrust.Free;
					break;
				case RocketModesThrust.RCSBrake://绝对刹车
					target_angle_thrust = (Vector3)system.rotatingFrameVelocity;
					break;
			} 

			GUILayout.EndHorizontal();

			GUILayout.Label("Orbit: ", Util.StdLabelSmallCustom(Color.yellow));
			GUILayout.BeginHorizontal();
				// SelectMode is given the current mode and returns it, changed if its button was
				// pressed. Each call's result feeds the next.
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Prograde, "Prograde", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Retrograde, "Retrograde", 90);
			GUILayout.EndHorizontal(); 
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.ProGee, "ProGee", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.RetroGee, "RetroGee", 90);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Vplus, "Velocity +", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Vminus, "Velocity -", 90);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Nplus, "Normal +", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Nminus, "Normal -", 90);
			GUILayout.EndHorizontal();

			GUILayout.Space(5);
			GUILayout.Label("Target: ", Util.StdLabelSmallCustom(Color.yellow));
			// Buttons that need a target, an ITargetable target or a maneuver node are greyed out
			// by GUI.enabled. It is reset to true afterwards.
			GUI.enabled = (system.Target != null);
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetDirPlus, "Direction +", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetDirMinus, "Direction -", 90);
			GUILayout.EndHorizontal();
			GUI.enabled = (system.Target != null && system.Target is ITargetable);
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetVelPlus, "Velocity +", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetVelMinus, "Velocity -", 90);
			GUILayout.EndHorizontal();
			GUI.enabled = (system.Target != null);
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetRelDirPlus, "Rel Dir +", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetRelDirMinus, "Rel Dir -", 90);
			GUILayout.EndHorizontal();
			GUI.enabled = (system.Target != null && system.Target is ITargetable);
			GUILayout.BeginHorizontal();
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetRelVelPlus, "Rel Vel +", 90);
				rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.TargetRelVelMinus, "Rel Vel -", 90);
			GUILayout.EndHorizontal();
			GUI.enabled = (system.vessel.patchedConicSolver.maneuverNodes.Count > 0);
			rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Maneuver, "Maneuver Node", 150);
			GUI.enabled = true;

			GUILayout.Space(5);
			GUILayout.Label("Generic: ", Util.StdLabelSmallCustom(Color.yellow));
			rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.RSAS, "RSAS", 150);
			rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.CurrentDirection, "Current direction", 150);
			rocketMode = toggleRocketModes.SelectMode(rocketMode, RocketModes.Free, "Free", 150);

			GUILayout.Space(5);
			GUILayout.Label("..........................................................", Util.StdLabelSmallCustom(Color.gray));
			GUILayout.Label("RCS Translation: ", Util.StdLabelSmallCustom(Color.yellow));
			GUI.enabled = (system.Target != null && system.Target is ITargetable);
				rocketModeThrust = toggleRocketModesThrust.SelectMode(rocketModeThrust, RocketModesThrust.RCSBrakeRelVel, "Kill Relative Velocity (obt)", 150);
			GUI.enabled = true;
				rocketModeThrust = toggleRocketModesThrust.SelectMode(rocketModeThrust, RocketModesThrust.RCSBrake, "Kill Velocity (srf)", 150);
			GUILayout.Space(3);
			GUILayout.BeginHorizontal();
				// RepeatButton returns true only while held, so these are refreshed on each pass.
				rcsFwd = GUILayout.RepeatButton("RCS Fwd");
				rcsBack = GUILayout.RepeatButton("RCS Back");
			GUILayout.EndHorizontal();

			GUILayout.Space(5);
			toggleAdvanced = GUILayout.Toggle(toggleAdvanced, "Advanced Controller Options");//PID界面
			if(toggleAdvanced) {
					// Shows the six rocket PIDs, which are shared through LazorGlobals.
					PIDclamp.DebugGuiPanel(pid_rocket_yaw, pid_rocket_pit, pid_rocket_rol, pid_rocket_lr, pid_rocket_ud, pid_rocket_fb);
			}
			}
				//!ROCKETS
			system.guiSubSystems.Footer(docked, rect);
		}

		//飞行器控制
		private void fly (FlightCtrlState s) {
			
			// When this system's vessel isn't the active one, fly removes itself from the active
			// vessel's OnFlyByWire and returns without changing s.
			if(system.vessel != FlightGlobals.ActiveVessel)
			{ //当前火箭火箭不是活跃火箭
				FlightGlobals.ActiveVessel.OnFlyByWire -= new FlightInputCallback(fly);//取消雷射激活
				return;
			}
			// Wraps the heading error into [-180, 180]: a bearing of 10 with an actual heading of
			// 350 gives -340, which becomes 20.
			diff = bearing - system.actualBearing;//预期航向-实际方向
			if (diff > 180) diff -= 360;//规定方向值范围
			else if (diff < -180) diff += 360;

			// Angular rates are read before s is changed and used for damping at the end.
			float av_x = system.vessel.angularVelocity.x;//飞行器相对角位移速度x轴
			float av_y = system.vessel.angularVelocity.y;//飞行器相对角位移速度y轴
			float av_z = system.vessel.angularVelocity.z;//飞行器相对角位移速度z轴

			// The pitch average is updated on every call, even with automatic pitch off, so it is
			// ready when the pilot switches it on.
			avgPitch.Average(system.actualPitch);//实际俯仰角平均值
			if (toggleAltitude)//自动演算
			{
				// Alta is the averaged acceleration times the sine of the averaged pitch. Altv is
				// the averaged vertical speed and Altc the height error, positive when below
				// cruiseAlt.
				double Alta = Math.Sin(avgPitch * Mathf.Deg2Rad) * avgAcc.Average(system.vessel.acceleration.magnitude);//垂直分量f*sin
				double Altv = avgVspd.Average(system.vessel.verticalSpeed);
				double Altc = cruiseAlt - system.vessel.orbit.altitude;
				// Pitch rate is sampled only when fixed time has advanced, which avoids dividing
				// by zero.
				if (Time.fixedTime > lastTime)
				{
					avgPitchAcc.Average((system.actualPitch - lastPitch) / (Time.fixedTime - lastTime));//实际俯仰角平均值（相差数）
				}
				float dPD = (float)system.vessel.atmDensity;//大气密度
				// Example: a staticPressure of 0.4 gives 1.6, and 0 or lower is clamped to 2.
				dPDinv = Mathf.Clamp(2f - (float)system.vessel.staticPressure, 1f, 2f);//最低与最高压强之间的返回值

				// A baseline horizontal distance for atan2: 900 at dPDinv 1, 7200 at dPDinv 2.
				// Thinner air therefore gives a shallower pitch for the same height error.
				double Altoga = (900f) * dPDinv * dPDinv * dPDinv;
				// The tuner works only above altitude 100, and only when vertical speed is under
				// 15 or the height error is within 1500·dPDinv. Otherwise it resets to 0.
				if ((Math.Abs(Altv) < 15 || Math.Abs(Altc) < 1500f * dPDinv) && system.vessel.orbit.altitude > 100)
				{
					// Corrections based on height are applied while the averaged pitch rate stays
					// on the same side of Alta. Otherwise the branch at the end counters the pitch
					// rate.
					if (Alta > 0 ? avgPitchAcc < Alta : avgPitchAcc > Alta)
					{
						// Below the target: when descending the tuner grows in proportion to the
						// error. When climbing, a 10 s projection past the target lowers it and a
						// 50 s projection still short raises it. Example: Altc 200 and Altv 30
						// give 200 - 300 = -100, so tuner drops by 100/1750·density.
						if (Altc > 0)//竖直方向上落后于目标高度
						{
							if (Altv < 0)
							{
								tuner += (float)Altc / 1500f * dPD;
							}
							else
							{
								if (Math.Abs(Altc) - Altv * 10 < 0)
								{
									tuner -= (float)(-(Math.Abs(Altc) - Altv * 10)) / 1750f * dPD;
								}
								else if (Math.Abs(Altc) - Altv * 50 > 0)
								{
									tuner += (float)(Math.Abs(Altc) - Altv * 50) / 1750f * dPD;
								}
							}
						}
						else//竖直方向上超过目标高度
						{
							// Above the target, the same logic is mirrored with a divisor of 1000.
							if (Altv > 0)
							{
								tuner += (float)Altc / 1000f * dPD;
							}
							else
							{
								if (Math.Abs(Altc) + Altv * 10 < 0)
								{
									tuner += (float)(-(Math.Abs(Altc) + Altv * 10)) / 1000f * dPD;
								}
								else if (Math.Abs(Altc) + Altv * 50 > 0)
								{
									tuner -= (float)(Math.Abs(Altc) + Altv * 50) / 1000f * dPD;
								}
							}
						}
					}
					else
					{
						// Each step is scaled by √|Altc| / 500, air density and the averaged pitch
						// rate.
						if ((float)avgPitchAcc > 0) tuner -= (float)Math.Sqrt(Math.Abs(Altc)) / 500f * dPD * (float)avgPitchAcc;
						else tuner += (float)Math.Sqrt(Math.Abs(Altc)) / 500f * dPD * (float)avgPitchAcc;
					}
				}
				else
				{
					tuner = 0f;
				}

				// Example: Altc 1000 with Altoga 900 gives atan2 ≈ 48°. Adding the tuner and
				// clamping to the default maxClimb of 25 yields 25.
				tuner = Mathf.Clamp(tuner, -maxClimb, maxClimb);


				targetPitch = Mathf.Clamp((float)Math.Atan2(Altc, Altoga) * Mathf.Rad2Deg + tuner, -maxClimb, maxClimb);

				// Saved for the next pitch-rate sample.
				lastPitch = system.actualPitch;
				lastTime = Time.fixedTime;
			}
			// The pitch PID never sees an error beyond ±5 degrees. Its output is limited to the ±1
			// control range.
			float pitchDiff = Mathf.Clamp(targetPitch - system.actualPitch, -5f, 5f);//预期俯仰与实际俯仰差值
			float pid_pitch_pitch = Mathf.Clamp(pid_plane_pitch.Update(pitchDiff, Time.deltaTime), -1f, 1f);

			//航向改变策略
			if(toggleFollowLeader) {
				// Gets Euler angles that take the vessel's frame to the leader's aim direction.
				// Values above 180 are then made negative to give signed yaw and pitch offsets.
				Vector3 leaderDir = (Quaternion.Inverse(Quaternion.Euler(90f, 0f, 0f) * Quaternion.Inverse(system.vessel.transform.rotation) * 
					Quaternion.LookRotation(system.Leader.GetAim(), (Vector3)system.vessel.upAxis))).eulerAngles;//四元数（球坐标）
				float Yaw = leaderDir.y > 180f ? leaderDir.y - 360f : leaderDir.y; //偏向角度
				float Pitch = leaderDir.x > 180f ? leaderDir.x - 360f : leaderDir.x; //俯仰角度
				// Offsets are applied to the velocity-corrected heading and the current pitch, so
				// the targets follow the leader's aim.
				bearing = actualBearing_Velocity - Yaw; //目标偏航值
				targetPitch = system.actualPitch + Pitch;

				float b_diff = bearing - actualBearing_Velocity;//预期航向-实际方向
				if(b_diff > 180f) b_diff -= 360f;//规定方向值范围
				else if(b_diff < -180f) b_diff += 360f;

				// velSteer is 1 at ground level and 4 at 1200 above terrain. Example: a 10°
				// heading error at 1200 gives 40°, within the ±50 bank clamp, from which current
				// roll is subtracted.
				double velSteer = ((system.HeightFromTerrain() / 1200d) * 3d) + 1d;//角速度引导
				float rollTarget = Mathf.Clamp((Mathf.Clamp(b_diff * (float)velSteer, -50f, 50f)) - system.actualRoll, -50f, 50f);//滚动值补偿
				float pid_roll_roll = pid_plane_roll_auto.Update(rollTarget, Time.deltaTime);
				// Leader mode adds to s, so the pilot's own input stays in the sum.
				s.roll += Mathf.Clamp(pid_roll_roll * Mathf.Deg2Rad, -1f, 1f);//飞行器滚动值补偿
				s.yaw += pid_plane_yaw_auto.Update(sideSlipAngle, Time.deltaTime);//飞行器偏航补偿
				
				//每帧输入修正
				s.pitch += pid_pitch_pitch;
			} else {
				if(toggleBearing || toggle_GS_travel) {
					// Below 10 above terrain it steers with yaw only: a 3° error gives
					// 3·0.01745·10 ≈ 0.52.
					if(system.HeightFromTerrain() < 10) s.yaw = Mathf.Clamp(diff * Mathf.Deg2Rad * 10f, -1f, 1f);//高度很低时，当前方向修正
					else {
						float b_diff = bearing - actualBearing_Velocity;//预期航向-实际方向
						if(b_diff > 180) b_diff -= 360;//规定方向范围
						else if(b_diff < -180) b_diff += 360;

						// velSteer is 1 at ground level and 2 at 6000. Bank is limited to ±45 and
						// replaces the pilot's roll and yaw.
						double velSteer = ((system.HeightFromTerrain() / 6000d) * 1d) + 1d;//角速度引导
						float rollTarget = Mathf.Clamp(Mathf.Clamp(b_diff * (float)velSteer, -45f, 45f) - system.actualRoll, -45f, 45f);//滚动值补偿
						float pid_roll_roll = pid_plane_roll_auto.Update(rollTarget, Time.deltaTime);
						s.roll = Mathf.Clamp(pid_roll_roll * Mathf.Deg2Rad, -1f, 1f);
						s.yaw = pid_plane_yaw_auto.Update(sideSlipAngle, Time.deltaTime);
					}
				} else {
					// With yaw hold on, the stored percent becomes the yaw command. With it off,
					// the stored value is added to the pilot's yaw, clamped to ±1.
					if(toggleYaw) s.yaw = Mathf.Clamp(yaw / 100f, -1f, 1f);//自身偏向值补偿
					else s.yaw += Mathf.Clamp(yaw, -1f, 1f);//飞行器偏航值补偿

					if(toggleRoll) {
						// Roll hold runs the manual PID on the roll error. Without hold, a
						// proportional term pulls roll toward the target.
						float pid_roll_roll = pid_plane_roll_manual.Update(roll - system.actualRoll, Time.deltaTime);//计算滚动补偿
						s.roll = Mathf.Clamp(pid_roll_roll * Mathf.Deg2Rad, -1f, 1f);//组件滚动角微调
					} else s.roll -= Mathf.Clamp((system.actualRoll - roll) * Mathf.Deg2Rad, -1f, 1f);//火箭飞行器滚动值回正
				}

				// Pitch is commanded only by pitch hold or automatic pitch; otherwise the pilot's
				// pitch passes through.
				if(togglePitch || toggleAltitude) s.pitch = pid_pitch_pitch;//组件俯仰值微调
			}
			// Damping adds the angular rates to the commands: z on yaw with a gain of 2, and x on
			// pitch with a gain of 4 under automatic pitch, otherwise 2.
			if(toggleDampen) {//阻尼
				s.yaw = Mathf.Clamp(s.yaw + av_z * 2f, -1f, 1f);//飞行器偏向值补偿
				s.pitch = Mathf.Clamp(s.pitch + (toggleAltitude ? av_x * 4f : av_x * 2f), -1f, 1f);//组件飞行器俯仰值微调
			}

			pitch = s.pitch;

			// On EVA the computed commands and saved throttle go into ctrlStateRemote and are sent
			// through the root part. Otherwise the pilot's throttle is recorded, after any saved
			// EVA throttle has been put back.
			if(FlightGlobals.ActiveVessel.isEVA)
			{
				ctrlStateRemote.pitch = s.pitch;
				ctrlStateRemote.yaw = s.yaw;
				ctrlStateRemote.roll = s.roll;
				ctrlStateRemote.mainThrottle = throttleEVA;
				system.vessel.rootPart.propagateControlUpdate(ctrlStateRemote);
				comingFromEVA = true;
			}
			else
				{
				if(comingFromEVA)
				{
					//restore vessel throttle
					FlightInputHandler.state.mainThrottle = throttleEVA;
					comingFromEVA = false;
				}
				throttleEVA = s.mainThrottle;//油门大小
			}
			
			
		}

		//版本弃用
		private float Dampen(float m)
		{
			// Inside (-5, 0) and (0, 5), values map to ±5 / 1.25^((|m|-5)²). Example: m = 4 gives
			// 5/1.25 = 4 and m = 1 gives about 0.14. Zero and values of 5 or more in size are
			// returned unchanged.
			float ret = m;
			if(m>-5f && m<0f) ret = -(5f / Mathf.Pow(1.25f, (Math.Abs(m) - 5f) * (Math.Abs(m) - 5f)));//俯仰步进值回正
			else if(m>0f && m<5f) ret = (5f / Mathf.Pow(1.25f, (m - 5f) * (m - 5f)));
			return ret;
		}

		private float DampenSoft(float m)
		{
			// Same shape over ±4.5, with base 1.12, exponent (|m|-5)(|m|-6) and 0.15 subtracted.
			// Example: m = 4 gives 5/1.12² - 0.15 ≈ 3.84.
			float ret = m;
			if(m > -4.5 && m < 0f) ret = -(5f / Mathf.Pow(1.12f, (Math.Abs(m) - 5f) * (Math.Abs(m) - 6)) - .15f);//俯仰步进值回正
			else if(m > 0f && m < 4.5) ret = (5f / Mathf.Pow(1.12f, (m - 5f) * (m - 6)) - .15f);
			return ret;
		}

		//火箭飞行器控制
		private void flyRocket (FlightCtrlState s) {

			// The same guard as fly: if the active vessel isn't this one, it removes itself from
			// that vessel's OnFlyByWire and returns.
			if(system.vessel != FlightGlobals.ActiveVessel)
			{ //当前火箭火箭不是活跃火箭
				FlightGlobals.ActiveVessel.OnFlyByWire -= new FlightInputCallback(flyRocket);//取消雷射激活
				return;
			}
					
			
			float _error_angle_y = 0, _error_angle_z = 0;
			// Measures the yaw and pitch error angles from the reference transform to
			// target_angle, in degrees until converted below.
			Util.PitchYawAngle(system.vessel.ReferenceTransform, target_angle, out _error_angle_y, out _error_angle_z);//计算航向和俯仰值
			// This is a stopping-angle estimate of the form ω² / (2·a), with a = torque·ω/L. When
			// the rate is 0 the float result is NaN, so the comparisons below fail and only
			// damping is applied.
			float ang_dec_x = (float)(system.vessel.angularVelocity.x * system.vessel.angularVelocity.x) / (2 * torque * (system.vessel.angularVelocity.x / system.vessel.angularMomentum.x));//计算飞行器角位移速度
			float ang_dec_z = (float)(system.vessel.angularVelocity.z * system.vessel.angularVelocity.z) / (2 * torque * (system.vessel.angularVelocity.z / system.vessel.angularMomentum.z));


			// Radians are needed because the errors are compared with π below.
			_error_angle_y *= Mathf.Deg2Rad;
			_error_angle_z *= Mathf.Deg2Rad;


			// Free mode sends no attitude commands and no EVA forwarding. The thrust section below
			// still runs.
			if(rocketMode != RocketModes.Free) {
				// RSAS only damps each angular rate toward zero; it does not steer to
				// target_angle. Any axis whose key the pilot holds is left alone.
				if(rocketMode == RocketModes.RSAS)//自动驾驶开启，停止roll，pitch，yaw微调以及改变火箭方向
				{ 
					if(!Input.GetKey(GameSettings.YAW_LEFT.primary) && !Input.GetKey(GameSettings.YAW_RIGHT.primary))
						s.yaw += pid_rocket_yaw.Update(system.vessel.angularVelocity.z, Time.deltaTime); //飞行器角位移向量为主反馈量,输出量（对速度补偿）加入航天器偏航值
					if(!Input.GetKey(GameSettings.PITCH_DOWN.primary) && !Input.GetKey(GameSettings.PITCH_UP.primary))
						s.pitch += pid_rocket_pit.Update(system.vessel.angularVelocity.x, Time.deltaTime);//飞行器角位移x轴为主反馈量,输出量（对速度补偿）加入航天器俯仰值
					if(!Input.GetKey(GameSettings.ROLL_LEFT.primary) && !Input.GetKey(GameSettings.ROLL_RIGHT.primary))
						s.roll += pid_rocket_rol.Update(system.vessel.angularVelocity.y, Time.deltaTime);//飞行器角位移y轴为主反馈量,输出量（对速度补偿）加入航天器滚动值
				} else {
					// Picks the smallest of |ey|, π-|ey|, |ez| and π-|ez|. When an error is
					// nearest π, one error's sign is flipped. Ties go to m1, then m3, m2, m4.
					float perrY = 0, perrZ = 0;
					float m1 = Math.Abs(_error_angle_y), m2 = Mathf.PI - m1;
					float m3 = Math.Abs(_error_angle_z), m4 = Mathf.PI - m3;
					float mper = Math.Min(Math.Min(m1, m2), Math.Min(m3, m4));
					if(mper == m1) {
						perrY = _error_angle_y;//当前角度偏向值
						perrZ = _error_angle_z;//当前角度俯仰值
					}
					else if(mper == m3) {
						perrY = _error_angle_y;
						perrZ = _error_angle_z;
					}
					else if(mper == m2) {
						perrY = -_error_angle_y;//当前角度偏向值反向
						perrZ = _error_angle_z;
					}
					else if (mper == m4)
					{
						perrY = _error_angle_y;
						perrZ = -_error_angle_z;
					}
					if(!Input.GetKey(GameSettings.YAW_LEFT.primary) && !Input.GetKey(GameSettings.YAW_RIGHT.primary))
					{
						// The error is added to the rate only while the predicted stopping angle
						// is below the error, so the turn keeps going. Once near, only the rate is
						// damped and the turn coasts to a stop.
						if(ang_dec_z < m3)
							s.yaw += pid_rocket_yaw.Update(system.vessel.angularVelocity.z + perrZ, Time.deltaTime); //火箭船上偏向值受角位移补偿影响
						else s.yaw += pid_rocket_yaw.Update(system.vessel.angularVelocity.z, Time.deltaTime); //火箭船上偏向值受导航影响
					}
					if(!Input.GetKey(GameSettings.PITCH_DOWN.primary) && !Input.GetKey(GameSettings.PITCH_UP.primary))
					{
						// Pitch uses the x rate minus perrY, with the stopping test against m1.
						if(ang_dec_x < m1)
							s.pitch += pid_rocket_pit.Update(system.vessel.angularVelocity.x - perrY, Time.deltaTime);
						else s.pitch += pid_rocket_pit.Update(system.vessel.angularVelocity.x, Time.deltaTime);
					}
					if(!Input.GetKey(GameSettings.ROLL_LEFT.primary) && !Input.GetKey(GameSettings.ROLL_RIGHT.primary))
					{
						// Roll is only damped; no target roll is steered to.
						s.roll += pid_rocket_rol.Update(system.vessel.angularVelocity.y, Time.deltaTime);//飞行器角位移y轴为主反馈量,输出量（对速度补偿）加入航天器滚动值
					}
				}

				// EVA forwarding here matches fly's, but only runs outside Free mode.
				if (FlightGlobals.ActiveVessel.isEVA)
				{
					ctrlStateRemote.pitch = s.pitch;
					ctrlStateRemote.yaw = s.yaw;
					ctrlStateRemote.roll = s.roll;
					ctrlStateRemote.mainThrottle = throttleEVA;
					system.vessel.rootPart.propagateControlUpdate(ctrlStateRemote);
					comingFromEVA = true;
				}
				else
				{
					if (comingFromEVA)
					{
						//restore vessel throttle
						FlightInputHandler.state.mainThrottle = throttleEVA;
						comingFromEVA = false;
					}
					throttleEVA = s.mainThrottle;
				}
			}

			 // The brake vector is moved into the system's local frame. Local x drives X, z drives
			 // Y and y drives Z, and any axis whose translate keys are held is skipped.
			 if(rocketModeThrust != RocketModesThrust.Free) { 
					Vector3 local_angle;
				local_angle = system.transform.InverseTransformDirection(target_angle_thrust);
				if(!Input.GetKey(GameSettings.TRANSLATE_LEFT.primary) && !Input.GetKey(GameSettings.TRANSLATE_RIGHT.primary))
				{
					s.X = pid_rocket_lr.Update(local_angle.x, Time.deltaTime);
				}
				if(!Input.GetKey(GameSettings.TRANSLATE_UP.primary) && !Input.GetKey(GameSettings.TRANSLATE_DOWN.primary))
				{
					s.Y = pid_rocket_ud.Update(local_angle.z, Time.deltaTime);
				}
				if(!Input.GetKey(GameSettings.TRANSLATE_FWD.primary) && !Input.GetKey(GameSettings.TRANSLATE_BACK.primary))
				{
					s.Z = pid_rocket_fb.Update(local_angle.y, Time.deltaTime);
				}
			}
			
				// The RCS buttons are applied last, so they override the forward/back PID output:
				// Fwd sets Z to -1 and Back sets it to 1.
				if(rcsFwd) s.Z = -1; //火箭前推进器方向1
				else if(rcsBack) s.Z = 1;//火箭前推进器方向-1
		}

		#region activation/deactivation stuff
		//读档载入数据
		public override void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData)
		{
			// Loads under the "CFG_Red" key, then copies enabled into the switch for the current
			// orientation.
			onFlightStateLoadX(parsedData, "CFG_Red");
			if(system.IsHorizontal) {
				hEnabled.set = enabled;//激活
			} else {
				vEnabled.set = enabled;
			}
		}

		//存档载入数据
		public override void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection)
		{
			// Saves under the same "CFG_Red" key that onFlightStateLoad reads, so the two must
			// stay identical.
			onFlightStateSaveX(partDataCollection, "CFG_Red");
		}
		#endregion
	}
}
