/*
 * Drives a camera-tipped robotic arm on a part through six jointed transforms, each nested under
 * the one before. onFlightStart finds the joint chain and hands the part to its
 * LazorRoboticArmBuran module. Initialize restores joint angles stored on that module. Gui turns
 * held arrow buttons into flags, and Fixed reads those flags, saves every joint's current angles
 * back to the module and rotates at most one joint per call within fixed angle limits.
 */
using UnityEngine;

namespace Brametro
{
    class PartRoboticArmBuran : PartRoboticArm, IRoboticArmControl, IRoboticArmControlSuper
    {
        public Transform tBase;
        public Transform tShoulder;
        public Transform tShoulderLong;
        public Transform tElbowLong;
        public Transform tArmWrist;
        public Transform tArmWristLong;
        public Transform tCamera;

        /// <summary>
        /// Starting value only; Fixed overwrites it with 0.15 or 0.02 before any joint moves, so it
        /// is the degrees turned per Fixed call.
        /// </summary>
        private float armSpeed = 0.3f;
        /// <summary>
        /// Each rep_ flag holds whether its RepeatButton was held during the last Gui pass; Fixed
        /// reads them and never clears them.
        /// </summary>
        private bool rep_basePos;
        private bool rep_baseNeg;
        private bool rep_baseRotLeft;
        private bool rep_baseRotRight;
        private bool rep_baseLongFwd;
        private bool rep_baseLongBwd;
        private bool rep_baseArmFwd;
        private bool rep_baseArmBwd;
        private bool rep_ArmWhistFwd;
        private bool rep_ArmWhistBwd;
        private bool rep_ArmWhistRotateFwd;
        private bool rep_ArmWhistRotateBwd;

        public override Transform armTip
        {
            get { return tCamera; }
        }

        public string title 
        {
            get { return "Buran Cam"; }
        }

        public Vector3 cameraPosition
        {
            // Sets the view point 0.4 units along the tip's up axis, which is also the viewing
            // direction given by cameraForward.
            get { return armTip.position + armTip.up.normalized * 0.4f; }
        }

        public Vector3 cameraForward
        {
            get { return armTip.up; }
        }

        public Vector3 cameraNormal
        {
            get { return armTip.forward; }
        }

        public float magnetDistance
        {
            get { return 0.5f; }
        }

        protected override void onPartAwake()
        {
            ModuleName = "LazorRoboticArmBuran";
        }

        public void Initialize()
        {
            // Restores a saved pose; a joint whose stored angles are all zero keeps the pose it
            // already has.
            LazorRoboticArmBuran r = robotArm as LazorRoboticArmBuran;
            if (r.tBase != Vector3.zero) tBase.localEulerAngles = r.tBase;
            if (r.tShoulder != Vector3.zero) tShoulder.localEulerAngles = r.tShoulder;
            if (r.tShoulderLong != Vector3.zero) tShoulderLong.localEulerAngles = r.tShoulderLong;
            if (r.tElbowLong != Vector3.zero) tElbowLong.localEulerAngles = r.tElbowLong;
            if (r.tArmWrist != Vector3.zero) tArmWrist.localEulerAngles = r.tArmWrist;
            if (r.tArmWristLong != Vector3.zero) tArmWristLong.localEulerAngles = r.tArmWristLong;
        }

        public bool Fixed()
        {
            // Writes every joint's current local angles into the module before the limit checks,
            // so the checks below see this frame's pose and the module always holds the latest
            // one.
            LazorRoboticArmBuran r = robotArm as LazorRoboticArmBuran;
            r.tBase = tBase.localEulerAngles;
            r.tShoulder = tShoulder.localEulerAngles;
            r.tShoulderLong = tShoulderLong.localEulerAngles;
            r.tElbowLong = tElbowLong.localEulerAngles;
            r.tArmWrist = tArmWrist.localEulerAngles;
            r.tArmWristLong = tArmWristLong.localEulerAngles;

            armSpeed = 0.15f;
            // Precision mode slows each step from 0.15 to 0.02 degrees.
            if (FlightInputHandler.fetch.precisionMode) armSpeed = 0.02f;

            // Local Euler angles read back in the range 0 to 360, so the base sweep wraps through
            // zero: turning positive at y = 85 passes, but at y = 95 it stops until y passes 260.
            if (rep_basePos && (r.tBase.y < 90f || r.tBase.y > 260f))
            { r.Movement(() => { tBase.Rotate(Vector3.up, armSpeed); }); return true; }
            // The negative turn mirrors it: y = 275 or y = 95 passes, y = 265 is blocked.
            if (rep_baseNeg && (r.tBase.y > 270f || r.tBase.y < 100f))
            { r.Movement(() => { tBase.Rotate(Vector3.up, -armSpeed); }); return true; }

            // Shoulder roll has no angle limit in either direction.
            if (rep_baseRotLeft)
            { r.Movement(() => { tShoulder.Rotate(Vector3.forward, -armSpeed); }); return true; }
            if (rep_baseRotRight)
            { r.Movement(() => { tShoulder.Rotate(Vector3.forward, armSpeed); }); return true; }

            // Forward stops when x lies between 260 and 320 while y is below 10 or above 170; the
            // y test separates the two Euler forms the same pitch can be reported in, and backward
            // uses 310 or 330 for those two forms.
            if (rep_baseLongFwd && !(((r.tShoulderLong.x < 320f && r.tShoulderLong.y < 10f)
                || (r.tShoulderLong.x < 320f && r.tShoulderLong.y > 170f)) && r.tShoulderLong.x > 260f))
            { r.Movement(() => { tShoulderLong.Rotate(Vector3.right, -armSpeed); }); return true; }
            if (rep_baseLongBwd && !(((r.tShoulderLong.x < 310f && r.tShoulderLong.y < 10f)
                || (r.tShoulderLong.x < 330f && r.tShoulderLong.y > 170f)) && r.tShoulderLong.x > 260f))
            { r.Movement(() => { tShoulderLong.Rotate(Vector3.right, armSpeed); }); return true; }

            // The elbow is only limited while y is above 170; forward stops when x is above 340 or
            // below 65, for example at x = 50.
            if (rep_baseArmFwd && !((r.tElbowLong.x > 340f && r.tElbowLong.y > 170f)
                || (r.tElbowLong.x < 65f && r.tElbowLong.y > 170f)))
            { r.Movement(() => { tElbowLong.Rotate(Vector3.right, -armSpeed); }); return true; }
            if (rep_baseArmBwd && !((r.tElbowLong.x > 350f && r.tElbowLong.y > 170f)
                || (r.tElbowLong.x < 75f && r.tElbowLong.y > 170f)))
            { r.Movement(() => { tElbowLong.Rotate(Vector3.right, armSpeed); }); return true; }

            // Forward wrist pitch passes outside 100 to 270, backward outside 90 to 260, so each
            // direction stops at its own edge: x = 95 still moves forward but not backward.
            if (rep_ArmWhistFwd && (r.tArmWrist.x > 270f || r.tArmWrist.x < 100f))
            { r.Movement(() => { tArmWrist.Rotate(Vector3.right, -armSpeed); }); return true; }
            if (rep_ArmWhistBwd && (r.tArmWrist.x > 260f || r.tArmWrist.x < 90f))
            { r.Movement(() => { tArmWrist.Rotate(Vector3.right, armSpeed); }); return true; }

            // The wrist roll uses the same band as the wrist pitch, tested on z.
            if (rep_ArmWhistRotateFwd && (r.tArmWristLong.z > 270f || r.tArmWristLong.z < 100f))
            { r.Movement(() => { tArmWristLong.Rotate(Vector3.forward, -armSpeed); }); return true; }
            if (rep_ArmWhistRotateBwd && (r.tArmWristLong.z > 260f || r.tArmWristLong.z < 90f))
            { r.Movement(() => { tArmWristLong.Rotate(Vector3.forward, armSpeed); }); return true; }

            return false;
        }

        public void Gui()
        {
            // Two clusters of three button columns sit between flexible spaces; the left cluster
            // drives the base, shoulder roll and long shoulder, and the right one drives the
            // elbow, wrist pitch and wrist roll.
            GUILayout.BeginHorizontal(Util.Space_Compact);
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal(Util.Space_Compact);
            GUILayout.BeginVertical(Util.Space_Compact);
            // RepeatButton returns true on each GUI pass while held, so each flag follows the
            // button press by press.
            rep_baseRotLeft = GUILayout.RepeatButton("Ͼ", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            rep_basePos = GUILayout.RepeatButton("◄", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            GUILayout.EndVertical();

            GUILayout.BeginVertical(Util.Space_Compact);
            rep_baseLongFwd = GUILayout.RepeatButton("▲", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            rep_baseLongBwd = GUILayout.RepeatButton("▼", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            GUILayout.EndVertical();

            GUILayout.BeginVertical(Util.Space_Compact);
            rep_baseRotRight = GUILayout.RepeatButton("Ͽ", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            rep_baseNeg = GUILayout.RepeatButton("►", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal(Util.Space_Compact);
            GUILayout.BeginVertical(Util.Space_Compact);
            rep_baseArmFwd = GUILayout.RepeatButton("▲", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            rep_baseArmBwd = GUILayout.RepeatButton("▼", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            GUILayout.EndVertical();

            GUILayout.BeginVertical(Util.Space_Compact);
            rep_ArmWhistFwd = GUILayout.RepeatButton("▲", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            rep_ArmWhistBwd = GUILayout.RepeatButton("▼", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            GUILayout.EndVertical();

            GUILayout.BeginVertical(Util.Space_Compact);
            rep_ArmWhistRotateFwd = GUILayout.RepeatButton("◄", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            rep_ArmWhistRotateBwd = GUILayout.RepeatButton("►", Util.Buttons_arrows_mainPanel, GUILayout.ExpandWidth(true), GUILayout.Width(21));
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();
        }

        protected override void onFlightStart()
        {
            base.onFlightStart();

            // The module must be fetched before Fixed or Initialize runs, since both cast robotArm
            // to read and write the stored angles.
            robotArm = Modules["LazorRoboticArmBuran"] as LazorRoboticArmBuran;

            // Each joint is found under the previous one, so the transform names must match the
            // model hierarchy exactly.
            tBase = transform.Find("model/Buran/arm_base/Arm_base_rotate");
            tShoulder = tBase.Find("arm_shoulder");
            tShoulderLong = tShoulder.Find("Arm_shoulder_long");
            tElbowLong = tShoulderLong.Find("arm_elbow_long");
            tArmWrist = tElbowLong.Find("Arm_whist");
            tArmWristLong = tArmWrist.Find("Arm_whist_rotate");
            tCamera = tArmWristLong.Find("Arm_camera");

            // Runs after all transforms are found, because the arm and its camera tip depend on
            // them.
            robotArm.Initialize(this);
        }
    }
}
