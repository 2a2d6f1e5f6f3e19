/*
 * Draws the targeting camera view inside an IMGUI window and handles its mouse controls. CameraGui
 * sets the camera position and rotation from the target type, or looks along ref_aim from
 * ref_origin when there is no target. It also applies scroll zoom and click recentring, renders
 * through the shared LazorCam, and draws a rotated button that switches between the small and big
 * views. CameraGuiDocking renders a fixed 40° view with sepia and grayscale post-processing. Both
 * methods read Event.current and GUILayout, so they run inside GUI calls.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Brametro
{
    class LazorCamGui
    {
        public Rect RectBounds { get { return vCurrent; } }

        /// <summary>
        /// Moves from 0 to 12 in steps of 0.5. The fov formula below maps 0 to 60° and 12 to about
        /// 0.12°.
        /// </summary>
        public float sliderZoom = 0;

        private LazorCam lazorCam;
        private float cameraDistance = 15;
        /// <summary>
        /// A world offset subtracted from the target position. Clicking sets it, and a double-click
        /// or ResetOffset clears it.
        /// </summary>
        private Vector3 posOffset = Vector3.zero;

        public Rect vBig = new Rect(5, 30, 266, 266);
        private Rect vSmall = new Rect(5, 30, 200, 200);

        /// <summary>
        /// Starts equal to vSmall; the expand button swaps it between vSmall and vBig.
        /// </summary>
        private Rect vCurrent = new Rect(5, 30, 200, 200);

        private bool big;

        public LazorCamGui(LazorCam lazorCam)
        {
            this.lazorCam = lazorCam;
        }

        public void ResetOffset()
        {
            posOffset = Vector3.zero;
        }

        public void CameraGui(CameraModes cameraMode, out int width, out int height, Vector3 ref_aim, Vector3 ref_origin, Vector3 normal, Vector3 normal2, Component target)
        {
            // A 20x20 button at the view's bottom-right, just below the image. Its area is
            // excluded from the view's mouse controls.
            Rect expandView = new Rect(vCurrent.width - 25, vCurrent.height, 20, 20);

            float fov = 60;

            Vector3 aim = ref_aim;
            Vector3 pos = Vector3.zero;
            Quaternion rot = Quaternion.identity;

            if (target != null)
            {
                if (target is Collider)
                {
                    // The distance grows with the collider size: an extents magnitude of 5 gives
                    // 12 units, the same as a vessel.
                    cameraDistance = ((Collider)target).bounds.extents.magnitude / 5 * 12;
                    aim = (((Collider)target).transform.position - ref_origin).normalized;
                    rot = Quaternion.LookRotation(aim, normal);
                    pos = target.transform.position - posOffset - (aim * cameraDistance);
                }

                else if (target is Vessel)
                {
                    cameraDistance = 12;
                    aim = (target.transform.position - ref_origin).normalized;
                    rot = Quaternion.LookRotation(aim, normal);

                    pos = target.transform.position - posOffset - (aim * cameraDistance);
                }
                else if (target is CelestialBody)
                {
                    // A body is viewed through its map object from 0.0008 of its radius, e.g.
                    // radius 600000 gives 480. The camera sits on the Sun's side, looking away
                    // from the Sun.
                    cameraDistance = (float)((CelestialBody)target).Radius * 0.0008f;

                    aim = (LazorGlobals.GetMapBody(target.name).position - Planetarium.fetch.Sun.position).normalized;

                    rot = Quaternion.LookRotation(aim, Planetarium.up);

                    pos = LazorGlobals.GetMapBody(target.name).position - posOffset - (aim * cameraDistance);

                }

                // Mouse controls act only when the pointer is inside vCurrent and not over the
                // expand button.
                if (!expandView.Contains(Event.current.mousePosition) && Event.current.mousePosition.x > vCurrent.x && Event.current.mousePosition.x < vCurrent.x + vCurrent.width && Event.current.mousePosition.y > vCurrent.y && Event.current.mousePosition.y < vCurrent.y + vCurrent.height)
                {
                    // Scrolling down zooms in and scrolling up zooms out, held within 0 to 12.
                    if (Input.GetAxis("Mouse ScrollWheel") < 0)
                    {
                        if (sliderZoom < 12) sliderZoom += 0.5f;
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0)
                    {
                        if (sliderZoom > 0) sliderZoom -= 0.5f;
                    }
                    else if (Event.current.type == EventType.MouseDown && Event.current.clickCount > 1)
                    {
                        posOffset = Vector3.zero;
                    }
                    else if (Event.current.type == EventType.MouseDown)
                    {
                        // Converts the click to viewport coordinates, taking off the (5,30) origin
                        // and 5-pixel margins and flipping GUI y. With width 200, a click at
                        // (100,125) gives x = 95/190 = 0.5 and y = (190-95)/190 = 0.5. Width is
                        // used for y as well, which holds because both defined views are square.
                        float x = ((Event.current.mousePosition.x - 5) / (vCurrent.width - 10));
                        float y = ((vCurrent.width - 10) - (Event.current.mousePosition.y - 30)) / (vCurrent.width - 10);

                        if (target is CelestialBody)
                            posOffset = LazorGlobals.GetMapBody(target.name).position - lazorCam.ViewportToWorldPoint(new Vector3(x, y, cameraDistance), (target is CelestialBody));
                        else
                            posOffset = target.transform.position - lazorCam.ViewportToWorldPoint(new Vector3(x, y, cameraDistance), (target is CelestialBody));
                    }
                }
            }
            else if (target == null || target != null && (target.transform.position - ref_origin).magnitude > LazorGlobals.VIEW_DISTANCE)
            {
                // Under 0.5° between aim and normal, LookRotation's up vector degenerates, so
                // normal2 is used as up instead.
                if (Vector3.Angle(aim, normal) < 0.5)
                    rot = Quaternion.LookRotation(aim, normal2);
                else
                    rot = Quaternion.LookRotation(aim, normal);

                pos = ref_origin;
            }

            fov = 60 - (sliderZoom * 4.99f);

            // The rendered rect is 10 pixels smaller than vCurrent: 256 against 266, and 190
            // against 200.
            if (big)
                lazorCam.RenderCam(new Rect(5, 30, 256, 256), CameraFilter.Material(cameraMode), fov, pos, ref_aim, rot, normal, normal2, (target is CelestialBody));
            else
                lazorCam.RenderCam(new Rect(5, 30, 190, 190), CameraFilter.Material(cameraMode), fov, pos, ref_aim, rot, normal, normal2, (target is CelestialBody));

            // Reserves the view's height in the layout, so later controls go below the image.
            GUILayout.Space(vCurrent.height);

            Rect expand = new Rect(expandView.x, expandView.y, 20, 20);

            // The button is rotated by changing GUI.matrix, which is restored afterwards so later
            // controls are not rotated. The arrow points one way to expand and the other way to
            // shrink.
            Matrix4x4 M = GUI.matrix;
            if (!big)
            {
                GUIUtility.RotateAroundPivot(-90, new Vector2(expand.x + 10, expand.y + 10));
                if (GUI.Button(expand, "", Util.Divider_gray_button))
                {
                    big = true;
                    vCurrent = vBig;
                }
            }
            else if (big)
            {
                GUIUtility.RotateAroundPivot(90, new Vector2(expand.x + 10, expand.y + 10));
                if (GUI.Button(expand, "", Util.Divider_gray_button))
                {
                    big = false;
                    vCurrent = vSmall;
                }
            }

            GUI.matrix = M;

            // The size reported here includes any toggle made during this call.
            width = (int)vCurrent.width;
            height = (int)vCurrent.height;
        }
        public void CameraGuiDocking(Material material, int width, int height, Vector3 ref_aim, Vector3 ref_origin, Vector3 normal, Vector3 normal2)
        {
            Quaternion rot = Quaternion.identity;

            if (Vector3.Angle(ref_aim, normal) < 0.5)
                rot = Quaternion.LookRotation(ref_aim, normal2);
            else
                rot = Quaternion.LookRotation(ref_aim, normal);

            Rect expandView = new Rect(width - 25, height, 20, 20);

            // Always takes the non-planetary path, so sepia and then grayscale are applied in that
            // order.
            lazorCam.RenderCam(new Rect(5, 30, width, height), material, 40, ref_origin, ref_aim, rot, normal, normal2, false, MultiMaterial.Sepiatone, MultiMaterial.Grayscale);

            GUILayout.Space(height);
        }
    }
}
