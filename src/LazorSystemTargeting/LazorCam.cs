/*
 * An off-screen view that renders into its own RenderTexture and then draws it in the GUI. Three
 * disabled copies of scene cameras found by name (scaled space, far and near) share that one
 * texture, so they draw only when RenderCam calls Render. Planetary views render scaled space
 * alone. Other views stack the space, far and main passes and then apply any post-process
 * materials. DestroyCams frees the camera objects, the texture and the materials, and
 * SetNewRenderTexture rebuilds the texture and the cameras.
 */
using UnityEngine;

namespace Brametro
{
    class LazorCam
    {
        public Vector3 forward { get { return cam_Main.transform.forward; } }
        public Vector3 up { get { return cam_Main.transform.up; } }
        public Vector3 right { get { return cam_Main.transform.right; } }
        public Vector3 position { get { return cam_Main.transform.position; } }

        /// <summary>
        /// A solid gray texture drawn under the render, so uncovered areas show gray.
        /// </summary>
        protected Texture bg = Util.getTexture(new Color(0.45f, 0.45f, 0.45f, 1.0f));
        
        private GameObject camGameObject_Main;
        private GameObject camGameObject_Far;
        private GameObject camGameObject_Space;
        public Camera cam_Main;
        public Camera cam_Far;
        public Camera cam_Space;

        protected RenderTexture renTex;

        protected DoubleSwitch toggle_normalCam;

        private float fov;
        private int cullingMask;

        private Material grayscaleMaterial;
        private Material sepiaMaterial;

        public LazorCam(
            int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite rw,
            float fov, int cullingMask
            )
        {
            this.fov = fov;
            this.cullingMask = cullingMask;

            this.renTex = new RenderTexture(width, height, depth, format, rw);
            // True only when both sides are non-zero powers of two. x & (x-1) clears the lowest
            // set bit: 256 & 255 = 0, but 200 & 199 = 192.
            this.renTex.isPowerOfTwo = (width != 0 && (width & (width - 1)) == 0) && (height != 0 && (height & (height - 1)) == 0);
            this.renTex.Create();

            // Each copy takes its settings from the game camera with the given name.
            SetupCamera("TargetCam Space", "Camera ScaledSpace", ref this.camGameObject_Space, ref this.cam_Space);
            SetupCamera("TargetCam Far", "Camera 01", ref this.camGameObject_Far, ref this.cam_Far);
            SetupCamera("TargetCam Main", "Camera 00", ref this.camGameObject_Main, ref this.cam_Main);

            // Only the main and far copies get the caller's mask; the space copy keeps the mask it
            // copied from the scaled-space camera.
            cam_Main.cullingMask = cullingMask;
            cam_Far.cullingMask = cullingMask;

            cam_Main.fov = fov;
            cam_Far.fov = fov;
            cam_Space.fov = fov;

            sepiaMaterial = new Material(Shader.Find("Hidden/Sepiatone Effect"));
            grayscaleMaterial = new Material(Shader.Find("Hidden/Grayscale Effect"));
            grayscaleMaterial.SetTexture("_RampTex", Util.LoadTexture(256, 1, "ramp_grayscale.png"));
            grayscaleMaterial.SetFloat("_RampOffset", 0f);
        }

        private void SetupCamera(string name, string findName, ref GameObject go, ref Camera cam)
        {
            go = new GameObject();
            // The instance id suffix keeps the names distinct between several LazorCam instances.
            go.name = name + " " + go.GetInstanceID();
            cam = go.AddComponent<Camera>();
            cam.CopyFrom(FindCamera(findName));
            cam.targetTexture = this.renTex;
            // Disabled so Unity never renders it by itself; only the explicit Render calls fill
            // the texture.
            cam.enabled = false;
        }

        public void DestroyCams()
        {
            MonoBehaviour.Destroy(this.cam_Space.gameObject);
            MonoBehaviour.Destroy(this.cam_Far.gameObject);
            MonoBehaviour.Destroy(this.cam_Main.gameObject);
            this.renTex.Release();
            MonoBehaviour.Destroy(this.sepiaMaterial);
            MonoBehaviour.Destroy(this.grayscaleMaterial);
        }

        public void SetNewRenderTexture(
            int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite rw,
            float fov, int cullingMask
    )
        {
            // Frees the old texture's memory, then repeats the constructor's texture and camera
            // setup. The materials are left unchanged.
            this.renTex.Release();
            this.renTex = new RenderTexture(width, height, depth, format, rw);
            this.renTex.isPowerOfTwo = (width != 0 && (width & (width - 1)) == 0) && (height != 0 && (height & (height - 1)) == 0);
            this.renTex.Create();

            SetupCamera("TargetCam Space", "Camera ScaledSpace", ref this.camGameObject_Space, ref this.cam_Space);
            SetupCamera("TargetCam Far", "Camera 01", ref this.camGameObject_Far, ref this.cam_Far);
            SetupCamera("TargetCam Main", "Camera 00", ref this.camGameObject_Main, ref this.cam_Main);

            cam_Main.cullingMask = cullingMask;
            cam_Far.cullingMask = cullingMask;

            cam_Main.fov = fov;
            cam_Far.fov = fov;
            cam_Space.fov = fov;
        }

        public static Camera FindCamera(string name)
        {
            // Linear search by exact name over Camera.allCameras; returns null when no camera
            // matches.
            foreach (var cam in Camera.allCameras)
            {
                if (cam.name == name) return cam;
            }
            return null;
        }
        public Vector3 ViewportToWorldPoint(Vector3 v, bool planetary)
        {
            // The planetary flag selects the scaled-space camera, so the point comes back in that
            // camera's coordinates.
            if (planetary)
                return cam_Space.ViewportToWorldPoint(v);
            else
                return cam_Main.ViewportToWorldPoint(v);
        }

        public virtual void RenderCam(Rect rect, Material mat, float fov, Vector3 pos, Vector3 aim, Quaternion rot, Vector3 normal, Vector3 normal2, bool planetary, params Material[] postProcessMats)
        {
            // The active target is saved here and restored after the passes, so the caller's
            // render state is unchanged.
            RenderTexture oldRT = RenderTexture.active;
            RenderTexture.active = renTex;

            cam_Main.fov = fov;
            cam_Far.fov = fov;
            cam_Space.fov = fov;

            if (planetary)
            {
                toggle_normalCam.set = false;
                cam_Space.transform.position = pos;
                cam_Space.transform.forward = aim;
                // This camera has no parent, so setting localRotation last overrides the forward
                // set above; rot alone decides the final orientation.
                cam_Space.transform.localRotation = rot;
                cam_Space.Render();
            }
            else
            {
                toggle_normalCam.set = true;

                cam_Main.transform.position = pos;
                cam_Main.transform.forward = aim;
                cam_Main.transform.localRotation = rot;

                cam_Far.transform.position = pos;
                cam_Far.transform.forward = aim;
                cam_Far.transform.localRotation = rot;

                // The space camera takes only the main camera's rotation; its position stays where
                // it was.
                cam_Space.transform.rotation = cam_Main.transform.rotation;

                // The passes render in the order space, far, main into the same texture, so later
                // passes draw over the earlier ones.
                cam_Space.Render();
                cam_Far.Render();
                cam_Main.Render();

                for (int i = 0; i < postProcessMats.Length; i++)
                {
                    // Each material is applied in turn: the image is copied to a temporary
                    // texture, then blitted back through the material. The effects therefore
                    // chain, and this happens only on the non-planetary path.
                    RenderTexture source = RenderTexture.GetTemporary(renTex.width, renTex.height);
                    Graphics.Blit(renTex, source);
                    Graphics.Blit(source, renTex, postProcessMats[i]);
                    RenderTexture.ReleaseTemporary(source);
                }
            }

            RenderTexture.active = oldRT;

            // The background is drawn first, then the rendered texture, filtered by mat, over the
            // same rect.
            Graphics.DrawTexture(rect, bg);
            Graphics.DrawTexture(rect, renTex, mat);
        }
    }
}
