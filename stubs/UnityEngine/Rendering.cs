// Stand-in for the Unity engine (part rendering): art, materials, renderers, cameras and animators as state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public static Texture2D whiteTexture => new Texture2D(4, 4);
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void SetPixels(Color[] c) => pixels = (Color[])c.Clone();
		public bool LoadImage(byte[] data) => data != null;
	}

	public static class ImageConversion
	{
		// A blank PNG placeholder of the texture's size is not needed by callers: they only write the bytes out.
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		public static byte[] EncodeToPNG(this Texture2D tex) => (byte[])blankPng.Clone();
		public static byte[] EncodeToJPG(this Texture2D tex) => (byte[])blankPng.Clone();
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => data != null;
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth) { }
		public static RenderTexture active { get; set; }
		public bool Create() => true;
		public void Release() { }
		public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
		public static void ReleaseTemporary(RenderTexture t) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		internal static Sprite Blank(string name) { var s = Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		HashSet<string> keywords = new HashSet<string>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); keywords = new HashSet<string>(source.keywords); }
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		T Get<T>(string n, T d) => properties.TryGetValue(n, out var v) && v is T t ? t : d;
		public bool HasProperty(string n) => properties.ContainsKey(n);
		public void SetFloat(string n, float v) => properties[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int v) => properties[n] = (float)v;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetColor(string n, Color v) => properties[n] = v;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetVector(string n, Vector4 v) => properties[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetTexture(string n, Texture v) => properties[n] = v;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void EnableKeyword(string k) => keywords.Add(k);
		public void DisableKeyword(string k) => keywords.Remove(k);
		public bool IsKeywordEnabled(string k) => keywords.Contains(k);
		public void CopyPropertiesFromMaterial(Material m) { properties = new Dictionary<string, object>(m.properties); keywords = new HashSet<string>(m.keywords); }
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		Material mat;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public bool isVisible => isEnabled && gameObject.activeInHierarchy;
		public Material sharedMaterial { get => mat; set => mat = value; }
		public Material material { get { if (mat != null && !instanced) { mat = new Material(mat); instanced = true; } return mat; } set { mat = value; instanced = true; } }
		[NonSerialized] bool instanced;
		public Material[] sharedMaterials { get => mat == null ? new Material[0] : new[] { mat }; set => mat = value.Length > 0 ? value[0] : null; }
		public Material[] materials { get => mat == null ? new Material[0] : new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } }

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera current => main;
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public int pixelWidth => targetTexture?.width ?? Screen.width;
		public int pixelHeight => targetTexture?.height ?? Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;
		public void Render() { }
		public void CopyFrom(Camera other)
		{
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
			backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; targetTexture = other.targetTexture; rect = other.rect;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}

		// Orthographic projection around the camera's position (perspective cameras are treated the same way).
		Vector2 HalfExtents => new Vector2(orthographicSize * aspect, orthographicSize);
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var h = HalfExtents;
			return transform.TransformPoint(new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = transform.InverseTransformPoint(p); var h = HalfExtents;
			return new Vector3(l.x / h.x / 2 + 0.5f, l.y / h.y / 2 + 0.5f, l.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get; set; } = 160f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; } = true;
		public static Rect safeArea => new Rect(0, 0, width, height);
	}
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } }
	public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }

	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
}
