// Stand-in for the Unity engine (UnityEngine): rendering types that hold their values (textures, sprites, materials, meshes, renderers, cameras, canvases, lights); drawing is a no-op.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, RHalf = 15 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D() : this(2, 2) { }
		/// <summary>
		/// Nothing happens here because this stub holds no pixel data, whereas Unity's Apply
		/// uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}
	public class RenderTexture : Texture
	{
		bool _created;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public static RenderTexture active { get; set; }
		/// <summary>
		/// Only a flag is set and no GPU surface is made, while Unity's Create allocates the
		/// hardware render target.
		/// </summary>
		public bool Create() => _created = true;
		public bool IsCreated() => _created;
		public void Release() => _created = false;
	}
	public sealed class Cubemap : Texture { }

	public sealed class Sprite : Object
	{
		public Rect rect { get; internal set; }
		public Texture2D texture { get; internal set; }
		public Vector2 pivot { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		/// <summary>
		/// The box is always centred on zero and the pivot is ignored, whereas Unity shifts the
		/// sprite's bounds by its pivot.
		/// </summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
		static readonly HashSet<string> Keywords = new HashSet<string>();
		internal static readonly Dictionary<int, object> Globals = new Dictionary<int, object>();
		/// <summary>
		/// Any name gives a new Shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) { if (!Ids.TryGetValue(name, out var id)) Ids[name] = id = Ids.Count + 1; return id; }
		public static void EnableKeyword(string keyword) => Keywords.Add(keyword);
		public static void DisableKeyword(string keyword) => Keywords.Remove(keyword);
		public static void SetGlobalFloat(int nameID, float value) => Globals[nameID] = value;
		public static void SetGlobalFloat(string name, float value) => Globals[PropertyToID(name)] = value;
		public static void SetGlobalTexture(string name, Texture value) => Globals[PropertyToID(name)] = value;
	}

	// Property values by id, as material and property block hold them.
	internal class PropertySheet
	{
		internal Dictionary<int, object> _values = new Dictionary<int, object>();
		internal T Get<T>(int id) => _values.TryGetValue(id, out var v) && v is T t ? t : default;
	}

	public class Material : Object
	{
		readonly PropertySheet _props = new PropertySheet();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; _props._values = new Dictionary<int, object>(source._props._values); renderQueue = source.renderQueue; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public float GetFloat(string name) => _props.Get<float>(Shader.PropertyToID(name));
		public float GetFloat(int nameID) => _props.Get<float>(nameID);
		public void SetFloat(string name, float value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetFloat(int nameID, float value) => _props._values[nameID] = value;
		public Color GetColor(string name) => _props.Get<Color>(Shader.PropertyToID(name));
		public void SetColor(string name, Color value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetColor(int nameID, Color value) => _props._values[nameID] = value;
		public Texture GetTexture(string name) => _props.Get<Texture>(Shader.PropertyToID(name));
		public void SetTexture(string name, Texture value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetVector(string name, Vector4 value) => _props._values[Shader.PropertyToID(name)] = value;
		/// <summary>
		/// The keyword is dropped here, whereas Unity turns it on for this material alone.
		/// </summary>
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly PropertySheet _props = new PropertySheet();
		public void SetColor(string name, Color value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetFloat(string name, float value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetFloat(int nameID, float value) => _props._values[nameID] = value;
		public void SetMatrix(string name, Matrix4x4 value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetTexture(string name, Texture value) => _props._values[Shader.PropertyToID(name)] = value;
		public void SetVector(string name, Vector4 value) => _props._values[Shader.PropertyToID(name)] = value;
		public float GetFloat(string name) => _props.Get<float>(Shader.PropertyToID(name));
		public Color GetColor(string name) => _props.Get<Color>(Shader.PropertyToID(name));
		public void Clear() => _props._values.Clear();
	}

	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }
		/// <summary>
		/// triangles, colors, normals and uv return the very array that was set, while Unity copies
		/// these on each get and set as vertices does here. So in this stub, editing a returned
		/// array changes the mesh.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
		public int vertexCount => _vertices.Length;
		public void Clear() { _vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; normals = new Vector3[0]; uv = new Vector2[0]; bounds = default; }
		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { bounds = default; return; }
			var b = new Bounds(_vertices[0], Vector3.zero);
			foreach (var v in _vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Only zero vectors are made, one per vertex, whereas Unity computes normals from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() => normals = new Vector3[_vertices.Length];
		public void UploadMeshData(bool markNoLongerReadable) { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { if (_mesh == null) _mesh = sharedMesh != null ? Object.Instantiate(sharedMesh) : new Mesh(); return _mesh; } set { _mesh = value; sharedMesh = value; } }
	}

	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

	public class Renderer : Component
	{
		Material[] _materials = new Material[0];
		public bool enabled { get; set; } = true;
		/// <summary>
		/// No camera is consulted here, while Unity reports true only when some camera actually
		/// renders the object.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		/// <summary>
		/// The base gives a zero-size box at the transform's position, whereas Unity gives the
		/// world bounds of the drawn geometry. Only MeshRenderer overrides it here, so
		/// SpriteRenderer and SkinnedMeshRenderer keep this point box.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Material sharedMaterial { get => _materials.FirstOrDefault(); set => _materials = new[] { value }; }
		public Material[] sharedMaterials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }
		public Material material { get { if (_materials.Length > 0 && _materials[0] != null && !_materials[0].name.EndsWith("(Instance)")) { _materials[0] = new Material(_materials[0]) { name = _materials[0].name + " (Instance)" }; } return sharedMaterial; } set => sharedMaterial = value; }
		/// <summary>
		/// No copies are made here, while Unity's materials getter instantiates every shared
		/// material the way material does for the first one.
		/// </summary>
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
		public int sortingOrder { get; set; }
		MaterialPropertyBlock _block;
		/// <summary>
		/// The block is stored, but nothing reads it back, and drawing does not change.
		/// </summary>
		public void SetPropertyBlock(MaterialPropertyBlock properties) => _block = properties;
	}
	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				var mesh = GetComponent<MeshFilter>()?.sharedMesh;
				if (mesh == null) return base.bounds;
				var mb = mesh.bounds; var b = new Bounds(transform.TransformPoint(mb.center), Vector3.zero);
				for (int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(mb.center + Vector3.Scale(mb.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public Mesh sharedMesh { get; set; }
	}
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		/// <summary>
		/// This returns the main camera even outside rendering, whereas Unity's current is the
		/// camera being rendered right now, or null.
		/// </summary>
		public static Camera current => main;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		float? _aspect;
		public float aspect { get => _aspect ?? (float)pixelWidth / pixelHeight; set => _aspect = value; }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		/// <summary>
		/// The camera's rect is ignored, while Unity scales the pixel size by the viewport rect's
		/// width and height.
		/// </summary>
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public Rect pixelRect => new Rect(0, 0, pixelWidth, pixelHeight);
		public void Render() { }

		// A plain pinhole (or orthographic) projection from the camera's transform.
		float HalfHeight(float depth) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			return h == 0 ? new Vector3(0.5f, 0.5f, p.z) : new Vector3(0.5f + p.x / (2 * h * aspect), 0.5f + p.y / (2 * h), p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { var v = WorldToViewportPoint(position); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
		}
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

	public sealed class Canvas : Behaviour
	{
		public float scaleFactor { get; set; } = 1f;
		public int sortingOrder { get; set; }
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public Canvas rootCanvas { get { var c = this; for (var t = transform.parent; t != null; t = t.parent) { var p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public int renderOrder => Object.FindObjectsOfType<Canvas>().Where(c => c.isRootCanvas).OrderBy(c => c.sortingOrder).ToList().IndexOf(rootCanvas);
	}

	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
	}

	public sealed class CanvasRenderer : Component
	{
		float _alpha = 1f;
		public void SetAlpha(float alpha) => _alpha = alpha;
		public float GetAlpha() => _alpha;
		public Color GetColor() => _color;
		public void SetColor(Color color) => _color = color;
		Color _color = Color.white;
	}

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }
	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
	}
	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 10f;
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static Material skybox { get; set; }
	}

	public sealed class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			var t = camera.transform; var pos = t.position; var fwd = t.forward;
			float n = camera.nearClipPlane, f = camera.farClipPlane;
			var corners = new[] { new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(0, 1, 1) }.Select(v => camera.ViewportToWorldPoint(v)).ToArray();
			Vector3 origin = camera.orthographic ? Vector3.zero : pos;
			Plane Side(Vector3 a, Vector3 b)
			{
				var normal = camera.orthographic ? Vector3.Cross(b - a, fwd).normalized : Vector3.Cross(b - origin, a - origin).normalized;
				var p = new Plane(normal, a);
				if (p.GetDistanceToPoint(pos + fwd * ((n + f) * 0.5f)) < 0) p = new Plane(-normal, a);
				return p;
			}
			return new[] { Side(corners[3], corners[0]), Side(corners[1], corners[2]), Side(corners[0], corners[1]), Side(corners[2], corners[3]), new Plane(fwd, pos + fwd * n), new Plane(-fwd, pos + fwd * f) };
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (var p in planes)
			{
				var n = p.normal; var e = bounds.extents;
				float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
				if (p.GetDistanceToPoint(bounds.center) < -r) return false;
			}
			return true;
		}
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
	public sealed class Graphics
	{
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
	}
	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
	}

	[Serializable]
	public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
	[Serializable]
	public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
	}

	public sealed class ParticleSystem : Component
	{
		bool _playing;
		float _time;
		public float duration { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public bool loop { get; set; } = true;
		public float time { get => _time; set => _time = value; }
		public bool isPlaying => _playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { _playing = true; if (withChildren) foreach (var p in Children()) p._playing = true; }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { _playing = false; if (withChildren) foreach (var p in Children()) p._playing = false; }
		public void Pause() => _playing = false;
		public void Clear() { }
		public void Simulate(float t, bool withChildren, bool restart) { _time = restart ? t : _time + t; if (withChildren) foreach (var p in Children()) p.Simulate(t, false, restart); }
		public void Simulate(float t) => Simulate(t, true, true);
		IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
	}
}
