/*
 * Builds and stores one decal mesh per decal view, cut from the car's body mesh. Init runs once to
 * produce the meshes. For each view it keeps the triangles of CarPaintExtended submeshes whose UV
 * v falls in that view's band. It then adds a shell from ShellBuilder, merges identical vertices
 * into an indexed mesh, and stores the result in compact serializable containers. At runtime,
 * OnEnable unpacks the containers, getMesh hands a view's mesh out, and OnDisable frees them
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;

[RequireComponent(typeof(MeshFilter))]
public class DecalMeshContainer : MonoBehaviour
{
	/// <summary>
	/// Plain vertex record used to collect unindexed triangle corners, three per triangle, before
	/// deduplication.
	/// </summary>
	private class Vertex {
		public Vector2 uv;
		public Vector3 position;
		public Vector3 normal;

		public Vertex(Vector2 uv, Vector3 position, Vector3 normal) {
			this.uv = uv;
			this.position = position;
			this.normal = normal;
		}
	}
	
	/// <summary>
	/// Orders vertices lexicographically by uv.x, uv.y, position x/y/z, then normal x/y/z, so equal
	/// vertices end up adjacent after sorting.
	/// </summary>
	private class VertexComparer : System.Collections.IComparer
	{
		public int Compare(System.Object lhsObj, System.Object rhsObj) {
			return compareVtx(lhsObj as Vertex, rhsObj as Vertex);
		}

		/// <summary>
		/// Uses exact float comparison, so two vertices count as one only if every component
		/// matches bit-for-bit in value.
		/// </summary>
		public int compareVtx(Vertex lhs, Vertex rhs) {
			if (lhs.uv.x < rhs.uv.x) {
				return -1;
			} else if (lhs.uv.x > rhs.uv.x) {
				return +1;
			} else if (lhs.uv.y < rhs.uv.y) {
				return -1;
			} else if (lhs.uv.y > rhs.uv.y) {
				return +1;
			} else if (lhs.position.x < rhs.position.x) {
				return -1;
			} else if (lhs.position.x > rhs.position.x) {
				return +1;
			} else if (lhs.position.y < rhs.position.y) {
				return -1;
			} else if (lhs.position.y > rhs.position.y) {
				return +1;
			} else if (lhs.position.z < rhs.position.z) {
				return -1;
			} else if (lhs.position.z > rhs.position.z) {
				return +1;
			} else if (lhs.normal.x < rhs.normal.x) {
				return -1;
			} else if (lhs.normal.x > rhs.normal.x) {
				return +1;
			} else if (lhs.normal.y < rhs.normal.y) {
				return -1;
			} else if (lhs.normal.y > rhs.normal.y) {
				return +1;
			} else if (lhs.normal.z < rhs.normal.z) {
				return -1;
			} else if (lhs.normal.z > rhs.normal.z) {
				return +1;
			} else {
				return 0;
			}
		}
	}
	
	[SerializeField] private MeshUtils.SerializableCompactMeshContainer[] _meshContainers;
	/// <summary>
	/// Offset handed to ShellBuilder when generating the shell around each view's mesh.
	/// </summary>
	private const float texelOffset = 1f / 256f; // box = 0..1, height = 16.

	/// <summary>
	/// Indexes the container array by the view's integer value; returns null when that view
	/// produced no triangles, and renames the mesh after this GameObject.
	/// </summary>
	public Mesh getMesh(DecalView view) {
		MeshUtils.SerializableCompactMeshContainer container = _meshContainers[(int)view];
		Mesh ret = (container != null) ? container.mesh : null;
		if (ret != null) {
			ret.name = "DecalMeshContainer_"+this.gameObject.name;
		}
		return ret;
	}

	/// <summary>
	/// Unpacks each serialized container so getMesh can return live meshes; views without a mesh
	/// are skipped.
	/// </summary>
	void OnEnable() {
		foreach (MeshUtils.SerializableCompactMeshContainer container in _meshContainers) {
			if (container != null) {
				container.deserialize();
			}
		}
	}

	/// <summary>
	/// Releases what OnEnable unpacked; pairs with OnEnable on every enable/disable cycle.
	/// </summary>
	void OnDisable() {
		foreach (MeshUtils.SerializableCompactMeshContainer container in _meshContainers) {
			if (container != null) {
				container.FreeResources();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds _meshContainers from the MeshFilter's shared mesh, replacing any previous contents;
	/// views with no matching triangles keep a null entry.
	/// </summary>
	public void Init() {	
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
		Mesh srcMesh = meshFilter.sharedMesh;
		Mesh[] meshes = new Mesh[CarCustomizationData.DecalViewCount];

		// decal view uv1 = [0..0.25]
		// decal view uv2 = [0.25 .. 0.75]
		// decal view uv3 = [0.75..1]
		float[] vMin = { 0f, 0.25f, 0.75f };
		// Three bands indexed by view number, so DecalViewCount above three would index past these
		// arrays.
		float[] vMax = { 0.25f, 0.75f, 1f };
		for (int i = 0; i < CarCustomizationData.DecalViewCount; ++i)
		{
			meshes[i] = null;
			List<Vertex> triList = new List<Vertex>();
			
			for (int materialIndex = 0; materialIndex < renderer.sharedMaterials.Length; ++materialIndex) {
				if (renderer.sharedMaterials[materialIndex] == null) continue;
				// Only submeshes whose shader name contains CarPaintExtended contribute triangles;
				// null material slots are skipped.
				if (!renderer.sharedMaterials[materialIndex].shader.name.Contains("CarPaintExtended")) continue;
				extractTriangles(triList, srcMesh, materialIndex, vMin[i], vMax[i]);
			}

			if (triList.Count == 0) {
				continue;
			}

			// First builds a flat mesh where vertex j is triangle corner j, purely as input for
			// ShellBuilder.
			Mesh mesh = new Mesh();
		
			Vector3[] vertices = new Vector3[triList.Count];
			Vector2[] texcoords = new Vector2[triList.Count];
			Vector3[] normals = new Vector3[triList.Count];
			int[] indices = new int[triList.Count];
			for (int j = 0; j < triList.Count; ++j) {
				vertices[j] = triList[j].position;
				texcoords[j] = triList[j].uv;
				normals[j] = triList[j].normal;
				indices[j] = j;
			}
		
			mesh.vertices = vertices;
		    mesh.uv = texcoords;
			mesh.normals = normals;
			mesh.SetTriangles(indices, 0);

			Mesh shellMesh = ShellBuilder.generateForMeshAndMaterialIndex(mesh, 0/* first material */, texelOffset);
			// triList still holds the source triangles, so the shell's triangles are appended
			// after them and both end up in the final mesh.
			extractTriangles(triList, shellMesh, 0/* first material */, -1f, 2f);

			Vertex[] uniqueVertexes;
		    // Collapses duplicate corners into shared vertices; remappedIndices has one entry per
		    // corner pointing into uniqueVertexes.
		    int[] remappedIndices = extractIndices(triList, out uniqueVertexes);
		
			meshes[i] = new Mesh();
			
			Vector3[] uniqueVertices = new Vector3[uniqueVertexes.Length];
			Vector2[] uniqueTexcoords = new Vector2[uniqueVertexes.Length];
			Vector3[] uniqueNormals = new Vector3[uniqueVertexes.Length];
			for (int j = 0; j < uniqueVertexes.Length; ++j) {
				uniqueVertices[j] = uniqueVertexes[j].position;
				uniqueTexcoords[j] = uniqueVertexes[j].uv;
				uniqueNormals[j] = uniqueVertexes[j].normal;
			}

			meshes[i].vertices = uniqueVertices;
			meshes[i].uv = uniqueTexcoords;
			meshes[i].normals = uniqueNormals;
			meshes[i].SetTriangles(remappedIndices, 0);
			meshes[i].Optimize();
		}

		// Array length equals DecalViewCount, so getMesh can index it directly by view.
		_meshContainers = new MeshUtils.SerializableCompactMeshContainer[meshes.Length];
		for (int i = 0; i < meshes.Length; ++i) {
			if (meshes[i] == null) {
				continue;
			}
			_meshContainers[i] = new MeshUtils.SerializableCompactMeshContainer(meshes[i], false);
		}
	}
	
	/// <summary>
	/// Appends the corners of every triangle in the given submesh whose three UV v values all lie
	/// in the half-open range [vMin, vMax). For example, a triangle with v values 0.1, 0.2 and 0.25
	/// is rejected for band [0, 0.25) but accepted for [0.25, 0.75) only if all three are at least
	/// 0.25.
	/// </summary>
	private static void extractTriangles(List<Vertex> triList, Mesh mesh, int materialIndex, float vMin, float vMax) {
		int[] triangles = mesh.GetTriangles(materialIndex);
		Vector2[] texcoords = mesh.uv;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		
		// A mesh without vertices contributes nothing.
		if (vertices.Length == 0) {
			return;
		}

		if (texcoords.Length == 0) {
			Debug.LogError("uv not found in mesh "+mesh.name);
		}

		if (normals.Length == 0) {
			Debug.LogError("normal not found in mesh "+mesh.name);
		}
		
		for (int i=0; i<triangles.Length; i+=3) {
			int i0 = triangles[i];
			int i1 = triangles[i+1];
			int i2 = triangles[i+2];
			if (texcoords[i0].y >= vMin && texcoords[i0].y < vMax && 
				texcoords[i1].y >= vMin && texcoords[i1].y < vMax && 
				texcoords[i2].y >= vMin && texcoords[i2].y < vMax) {
				triList.Add(new Vertex(texcoords[i0], vertices[i0], normals[i0]));
				triList.Add(new Vertex(texcoords[i1], vertices[i1], normals[i1]));
				triList.Add(new Vertex(texcoords[i2], vertices[i2], normals[i2]));
			}
		}
	}

    /// <summary>
    /// Sorts a copy of the corners, keeps one vertex per run of equal entries, then finds each
    /// original corner in the sorted unique array by binary search with the same comparer. Example:
    /// corners A, B, A sort to A, A, B, giving unique [A, B] and indices 0, 1, 0.
    /// </summary>
    private static int[] extractIndices(List<Vertex> srcVertices, out Vertex[] uniqueVertices) {
    	Vertex[] verList = srcVertices.ToArray();
    	VertexComparer comparer = new VertexComparer();
    	System.Array.Sort(verList, comparer);

		int i = 0;
		// Reads element 0 unconditionally, so the input must hold at least one vertex; Init only
		// calls this after a non-empty triList.
		Vertex curVertex = verList[0];
		List<Vertex> uniqueList = new List<Vertex>();
		uniqueList.Add(curVertex);
		for (i = 1; i < verList.Length; ++i) { 
			if (comparer.compareVtx(curVertex, verList[i]) != 0) {
				uniqueList.Add(verList[i]);
			}
			curVertex = verList[i];
		}

		int[] indices = new int[verList.Length];
		uniqueVertices = uniqueList.ToArray();
		for (i = 0; i < verList.Length; ++i) { 
			// Looks up srcVertices in original order, not the sorted copy, so the returned indices
			// follow the original triangle order.
			indices[i] = System.Array.BinarySearch(uniqueVertices, srcVertices[i], comparer);
		}

		return indices;
    }
}
