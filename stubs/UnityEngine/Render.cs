// Stand-in for Unity: cameras (real projection math), textures, materials, renderers, sound and particles. Not the real host.
// It lets the code run; it does not render: these classes take their settings and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Cameras here map between world, viewport and screen points through the camera's transform,
	/// its vertical field of view and the size of its target texture or of the screen. The other
	/// graphics, sound and particle classes only hold their settings.
	/// </summary>
	public enum RenderTextureFormat { Default }
	public enum RenderTextureReadWrite { sRGB }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect { get { return pixelWidth / (float)pixelHeight; } }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public static Camera[] allCameras { get { return Player.live.OfType<Camera>().Where(c => !c.destroyed && c.enabled).ToArray(); } }

		public void Render() { }
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane;
			cullingMask = other.cullingMask; targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(0.5f + 0.5f * v.x / (v.z * TanHalf * aspect), 0.5f + 0.5f * v.y / (v.z * TanHalf), v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 local = new Vector3((v.x - 0.5f) * 2 * TanHalf * aspect * v.z, (v.y - 0.5f) * 2 * TanHalf * v.z, v.z);
			return transform.position + transform.rotation * local;
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 d = transform.rotation * new Vector3((s.x / pixelWidth - 0.5f) * 2 * TanHalf * aspect, (s.y / pixelHeight - 0.5f) * 2 * TanHalf, 1);
			return new Ray(transform.position + d * nearClipPlane, d);	// the direction from the camera's frame, exact far from the origin
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}

		int Index(int x, int y) { return Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1); }
		public void SetPixel(int x, int y, Color c) { pixels[Index(x, y)] = c; }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void Apply() { }
		/// <summary>
		/// Returns true without decoding, so width, height and pixels stay as constructed; Unity's
		/// LoadImage decodes the image and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return true; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public bool isPowerOfTwo;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			this.width = width; this.height = height;
		}
		public bool Create() { return true; }
		public void Release() { }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.sRGB); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name, unlike Unity, which returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }
		public void SetTexture(string name, Texture t) { textures[name] = t; }
		public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
		public void SetFloat(string name, float v) { }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Logs the clip name after a [Sound] prefix instead of playing it; the tests read that
		/// line from the output.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { MonoBehaviour.print("[Sound] " + clip.name); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50;
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }

	public class ParticleAnimator : Component
	{
		public Vector3 rndForce;
		public float sizeGrow;
	}

	public class ParticleRenderer : Renderer
	{
		public int uvAnimationXTile = 1, uvAnimationYTile = 1;
	}
}
