/*
 * An aimable camera part. In the flight scene, start finds the chassis, sphere, rotator and lens
 * transforms, chains them by parent, and adds or reuses a LazorSystemCamera module. While that
 * module is on, each physics step turns the pieces to follow its aimer, turns and slides the lens
 * with zoom, and draws electric charge.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Brametro
{
    class PartLazorCam : Part
    {
        private Transform partChassy;
        public Transform partSphere;
        public Transform partRotator;
        public Transform partLense;
        private LazorSystemCamera cameraModule;

        /// <summary>
        /// A small x offset on the aim direction keeps the cross product below non-zero when the
        /// aim lies exactly along the chassis up axis.
        /// </summary>
        private Vector3 magic = new Vector3(0.005f, 0, 0);

        public Vector3 Origin { get { return partSphere.transform.position; } }

        protected override void onPartFixedUpdate()
        {
            if (cameraModule.on)
            {
                // The chassis turns only about its up axis, by the signed angle to the aim's
                // horizontal right. The sphere then takes the full direction, facing along
                // -forward.
                partChassy.transform.Rotate(Vector3.up, Util.AngleSigned(partChassy.right, Vector3.Cross(cameraModule.aimer.forward + magic, partChassy.up), partChassy.up));
                partSphere.transform.rotation = Quaternion.LookRotation(-cameraModule.aimer.forward - magic, transform.up);
                partRotator.transform.Rotate(Vector3.forward, Util.AngleSigned(partRotator.right, Vector3.Cross(cameraModule.aimer.up, partRotator.forward), partRotator.forward));
                partLense.transform.Rotate(Vector3.forward, Util.AngleSigned(partLense.right, partSphere.right, partLense.forward) + (cameraModule.zoom * 10));
                // The lens moves in by zoom/1200 from its rest depth; zoom 6 gives 0.0055644 -
                // 0.005 = 0.0005644.
                partLense.localPosition = new Vector3(0, 0, 0.0055644056f - (cameraModule.zoom / 1200));

                // Draws 0.1 charge per second, scaled by the time warp rate.
                RequestResource("ElectricCharge", 0.1 * Time.deltaTime * TimeWarp.CurrentRate);
            }
        }

        protected override void onPartStart()
        {
            if (HighLogic.LoadedScene == GameScenes.FLIGHT)
            {
                partChassy = transform.Find("model/CameraChassy");
                partSphere = transform.Find("model/CameraSphere");
                partRotator = transform.Find("model/CameraRotator");
                partLense = transform.Find("model/CameraLense");

                // With this chain, the sphere follows the chassis, and the rotator and lens follow
                // the sphere, so rotations compose.
                partSphere.parent = partChassy;
                partRotator.parent = partSphere;
                partLense.parent = partSphere;

                if (!Modules.Contains("LazorSystemCamera"))
                    cameraModule = AddModule("LazorSystemCamera") as LazorSystemCamera;
                else
                    cameraModule = Modules["LazorSystemCamera"] as LazorSystemCamera;

                cameraModule.Initialize();
            }
        }
    }
}
