using System;
using UnityEngine;

public static class MeshUtils
{
	// A mesh kept as plain arrays, which serialize with the component that holds them; the Mesh is rebuilt from them while in use.
	[Serializable]
	public class SerializableCompactMeshContainer
	{
		[SerializeField] private Vector3[] _vertices;
		[SerializeField] private Vector3[] _normals;
		[SerializeField] private Vector2[] _uv;
		[SerializeField] private int[] _triangles;
		[NonSerialized] private Mesh _mesh;

		public SerializableCompactMeshContainer(Mesh mesh, bool keepMesh)
		{
			_vertices = mesh.vertices;
			_normals = mesh.normals;
			_uv = mesh.uv;
			_triangles = mesh.GetTriangles(0);
			if (keepMesh) {
				_mesh = mesh;
			}
		}

		// Ready from load on, as a serialized mesh is (DecalMapBuilder reads it in the car's Awake, before the holder's OnEnable).
		public Mesh mesh {
			get { deserialize(); return _mesh; }
		}

		public void deserialize() {
			if (_mesh != null) {
				return;
			}
			_mesh = new Mesh();
			_mesh.vertices = _vertices;
			_mesh.normals = _normals;
			_mesh.uv = _uv;
			_mesh.SetTriangles(_triangles, 0);
		}

		public void FreeResources() {
			if (_mesh != null) {
				UnityEngine.Object.Destroy(_mesh);
				_mesh = null;
			}
		}
	}
}
