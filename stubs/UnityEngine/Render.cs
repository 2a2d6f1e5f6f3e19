// Stand-in for Unity: cameras (real projection math), textures, materials, renderers, sound and particles. Not the real host.
// It lets the code run; it does not render: these classes hold their settings and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32, RGB565, DXT1, DXT5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, RGB565, ARGB4444, ARGB1555, Default }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect { get { return pixelWidth / (float)pixelHeight; } }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public static Camera[] allCameras { get { return Player.live.OfType<Camera>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray(); } }
		public static Camera main { get { var a = allCameras; return a.FirstOrDefault(c => c.tag == "MainCamera") ?? a.FirstOrDefault(); } }

		public void Render() { }
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			depth = other.depth; cullingMask = other.cullingMask; targetTexture = other.targetTexture;
			gameObject.layer = other.gameObject.layer;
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
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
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
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}

		int Index(int x, int y) { return Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1); }
		public void SetPixel(int x, int y, Color c) { pixels[Index(x, y)] = c; }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool LoadImage(byte[] data) { return true; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public RenderTextureReadWrite readWrite;
		public bool isPowerOfTwo;
		bool created;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			this.width = width; this.height = height; this.depth = depth; this.format = format; this.readWrite = readWrite;
		}
		public bool Create() { return created = true; }
		public void Release() { created = false; }
		public bool IsCreated() { return created; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string name, Texture t) { textures[name] = t; }
		public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
		public void SetFloat(string name, float v) { floats[name] = v; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
		public void SetColor(string name, Color c) { colors[name] = c; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth = 1, endWidth = 1;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, panLevel = 1, dopplerLevel = 1;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { MonoBehaviour.print("[Sound] " + clip.name); }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1, range = 10;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit = true, useWorldSpace = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50;
		public Vector3 localVelocity, worldVelocity, rndVelocity;
		public void Emit() { }
		public void Emit(int count) { }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter
	{
		public Vector3 ellipsoid = Vector3.one;
	}

	public class ParticleAnimator : Component
	{
		public Vector3 rndForce, force;
		public float sizeGrow, damping = 1;
		public bool doesAnimateColor = true, autodestruct;
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public class ParticleRenderer : Renderer
	{
		public int uvAnimationXTile = 1, uvAnimationYTile = 1;
		public float maxParticleSize = 0.25f;
	}
}
