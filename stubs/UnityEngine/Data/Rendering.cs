// Stand-in for the Unity engine: rendering data holders (Shader, Material, Mesh, renderers, lights, Graphics/GL as no-ops, LayerMask)
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Materials and meshes store what is set and hand it back, and nothing is drawn. Shader.Find
	/// makes a shader for any name, unlike Unity, which returns null when no shader has that name.
	/// </summary>
	public class Shader : Object
	{
		static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_globals[propertyName] = tex; }
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_globals[propertyName] = mat; }
		public static void SetGlobalFloat(string propertyName, float value) { s_globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_globals[propertyName] = vec; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Matrix4x4> m_matrices = new Dictionary<string, Matrix4x4>();
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Shader shader { get; set; }

		Material() : this(Shader.Find("Diffuse")) { } // a blank material asset has Unity's default shader
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
			m_matrices = new Dictionary<string, Matrix4x4>(source.m_matrices);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return m_offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; } set { m_offsets["_MainTex"] = value; } }

		/// <summary>
		/// True only for properties set on this material, unlike Unity, which asks the shader, so a
		/// property the shader declares but that was never set reads false here.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			return m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName)
				|| m_vectors.ContainsKey(propertyName) || m_matrices.ContainsKey(propertyName);
		}
		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return m_colors.TryGetValue(propertyName, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return m_floats.TryGetValue(propertyName, out float f) ? f : 0f; }
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return m_textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetVector(string propertyName, Vector4 vector) { m_vectors[propertyName] = vector; }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_matrices[propertyName] = matrix; }
		/// <summary>
		/// Always true here, since no pass is bound.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Mesh : Object
	{
		List<int[]> m_submeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
		public int subMeshCount { get { return m_submeshes.Count; } set { while (m_submeshes.Count < value) m_submeshes.Add(new int[0]); m_submeshes.RemoveRange(value, m_submeshes.Count - value); } }
		public int[] triangles { get { return m_submeshes.SelectMany(s => s).ToArray(); } set { m_submeshes = new List<int[]> { (int[])value.Clone() }; RecalculateBounds(); } }

		public int[] GetTriangles(int submesh) { return (int[])m_submeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= subMeshCount) subMeshCount = submesh + 1;
			m_submeshes[submesh] = (int[])triangles.Clone();
			RecalculateBounds();
		}
		public void RecalculateBounds()
		{
			var b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		bool[] m_instanced = new bool[0];

		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); m_instanced = new bool[value.Length]; }
		}
		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) sharedMaterials = new[] { value }; else { m_materials[0] = value; m_instanced[0] = false; } }
		}
		// As Unity does, material(s) hands back this renderer's own copies, made on first use.
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++)
					if (!m_instanced[i] && m_materials[i] != null)
					{
						m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
						m_instanced[i] = true;
					}
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; }
		}
		public Material material
		{
			get { return m_materials.Length > 0 ? materials[0] : null; }
			set { sharedMaterial = value; }
		}
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = f.sharedMesh.bounds;
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
	}

	// Nothing is drawn: the calls are accepted and leave no trace.
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
		public static void InvalidateState() { }
	}

	// Layers are project settings: the built-in ones, and each other name gets the next free user layer (8..31) when first asked.
	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		/// <summary>
		/// An unknown name gets a new user layer while fewer than 32 exist, unlike Unity, which
		/// returns -1 for any name not in the project settings. Once all 32 are taken, an unknown
		/// name gives -1.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			if (!s_names.Contains(layerName) && s_names.Count < 32) s_names.Add(layerName);
			return s_names.IndexOf(layerName);
		}
	}
}

// The game imports this namespace without naming anything from it.
namespace UnityEngine.Rendering
{
	public enum CullMode { Off, Front, Back }
}
