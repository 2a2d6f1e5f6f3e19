/*
 * Steering math for a missile part, plus a torque that stops spin. MissileControl aims at a
 * target, or along a beam-ride direction when there is no target, and removes the sideways drift
 * from the relative velocity. It turns the result into pitch and yaw and passes them through two
 * caller-owned PID objects, which keep state between calls. StopSpin uses the same angle choice to
 * build a clamped torque that either turns toward a direction or only brakes the current spin.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Brametro
{
    class Controllers
    {
        public static Vector3 MissileControl(Part mod, Component target, Vector3 beamRide, IPid p1, IPid p2, float pdRange = 0)
        {
            float maxThrust = mod.Modules["LazorControlT2"].Fields.GetValue<float>("maxThrust");
            float maxTorque = mod.Modules["LazorControlT2"].Fields.GetValue<float>("maxTorque");

            // The missile's orbital velocity minus the main body's frame velocity at the missile's
            // position.
            Vector3 myVelocity = mod.vessel.orbit.GetVel() - mod.vessel.mainBody.getRFrmVel(mod.transform.position);
            Vector3 missileToTarget = Vector3.zero; 
            Vector3 targetVelocity = Vector3.zero;
           
            if (target == null)
            {
                // With no target, the beam direction is scaled to an aim point 750 units away.
                // That distance sets how strongly the lateral correction below acts, since the
                // correction scales with 1/distance.
                missileToTarget = beamRide*750;
            }
            else
            {
                // Proximity fuse. A pdRange of 0 disables it. Inside the range, Detonate is sent
                // to the part's modules, and guidance still runs for the rest of this call.
                if(pdRange != 0 && (mod.transform.position - target.transform.position).magnitude < pdRange)
                {
                    mod.Modules.Send("Detonate");
                    MonoBehaviour.print("DETONATE " + (mod.transform.position - target.transform.position).magnitude.ToString());
                }

                if (target is Vessel)
                {
                    Vessel v = (Vessel)target;

                    targetVelocity = v.orbit.GetVel() - v.mainBody.getRFrmVel(v.CoM);

                    // Against a vessel, steering uses velocity relative to that vessel, and the
                    // line of sight runs between the two centres of mass.
                    myVelocity -= targetVelocity;

                    missileToTarget = (v.CoM - mod.vessel.CoM);
                }
                else
                {
                    missileToTarget = target.transform.position - mod.transform.position;
                }
            }

            // v × r / |r|² is the line-of-sight rotation rate, and 60 times v × that rate is
            // subtracted from v. Worked example: v = (0,0,10) and r = (100,0,0) give a rate of
            // (0,0.1,0) and an offset of (-60,0,0). The new velocity is then (60,0,10), which
            // points mostly at the target.
            Vector3 perpendicularVelocity = Vector3.Cross(myVelocity, missileToTarget) / (missileToTarget.magnitude * missileToTarget.magnitude);
            Vector3 offsetVelocity = 60 * Vector3.Cross(myVelocity, perpendicularVelocity);
           
            Vector3 newVelocity = myVelocity - offsetVelocity;

            float pitch = 0;
            float yaw = 0;
            
            // The angles arrive in degrees here; StopSpin converts the result of the same call to
            // radians.
            Util.PitchYawAngle(mod.transform, newVelocity.normalized, out pitch, out yaw);

            float controlX = 0;
            float controlZ = 0;

            float pitch_fabs = Math.Abs(pitch);
            float pitchp_fabs = 180 - pitch_fabs;
            float yaw_fabs = Math.Abs(yaw);
            float yawp_fabs = 180 - yaw_fabs;

            //find min angle direction
            float minAngleMag = Math.Min(Math.Min(pitch_fabs, pitchp_fabs), Math.Min(yaw_fabs, yawp_fabs));

            // Takes the smallest of |pitch|, 180-|pitch|, |yaw| and 180-|yaw|. When an axis is
            // more than 90° off, its sign is flipped. Example: pitch 150 gives 30 against 150, so
            // controlX becomes -150. On a tie, the earlier branch wins.
            if (minAngleMag == pitch_fabs) // target direction is within 180 degress
            {
                controlX = pitch;
                controlZ = yaw;
            }
            else if (minAngleMag == yaw_fabs)
            {
                controlX = pitch;
                controlZ = yaw;
            }
            else if (minAngleMag == pitchp_fabs)
            {
                controlX = -pitch;
                controlZ = yaw;
            }
            else if (minAngleMag == yawp_fabs)
            {
                controlX = pitch;
                controlZ = -yaw;
            }

            // z comes from p1 with the yaw negated, and x comes from p2 with the pitch. y opposes
            // the vessel's y angular velocity at 1/100 scale. Time.deltaTime sets each PID's time
            // step.
            return (new Vector3(0, 0, 0)
            {
                z = p1.Update(-controlZ, Time.deltaTime),
                x = p2.Update(controlX, Time.deltaTime),
                y = -mod.vessel.angularVelocity.y / 100.0f,
            });
        }

        public static Vector3 StopSpin(Transform transform, Vector3 direction, Vector3 angVel, Vector3 angMom, Vector3 moi, float maxForce, float force)
        {
            float pitch = 0;
            float yaw = 0;
            
            Util.PitchYawAngle(transform, direction, out pitch, out yaw);

            // Converted to radians so the angles can be compared with the angular velocities
            // below.
            pitch *= Mathf.Deg2Rad;
            yaw *= Mathf.Deg2Rad;
            
            //time to stop
            float timeX = Math.Abs(angVel.x * moi.x) / (2 * force);
            // Spin times moment of inertia, divided by twice the force, is compared with the
            // remaining angle. If it is smaller, the axis keeps steering; otherwise it only
            // brakes. Example: angVel.x 0.4, moi.x 10 and force 2 give timeX 1, so a pitch error
            // above 1 rad still steers.
            float timeZ = Math.Abs(angVel.z * moi.z) / (2 * force);
            float controlX = 0;
            float controlZ = 0;
            float pitch_fabs = Math.Abs(pitch);
            float pitchp_fabs = Mathf.PI - pitch_fabs;
            float yaw_fabs = Math.Abs(yaw);
            float yawp_fabs = Mathf.PI - yaw_fabs;

            //find min angle direction
            float minAngleMag = Math.Min(Math.Min(pitch_fabs, pitchp_fabs), Math.Min(yaw_fabs, yawp_fabs));

            if (minAngleMag == pitch_fabs) // target direction is within 180 degress
            {
                controlX = pitch;
                controlZ = yaw;
            }
            else if (minAngleMag == yaw_fabs)
            {
                controlX = pitch;
                controlZ = yaw;
            }
            else if (minAngleMag == pitchp_fabs)
            {
                controlX = -pitch;
                controlZ = yaw;
            }
            else if (minAngleMag == yawp_fabs)
            {
                controlX = pitch;
                controlZ = -yaw;
            }

            Vector3 torque = new Vector3();

            if (timeZ < yaw_fabs)
                torque.z = Mathf.Clamp((-controlZ - angVel.z) * force, -maxForce, maxForce);
            else
                torque.z = Mathf.Clamp((-angVel.z) * force, -maxForce, maxForce);

            if (timeX < pitch_fabs)
                torque.x = Mathf.Clamp((controlX - angVel.x) * force, -maxForce, maxForce);
            else
                torque.x = Mathf.Clamp((-angVel.x) * force, -maxForce, maxForce);

            // The y axis uses angular momentum rather than velocity and is only ever damped, never
            // steered.
            torque.y = Mathf.Clamp((-angMom.y) * force, -maxForce, maxForce);

            return torque;
        }
    }
}
