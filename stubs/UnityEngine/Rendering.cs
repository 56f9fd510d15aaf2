// Stand-in for UnityEngine's rendering data: Renderer, MeshRenderer, MeshFilter, LineRenderer, Mesh, Material, Shader, textures,
// Light, Graphics, Gizmos and GUI. Data holders only: nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum LightType { Directional = 1, Point = 2 }
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
	public enum TextureFormat { RGBA32 = 4 }
	public enum RenderTextureFormat { Default = 7 }

	public class Renderer : Component
	{
		Material[] _sharedMaterials = new Material[0];
		bool _instanced;

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
			set { if (_sharedMaterials.Length == 0) _sharedMaterials = new Material[1]; _sharedMaterials[0] = value; _instanced = false; }
		}
		/// <summary>As in the engine: the first access gives this renderer its own copies of the shared materials.</summary>
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; _instanced = true; }
		}
		void Instance()
		{
			if (_instanced) return;
			for (int i = 0; i < _sharedMaterials.Length; i++)
				if (_sharedMaterials[i] != null) _sharedMaterials[i] = new Material(_sharedMaterials[i]);
			_instanced = true;
		}
		internal override void OnCopied() { _instanced = false; }

		/// <summary>World-space box of the object's mesh (or a unit box when there is none).</summary>
		public Bounds bounds
		{
			get
			{
				var mf = GetComponent<MeshFilter>();
				Mesh mesh = mf != null ? mf.sharedMesh : (this as SkinnedMeshRenderer)?.sharedMesh;
				var lb = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				var m = transform.localToWorldMatrix;
				var b = new Bounds(m.MultiplyPoint3x4(lb.center), Vector3.zero);
				var e = lb.extents;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }

	public sealed class MeshFilter : Component
	{
		Mesh _mesh;
		bool _instanced;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _instanced = false; } }
		/// <summary>As in the engine: the first access gives this filter its own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			// This clone keeps the shared mesh's name, whereas Unity gives the copy it makes an "
			// Instance" suffix.
			get { if (!_instanced && _mesh != null) { _mesh = (Mesh)_mesh.CloneAsset(); _instanced = true; } else if (_mesh == null) { _mesh = new Mesh(); _instanced = true; } return _mesh; }
			set { _mesh = value; _instanced = true; }
		}
		internal override void OnCopied() { _instanced = false; }
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public int positionCount { get { return _positions.Length; } set { Array.Resize(ref _positions, Math.Max(0, value)); } }
		/// <summary>
		/// An index outside positionCount throws IndexOutOfRangeException here, where Unity logs an
		/// error instead.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		internal override void OnCopied() { base.OnCopied(); _positions = (Vector3[])_positions.Clone(); }
	}

	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
		int[] _triangles = new int[0];
		Color[] _colors = new Color[0];
		Vector2[] _uv = new Vector2[0], _uv2 = new Vector2[0];

		public Mesh() { name = ""; }
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public int vertexCount { get { return _vertices.Length; } }
		/// <summary>
		/// Setting triangles leaves bounds as they were, while Unity recalculates bounds when
		/// triangles are assigned. Here, call RecalculateBounds after changing the mesh.
		/// </summary>
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = value != null ? (int[])value.Clone() : new int[0]; } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(_vertices[0], Vector3.zero);
			foreach (var v in _vertices) b.Encapsulate(v);
			bounds = b;
		}
		internal override Object CloneAsset()
		{
			var m = (Mesh)base.CloneAsset();
			m._vertices = (Vector3[])_vertices.Clone(); m._normals = (Vector3[])_normals.Clone(); m._triangles = (int[])_triangles.Clone();
			m._colors = (Color[])_colors.Clone(); m._uv = (Vector2[])_uv.Clone(); m._uv2 = (Vector2[])_uv2.Clone();
			return m;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }
		/// <summary>
		/// Always true here, whatever the hardware, unlike Unity.
		/// </summary>
		public bool isSupported { get { return true; } }

		/// <summary>The shader of that name (one object per name).</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Any name gives a shader, made on first request and kept per name. Unity returns null
			// for a shader it cannot find.
			if (!_byName.TryGetValue(name, out var s) || !Alive(s)) _byName[name] = s = new Shader(name);
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> _props = new Dictionary<string, object>();
		HashSet<string> _keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			_props = new Dictionary<string, object>(source._props);
			_keywords = new HashSet<string>(source._keywords);
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string n, T def) { return _props.TryGetValue(n, out var v) && v is T t ? t : def; }
		/// <summary>
		/// Counts any name that was set, plus _Color and _MainTex, without looking at the shader,
		/// which is what Unity consults.
		/// </summary>
		public bool HasProperty(string n) { return _props.ContainsKey(n) || n == "_Color" || n == "_MainTex"; }
		public void SetColor(string n, Color v) { _props[n] = v; }
		public Color GetColor(string n) { return Get(n, n == "_Color" ? Color.white : Color.clear); }
		public void SetFloat(string n, float v) { _props[n] = v; }
		public void SetInt(string n, int v) { _props[n] = (float)v; }
		public void SetTexture(string n, Texture v) { _props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		internal override Object CloneAsset() { return new Material(this); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// mipChain is ignored, and no mip levels exist.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width; this.height = height; format = textureFormat;
			_pixels = new Color[Math.Max(0, width * height)];
		}
		public TextureFormat format { get; private set; }
		internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t._pixels = (Color[])_pixels.Clone(); return t; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		/// <summary>
		/// Always makes a new texture; Unity reuses released temporaries from a pool, and
		/// ReleaseTemporary below does nothing here.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float shadowStrength { get; set; } = 1f;
		public LightRenderMode renderMode { get; set; }
		public int cullingMask { get; set; } = -1;
	}

	/// <summary>Draws nothing: Blit copies no pixels.</summary>
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	/// <summary>Editor gizmos: no-ops.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>Immediate-mode GUI: no-ops (nothing is drawn, nothing is clicked).</summary>
	public static class GUI
	{
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
