// Stand-in for the Unity engine (part rendering): art, materials, renderers, cameras and animators as state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
		/// <summary>
		/// Copies no pixels, unlike Unity, which reads from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public static class ImageConversion
	{
		// A blank PNG placeholder of the texture's size is not needed by callers: they only write the bytes out.
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		public static byte[] EncodeToPNG(this Texture2D tex) => (byte[])blankPng.Clone();
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth) { }
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		internal static Sprite Blank(string name) { var s = Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// Any name yields a shader, cached per name, where Unity returns null for an unknown
			// shader.
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
		public Shader shader { get; set; }
		T Get<T>(string n, T d) => properties.TryGetValue(n, out var v) && v is T t ? t : d;
		/// <summary>
		/// True only for names set through this material, whereas Unity asks the shader for its
		/// properties.
		/// </summary>
		public bool HasProperty(string n) => properties.ContainsKey(n);
		public void SetFloat(string n, float v) => properties[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int v) => properties[n] = (float)v;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetColor(string n, Color v) => properties[n] = v;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetTexture(string n, Texture v) => properties[n] = v;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		Material mat;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public Material sharedMaterial { get => mat; set => mat = value; }
		public Material material { get { if (mat != null && !instanced) { mat = new Material(mat); instanced = true; } return mat; } set { mat = value; instanced = true; } }
		[NonSerialized] bool instanced;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth => targetTexture?.width ?? Screen.width;
		public int pixelHeight => targetTexture?.height ?? Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;
		/// <summary>
		/// Draws nothing, while Unity renders the camera into its target.
		/// </summary>
		public void Render() { }
		public void CopyFrom(Camera other)
		{
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
			backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; targetTexture = other.targetTexture;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}

		// Orthographic projection around the camera's position (perspective cameras are treated the same way).
		Vector2 HalfExtents => new Vector2(orthographicSize * aspect, orthographicSize);
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var h = HalfExtents;
			return transform.TransformPoint(new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}


	public class Collider : Component { }
	public class Collider2D : Behaviour { }

	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
}
