using UnityEngine;

// Renders the painted parts of a car into a paint map (in texture space), with the decals precomputed for a paint session
// on top. A DI service: its material comes from the core shaders, so BundleDownloadManager drops it when new bundles arrive.
public class StaticPaintMapBuilder : InjectTarget
{
	[Inject]
	private CarAssetManager _carAssetManager;

	private readonly Material _material;

	public StaticPaintMapBuilder()
	{
		_material = _carAssetManager.CreateMaterial("Decal/StaticPaintMap");
	}

	public void applyForAllParts(RenderTexture paintMap, GameObject gameObject)
	{
		applyForMeshRenderers(paintMap, gameObject.GetComponentsInChildren<MeshRenderer>());
	}

	public void beginPaint(Texture precomputedDecals)
	{
		MaterialUtils.setTexture("_decalTexture", precomputedDecals, _material);
	}

	public void applyForMeshRenderers(RenderTexture paintMap, MeshRenderer[] meshRenderers)
	{
		FullScreenRenderer.setRT(paintMap);
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			MeshFilter meshFilter = meshRenderer.GetComponent<MeshFilter>();
			if (meshFilter == null || meshFilter.sharedMesh == null)
				continue;
			_material.color = meshRenderer.sharedMaterial != null ? meshRenderer.sharedMaterial.color : Color.white;
			_material.SetPass(0);
			Graphics.DrawMeshNow(meshFilter.sharedMesh, meshRenderer.transform.localToWorldMatrix);
		}
		FullScreenRenderer.setRT(null);
	}

	public void endPaint()
	{
		MaterialUtils.setTexture("_decalTexture", null, _material);
	}
}
