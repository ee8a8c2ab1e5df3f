using UnityEngine;

// Holds the shell strips ShellBuilder makes along a part's UV seams (drawn into the paint map against texture bleeding); the mesh exists while the component is enabled.
[RequireComponent(typeof(MeshFilter))]
public class ShellMeshContainer : MonoBehaviour {
  [SerializeField] private MeshUtils.SerializableCompactMeshContainer _meshContainer;

  public Mesh mesh {
    get { return _meshContainer != null ? _meshContainer.mesh : null; }
  }

  void OnEnable() {
    if (_meshContainer != null) {
      _meshContainer.deserialize();
    }
  }

  void OnDisable() {
    if (_meshContainer != null) {
      _meshContainer.FreeResources();
    }
  }
}
