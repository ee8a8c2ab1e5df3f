/*
 * Gives one car its own editable materials so that paint, window tint, decals and rims can change
 * per car without touching the material assets. Init walks the car hierarchy to find the wheel
 * locators and to sort CarPaintExtended materials and their renderers into per-PaintDetail
 * buckets, and it records every renderer's original materials in serialized fields. Awake reads
 * those fields, builds a shared-to-copied material map and swaps every renderer onto the copies.
 * The public apply methods then write only into the copies, and each one calls
 * updateMaterialParameters to recompute derived shader values. applyAll owns the dynamic paint
 * map, which is rebuilt on each call and destroyed in OnDisable; beginPaint/endPaint and
 * beginDecalEdit/endDecalEdit bracket edit sessions and free their temporary textures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using UnityEngine.Rendering;

public class CarCustomizationApplier : MonoBehaviour 
{
	/// <summary>
	/// One bucket per PaintDetail; Init fills sharedMaterials and meshRenderers, and
	/// InitCopiedMaterials fills copiedMaterials index for index with sharedMaterials.
	/// </summary>
	[Serializable]
	class PaintData 
	{
		public Material[] copiedMaterials;
		public Material[] sharedMaterials;
		public MeshRenderer[] meshRenderers;
	}

	/// <summary>
	/// Keeps a renderer's original materials, so Awake can still map them to copies after the
	/// renderer itself has been switched over.
	/// </summary>
	[Serializable]
	class MeshRendererWrapper
	{
		public MeshRenderer meshRenderer;
		public Material[] sharedMaterials;
	}

	[SerializeField]
	public Transform _locatorWheelFL;

	[SerializeField]
	public  Transform _locatorWheelFR;

	[SerializeField]
	private Transform _locatorWheelRL;

	[SerializeField]
	private Transform _locatorWheelRR;

	/// <summary>
	/// Distinct materials across all recorded renderers, serialized so Init's result is still there
	/// when Awake builds the copies.
	/// </summary>
	[SerializeField, HideInInspector]
	private Material[] _uniqueSharedMaterials;

	[SerializeField, HideInInspector]
	private MeshRendererWrapper[] _meshRendererWrappers;

	/// <summary>
	/// Set during collection to the last non-null material whose name contains "Window"; applyTint
	/// needs it to be non-null.
	/// </summary>
	[SerializeField]
	Material _sharedWindowMaterial;

	[SerializeField]
	Material _copiedWindowMaterial;

	/// <summary>
	/// Indexed by (int)PaintDetail, so its length must equal CarCustomizationData.PaintDetailCount.
	/// </summary>
	[SerializeField]
	private PaintData[] _paintData = new PaintData[CarCustomizationData.PaintDetailCount];

	/// <summary>
	/// Rim copies are rebuilt on each applyRims call for custom rims and set to null for stock
	/// rims.
	/// </summary>
	Material[] _copiedRimsMaterials;
	Material[] _sharedRimsMaterials;
    Dictionary<Material, Material> _sharedToCopiedRimsMaterials;

	[HideInInspector]
	[SerializeField]
	Texture _ambientOcclusionMap;

	[Inject]
	CarAssetManager carAssetManager;

	[Inject]
	StaticPaintMapBuilder staticPaintMapBuilder;

	[Inject]
	PurchaseManager _purchaseManager;

	[Inject]
    EVTELIX.Settings settings;

	/// <summary>
	/// Two-way map between asset and per-car material; when a material is kept as-is, it maps to
	/// itself in both directions.
	/// </summary>
	private Dictionary<Material, Material> _sharedToCopied = new Dictionary<Material, Material>();
	private Dictionary<Material, Material> _copiedToShared = new Dictionary<Material, Material>();

	DecalMapBuilder _decalMapBuilder;

	RenderTexture _dynamicPaintMap;
	RenderTexture _staticPaintMap;

	Texture _precomputedDecalTexture;

	/// <summary>
	/// Only changes how applyTint builds the window colour.
	/// </summary>
	bool _isRaceMode;

	/// <summary>
	/// Awake reads _paintData, _meshRendererWrappers and _uniqueSharedMaterials, so Init must have
	/// filled them beforehand. Each wheel locator must exist, because findRecursively returns null
	/// and the Find calls below would then throw.
	/// </summary>
	public void Init()
	{
		_locatorWheelFL = findRecursively(gameObject.transform, "wheel_fl");
		_locatorWheelFR = findRecursively(gameObject.transform, "wheel_fr");
		_locatorWheelRL = findRecursively(gameObject.transform, "wheel_rl");
		_locatorWheelRR = findRecursively(gameObject.transform, "wheel_rr");

		// Makes sure an empty rim holder exists under each locator, because applyRims and
		// RemoveRimFrom look it up by this exact name.
		if (_locatorWheelFL.Find("rimfl") == null)
			MakeChild("rimfl", _locatorWheelFL);
		if (_locatorWheelFR.Find("rimfr") == null)
			MakeChild("rimfr", _locatorWheelFR);
		if (_locatorWheelRL.Find("rimrl") == null)
			MakeChild("rimrl", _locatorWheelRL);
		if (_locatorWheelRR.Find("rimrr") == null)
			MakeChild("rimrr", _locatorWheelRR);

		List<Material>[] tempPaintMaterialsArray = new List<Material>[_paintData.Length];
		List<MeshRenderer>[] tempPaintMeshRenderersArray = new List<MeshRenderer>[_paintData.Length];
		for (int i = 0; i < CarCustomizationData.PaintDetailCount; ++i)
		{
			tempPaintMaterialsArray[i] = new List<Material>();
			tempPaintMeshRenderersArray[i] = new List<MeshRenderer>();
		}
		
		// The walk starts at the root with detail ALL and painting allowed; children inherit
		// whatever their ancestors set.
		collectDataRecursively(tempPaintMaterialsArray, tempPaintMeshRenderersArray, gameObject, PaintDetail.ALL, false);
		
		for (int i = 0; i < CarCustomizationData.PaintDetailCount; ++i)
		{
			int size = tempPaintMaterialsArray[i].Count;
			_paintData[i] = new PaintData();
			_paintData[i].sharedMaterials = new Material[size];
			for (int j = 0; j < size; ++j)
			{
				_paintData[i].sharedMaterials[j] = tempPaintMaterialsArray[i][j];
			}
			
			_paintData[i].meshRenderers = new MeshRenderer[tempPaintMeshRenderersArray[i].Count];
			for (int j = 0; j < tempPaintMeshRenderersArray[i].Count; ++j)
			{
				_paintData[i].meshRenderers[j] = tempPaintMeshRenderersArray[i][j];
			}
		}

		// With no argument, GetComponentsInChildren skips inactive objects, so renderers on
		// inactive objects get no wrapper and never receive copies.
		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		_meshRendererWrappers = new MeshRendererWrapper[meshRenderers.Length];
		var setUniqueSharedMaterials = new HashSet<Material>();
		for (int i = 0; i < meshRenderers.Length; ++i)
		{
			_meshRendererWrappers[i] = new MeshRendererWrapper();
			_meshRendererWrappers[i].meshRenderer = meshRenderers[i];
			_meshRendererWrappers[i].sharedMaterials = meshRenderers[i].sharedMaterials;
			foreach (var sharedMaterial in _meshRendererWrappers[i].sharedMaterials)
			{
				setUniqueSharedMaterials.Add(sharedMaterial);
			}
		}
		// The HashSet removes duplicates across renderers; the resulting array order is not
		// meaningful.
		_uniqueSharedMaterials = new Material[setUniqueSharedMaterials.Count];
		setUniqueSharedMaterials.CopyTo(_uniqueSharedMaterials);
	}

	/// <summary>
	/// A new material instance is made only for CarPaintExtended shaders, the window material, or
	/// any material in the editor; other materials map to themselves, so in a player changes to
	/// them reach the shared asset. Dictionary.Add throws on a repeated key, so this must run only
	/// once per component.
	/// </summary>
	private void CreateMaterialCopies()
	{
		foreach (Material sharedMaterial in _uniqueSharedMaterials)
		{
			if (sharedMaterial != null)
			{
				Material copiedMaterial;
				if (sharedMaterial.shader.name.Contains("CarPaintExtended") ||
					Application.isEditor ||
					sharedMaterial == _sharedWindowMaterial)
				{
					copiedMaterial = new Material(sharedMaterial);
				}
				else
				{
					copiedMaterial = sharedMaterial;
				}
				_sharedToCopied.Add(sharedMaterial, copiedMaterial);
				_copiedToShared.Add(copiedMaterial, sharedMaterial);

				if (sharedMaterial == _sharedWindowMaterial)
				{
					_copiedWindowMaterial = copiedMaterial;
				}
			}
		}
	}

	/// <summary>
	/// A shared material missing from the map leaves null in its copy slot, because TryGetValue
	/// writes default on a miss.
	/// </summary>
	private void InitCopiedMaterials()
	{
		foreach (PaintData paintData in _paintData)
		{
			paintData.copiedMaterials = new Material[paintData.sharedMaterials.Length];
			for (int i = 0; i < paintData.sharedMaterials.Length; ++i)
			{
				Material shared = paintData.sharedMaterials[i];
				if (shared != null)
				{
					_sharedToCopied.TryGetValue(shared, out paintData.copiedMaterials[i]);
				}
				else
				{
					paintData.copiedMaterials[i] = null;
				}
			}
		}
	}

	/// <summary>
	/// Each recorded renderer gets a new array built from its remembered originals; slots with no
	/// mapping become null.
	/// </summary>
	private void ReplaceMaterialsWithCopiedOnes()
	{
		foreach (MeshRendererWrapper meshRendererWrapper in _meshRendererWrappers)
		{
			if (meshRendererWrapper.meshRenderer != null)
			{
				Material[] copiedMaterials = new Material[meshRendererWrapper.sharedMaterials.Length];
				for (int i = 0; i < copiedMaterials.Length; ++i)
				{
					Material shared = meshRendererWrapper.sharedMaterials[i];
					if (shared != null)
					{
						_sharedToCopied.TryGetValue(shared, out copiedMaterials[i]);
					}
					else
					{
						copiedMaterials[i] = null;
					}
				}
				meshRendererWrapper.meshRenderer.sharedMaterials = copiedMaterials;
			}
		}
	}

	/// <summary>
	/// Dependencies are injected before anything else runs. Copies must exist before the next two
	/// steps, which only look materials up in _sharedToCopied.
	/// </summary>
	private void Awake()
	{
		DependencyInjector.Inject(this);

		_decalMapBuilder = new DecalMapBuilder(gameObject);

		CreateMaterialCopies();
		InitCopiedMaterials();
		ReplaceMaterialsWithCopiedOnes();
	}

	/// <summary>
	/// Frees the render texture that applyAll created; the next applyAll call makes a new one.
	/// </summary>
	private void OnDisable()
	{
		CleanupDynamicPaintMap();
	}
	public void setRaceMode()
	{
		_isRaceMode = true;
	}

	/// <summary>
	/// After this, _decalMapBuilder is null, so none of the paint-map or decal methods that use it
	/// may be called again.
	/// </summary>
	public void UnloadResources()
	{
		if (_ambientOcclusionMap != null)
		{
			Resources.UnloadAsset(_ambientOcclusionMap);
		}

		_decalMapBuilder = null;

		ShellMeshContainer[] shellMeshContainers = GetComponentsInChildren<ShellMeshContainer>();
		foreach (ShellMeshContainer shellMeshContainer in shellMeshContainers)
		{
			Destroy(shellMeshContainer);
		}

		DecalMeshContainer[] decalMeshContainers = GetComponentsInChildren<DecalMeshContainer>();
		foreach (DecalMeshContainer decalMeshContainer in decalMeshContainers)
		{
			Destroy(decalMeshContainer);
		}
	}

	
	/// <summary>
	/// Order of precedence: an enabled ALL paint, then an enabled stock paint, otherwise a reset of
	/// every ALL copy to its asset's values.
	/// </summary>
	private void ApplyPaintAll(CarCustomizationData customizationData)
	{
		if (!customizationData.paint[(int) PaintDetail.ALL].IsDisabled())
		{
			ApplyPaint(PaintDetail.ALL, customizationData.paint[(int) PaintDetail.ALL]);
		}
		else if (customizationData.stockPaintId != null && customizationData.stockPaintInfo != null && !customizationData.stockPaintInfo.IsDisabled())
		{
			ApplyPaint(PaintDetail.ALL, customizationData.stockPaintInfo);
		}
		else
		{
			Material[] copiedMaterials = _paintData[(int) PaintDetail.ALL].copiedMaterials;
			Material[] materials = _paintData[(int) PaintDetail.ALL].sharedMaterials;
			for (var i = 0; i < copiedMaterials.Length; ++i)
			{
				// Copies parameters from the untouched asset back onto the copy, which undoes any
				// paint applied earlier.
				copyCarPaintExtended( materials[i], copiedMaterials[i]);
			}
		}
	}

	
	/// <summary>
	/// A null or disabled paintInfo leaves the copies as they are; unlike applyPaint, it does not
	/// reset them.
	/// </summary>
	private void ApplyPaint(PaintDetail detail, CarCustomizationData.PaintInfo paintInfo)
	{
		if (paintInfo != null && !paintInfo.IsDisabled())
		{
			Material material = carAssetManager.CreateMaterial(paintInfo.FinishType, paintInfo.Color);
			foreach (Material copiedMaterial in _paintData[(int) detail].copiedMaterials)
			{
				copyCarPaintExtended(material, copiedMaterial);
			}
		}
	}

	/// <summary>
	/// ALL is applied first and each part afterwards. Part materials are also listed under ALL, so
	/// a part colour overrides the ALL colour on the materials they share.
	/// </summary>
	public void ApplyAllPaint(CarCustomizationData customizationData)
	{
		ApplyPaintAll(customizationData);
		for (int i = 0; i < customizationData.paint.Length; ++i)
		{
			if (i == (int) PaintDetail.ALL)
			{
				continue;
			}

			ApplyPaint((PaintDetail) i, customizationData.paint[i]);
		}
	}

	private void applyAdreno3xxWorkaround()
	{
		// Dummy render to work around an Adreno 3xx driver issue with the very first texture update
		RenderTexture renderTexture = new RenderTexture(1, 1, 0, RenderTextureFormat.ARGB32);
		// A 1x1 target is created, cleared and destroyed on every call.
		FullScreenRenderer.setRT(renderTexture);
		GL.Clear(clearDepth: false, clearColor: true, backgroundColor: Color.white);
		renderTexture.DiscardContents();
		FullScreenRenderer.setRT(null);
		Destroy(renderTexture);
	}

	/// <summary>
	/// Frees the previous paint map first, so repeated calls do not pile up render textures. Then
	/// it sets paint parameters, renders static parts and then decals into a new map, points every
	/// car material at that map, and finally applies tint and rims.
	/// </summary>
	public void applyAll(CarCustomizationData carCustomizationData)
	{
		CleanupDynamicPaintMap();

		ApplyAllPaint(carCustomizationData);
		_dynamicPaintMap =
			new RenderTexture(QualityManager.paintMapSize, QualityManager.paintMapSize, 0, RenderTextureFormat.ARGB32);
		_dynamicPaintMap.name = "DynamicPaintMap_" + gameObject.name;
		_dynamicPaintMap.filterMode = FilterMode.Trilinear;
		_dynamicPaintMap.wrapMode = TextureWrapMode.Clamp;
		_dynamicPaintMap.anisoLevel = 2;

		// Static parts are drawn first so that the decals drawn next land on top of them.
		staticPaintMapBuilder.applyForAllParts(_dynamicPaintMap, gameObject);

		_decalMapBuilder.applyForAllViews(_dynamicPaintMap, carCustomizationData, _ambientOcclusionMap, false);

		// Every value in _sharedToCopied is a key here, including materials kept as-is, so those
		// get updated too.
		var materials = new Material[_copiedToShared.Keys.Count];
		_copiedToShared.Keys.CopyTo(materials, 0);

		updateMaterialParameters(materials, _dynamicPaintMap);

		applyTint(carCustomizationData.tint);

		applyRims(carCustomizationData);
	}

	/// <summary>
	/// Returns early and keeps the current rims when the player's current car has its rims locked.
	/// Otherwise it removes any existing custom rims and, for a non-empty AssetName, puts a fresh
	/// set of tinted material copies on four new rim instances. Stock rim objects are shown only
	/// when no custom rim is used.
	/// </summary>
	public void applyRims(CarCustomizationData carCustomizationData)
	{
        if (settings.Profile.PlayerCars.CurrentCar.RimsLocked)
        {
            return;
        }
        RemoveRimFrom("rimfr", _locatorWheelFR);
        RemoveRimFrom("rimfl", _locatorWheelFL);
        RemoveRimFrom("rimrr", _locatorWheelRR);
        RemoveRimFrom("rimrl", _locatorWheelRL);

		var rimColor = Color.white;
		// White is only a default; it is applied to the copies only when the rims data has its
		// colour set.
		if (carCustomizationData.rims != null && carCustomizationData.rims.__isset.color)
		{
			rimColor = CarCustomizationData.ToColor(carCustomizationData.rims.Color);
		}
        bool stock = carCustomizationData.GetRimsInfo() == null || string.IsNullOrEmpty(carCustomizationData.GetRimsInfo().AssetName);
        if (!stock)
		{
			CarRim carRim = carAssetManager.GetRim(carCustomizationData.GetRimsInfo().AssetName);
			var setRimsMaterials = new HashSet<Material>();
			// This temporary instance exists only to list the rim's materials and is destroyed
			// right after.
			GameObject instantiated = Instantiate(carRim.geometry) as GameObject;
			MeshRenderer[] meshRenderers = instantiated.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				Material[] sharedMaterials = meshRenderer.sharedMaterials;

				foreach (var sharedMaterial in sharedMaterials)
				{
					setRimsMaterials.Add(sharedMaterial);
				}
			}
			Destroy(instantiated);

            _sharedToCopiedRimsMaterials = new Dictionary<Material, Material>();

			_sharedRimsMaterials = new Material[setRimsMaterials.Count];
			setRimsMaterials.CopyTo(_sharedRimsMaterials);
			_copiedRimsMaterials = new Material[setRimsMaterials.Count];
			for (int i = 0; i < _copiedRimsMaterials.Length; ++i)
			{
				_copiedRimsMaterials[i] = new Material(_sharedRimsMaterials[i]);
				_sharedToCopiedRimsMaterials.Add(_sharedRimsMaterials[i], _copiedRimsMaterials[i]);
				if (carCustomizationData.rims != null && carCustomizationData.rims.__isset.color)
				{
					// Without a set colour, the copies keep the colour from the rim asset.
					_copiedRimsMaterials[i].SetColor("_Color", rimColor);
				}
			}

			// Each holder must exist, which Init ensures; every rim shares the same set of
			// material copies.
			createRim(carRim, _locatorWheelFR.FindChild("rimfr"));
            createRim(carRim, _locatorWheelRL.FindChild("rimrl"));
            createRim(carRim, _locatorWheelFL.FindChild("rimfl"));
            createRim(carRim, _locatorWheelRR.FindChild("rimrr"));

			// Rims get no paint map, so CarPaintExtended rim materials have _PaintMap set to null.
			updateMaterialParameters(_copiedRimsMaterials, null);
		}
		else
		{
			_copiedRimsMaterials = null;
			_sharedRimsMaterials = null;
			_sharedToCopiedRimsMaterials = null;
		}

        // Not every car has stock rim objects, so each one is toggled only if it is found.
        if (_locatorWheelFL.FindChild("rimfl_stock") != null)
        {
            _locatorWheelFL.FindChild("rimfl_stock").gameObject.SetActive(stock);
        }
        if (_locatorWheelFR.FindChild("rimfr_stock") != null)
        {
            _locatorWheelFR.FindChild("rimfr_stock").gameObject.SetActive(stock);
        }
        if (_locatorWheelRL.FindChild("rimrl_stock") != null)
        {
            _locatorWheelRL.FindChild("rimrl_stock").gameObject.SetActive(stock);
        }
        if (_locatorWheelRR.FindChild("rimrr_stock") != null)
        {
            _locatorWheelRR.FindChild("rimrr_stock").gameObject.SetActive(stock);
        }
	}

	/// <summary>
	/// A null tint leaves the window unchanged; Stock restores the asset colour. A custom tint
	/// keeps the asset's alpha. In race mode the whole colour, alpha included, is multiplied by
	/// that alpha: tint (0.2, 0.4, 0.6) with alpha 0.5 becomes (0.1, 0.2, 0.3, 0.25).
	/// </summary>
	public void applyTint(CarCustomizationData.Tint tintInfo)
	{
		if (tintInfo == null)
		{
			return;
		}

		if (tintInfo.Stock)
		{
			_copiedWindowMaterial.color = _sharedWindowMaterial.color;
		}
		else
		{
			var alpha = _sharedWindowMaterial.color.a;

			var tintColor = tintInfo.Color;
			tintColor.a = alpha;

			if (_isRaceMode)
			{
				tintColor *= tintColor.a;
			}

			_copiedWindowMaterial.color = tintColor;
		}

		updateMaterialParameters(new[] { _copiedWindowMaterial }, null);
	}

	/// <summary>
	/// The precomputed texture lives until endPaint destroys it, so each beginPaint call needs a
	/// matching endPaint call.
	/// </summary>
	public void beginPaint(CarCustomizationData customizationData)
	{
		_precomputedDecalTexture = _decalMapBuilder.precomputeForAllViews(customizationData, _ambientOcclusionMap);

        staticPaintMapBuilder.beginPaint(_precomputedDecalTexture);
	}

    /// <summary>
    /// detail must have a value, or .Value throws. A null or disabled paintInfo resets this part to
    /// its asset values. Only this bucket's copies and its renderers' areas of the paint map are
    /// redrawn, and that map is the one applyAll created.
    /// </summary>
    public void applyPaint(PaintDetail? detail, CarCustomizationData.PaintInfo paintInfo)
	{
        Material[] copiedMaterials = _paintData[(int) detail.Value].copiedMaterials;
        Material[] materials = _paintData[(int) detail.Value].sharedMaterials;

		if (paintInfo == null || paintInfo.IsDisabled())
		{
			for (var i = 0; i < copiedMaterials.Length; ++i)
			{
				copyCarPaintExtended( materials[i], copiedMaterials[i]);
			}
		}
		else
		{
			Material material = carAssetManager.CreateMaterial(paintInfo.FinishType, paintInfo.Color);
			for (var i = 0; i < copiedMaterials.Length; ++i)
			{
				copyCarPaintExtended( material, copiedMaterials[i]);
			}
		}

		updateMaterialParameters(copiedMaterials, _dynamicPaintMap);

        staticPaintMapBuilder.applyForMeshRenderers(_dynamicPaintMap, _paintData[(int) detail.Value].meshRenderers);
	}

    /// <summary>
    /// True when the part has at least one paintable material.
    /// </summary>
    public bool CheckParts(PaintDetail detail)
    {
        return _paintData[(int)detail].sharedMaterials.Length > 0;
    }
    
    public void endPaint()
    {
        staticPaintMapBuilder.endPaint();

        if (_precomputedDecalTexture != null)
        {
            Destroy(_precomputedDecalTexture);
            _precomputedDecalTexture = null;
        }
    }

	/// <summary>
	/// Builds a separate point-filtered map of the static parts for the decal editor; endDecalEdit
	/// destroys it.
	/// </summary>
	public void beginDecalEdit()
	{
		_staticPaintMap = new RenderTexture(QualityManager.paintMapSize, QualityManager.paintMapSize, 0,
			RenderTextureFormat.ARGB32);
		_staticPaintMap.name = "StaticPaintMap_" + gameObject.name;
		_staticPaintMap.filterMode = FilterMode.Point;
		_staticPaintMap.wrapMode = TextureWrapMode.Clamp;

		staticPaintMapBuilder.applyForAllParts(_staticPaintMap, gameObject);

		_decalMapBuilder.beginEdit(_staticPaintMap, _ambientOcclusionMap);
	}

	public void cacheDecalLayers(CarCustomizationData carCustomizationData, DecalView decalView, int layerIndexToSkip)
	{
		_decalMapBuilder.cacheLayers(carCustomizationData, decalView, layerIndexToSkip);
	}

	/// <summary>
	/// Draws into the dynamic map from applyAll, not into the static edit map.
	/// </summary>
	public void applyDecalLayer(CarCustomizationData carCustomizationData, DecalView decalView, int layerIndexToSkip)
	{
		_decalMapBuilder.validateLayer(_dynamicPaintMap, carCustomizationData, decalView, layerIndexToSkip);
	}

	/// <summary>
	/// Same call as in applyAll except that the last argument is true.
	/// </summary>
	public void applyAllDecals(CarCustomizationData carCustomizationData)
	{
		_decalMapBuilder.applyForAllViews(_dynamicPaintMap, carCustomizationData, _ambientOcclusionMap, true);
	}

	public ProjectionPlane getProjectionPlane(DecalView decalView)
	{
		return _decalMapBuilder.getProjectionPlane(decalView);
	}

	public void endDecalEdit()
	{
		_decalMapBuilder.endEdit();

		if (_staticPaintMap != null)
		{
			Destroy(_staticPaintMap);
			_staticPaintMap = null;
		}
	}

    /// <summary>
    /// Each material slot in the new instance is swapped for its per-car copy. Every material was
    /// collected from the same geometry in applyRims, so all lookups succeed.
    /// </summary>
    private GameObject createRim(CarRim carRim, Transform parent)
    {
        GameObject instantiated = ObjectExtensions.Instantiate(carRim.geometry, parent);

        MeshRenderer[] meshRenderers = instantiated.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            Material[] sharedMaterials = meshRenderer.sharedMaterials;
            for (int i = 0; i < sharedMaterials.Length; i++)
            {
                _sharedToCopiedRimsMaterials.TryGetValue(sharedMaterials[i], out sharedMaterials[i]);
            }

            meshRenderer.sharedMaterials = sharedMaterials;
        }

        return instantiated;
    }

	private static void MakeChild(string childName, Transform locator)
	{
		new GameObject(childName).ResetTransform(locator);
	}

	/// <summary>
	/// Destroys only the holder's children, not the holder. Destroy is deferred, so old rims linger
	/// until the end of the frame, alongside any new ones.
	/// </summary>
	private static void RemoveRimFrom(string childName, Transform locator)
	{
        foreach (Transform child in locator.FindChild(childName))
        {
            Destroy(child.gameObject);
        }
	}

	/// <summary>
	/// For each material it sets the paint map (CarPaintExtended only), rebuilds the cubemaps and
	/// recomputes the fresnel terms. Every entry must be non-null, because the shader is read
	/// first.
	/// </summary>
	private void updateMaterialParameters(Material[] materials, Texture paintMap)
	{
		foreach (var material in materials)
		{
			var isCarPaintExtended = material.shader.name.Contains("CarPaintExtended");
			if (isCarPaintExtended)
			{
				material.SetTexture( "_PaintMap", paintMap);
			}
      
			if (material.HasProperty("_DiffuseCubeMap"))
			{
				// The old cubemap is read before it is replaced, so it can be passed to
				// removeFromCache afterwards.
				var cubemap = material.GetTexture("_DiffuseCubeMap") as Cubemap;

				material.SetTexture("_DiffuseCubeMap", generateDiffuseCubemap(material, isCarPaintExtended));
				DiffuseCubemapGenerator.removeFromCache(cubemap);
			}
            
			if (material.HasProperty("_SpecularCubeMap"))
			{
				var cubemap = material.GetTexture("_SpecularCubeMap") as Cubemap;

				material.SetTexture("_SpecularCubeMap", generateSpecularCubemap(material));
				SpecularCubemapGenerator.removeFromCache(cubemap);
			}
            
			if (material.HasProperty("_FresnelFactorAdd"))
			{
				// Example: amplifier 2, reflection 0.5 and fresnel 0.3 give 2 × 0.5 × 0.7 = 0.7
				// here and 2 × 0.5 × 0.3 = 0.3 for the Mul term.
				float value = material.GetFloat("_ReflectionAmplifier") * material.GetFloat("_ReflectionFactor") * (1.0f - material.GetFloat("_FresnelFactor"));
				material.SetFloat("_FresnelFactorAdd", value);
			}
            
			if (material.HasProperty("_FresnelFactorMul"))
			{
				float value = material.GetFloat("_ReflectionAmplifier") * material.GetFloat("_ReflectionFactor") * material.GetFloat("_FresnelFactor");
				material.SetFloat("_FresnelFactorMul", value);
			}
		}

		// Runs once per call, after all materials are updated.
		applyAdreno3xxWorkaround();
	}

	/// <summary>
	/// Copies only this fixed list of properties, so both materials must have them; anything else
	/// on the destination stays as it was.
	/// </summary>
	private void copyCarPaintExtended( Material srcMaterial, Material dstMaterial)
	{
		dstMaterial.SetFloat("_DiffSpecTileCount", srcMaterial.GetFloat("_DiffSpecTileCount"));

		dstMaterial.SetTexture("_DiffuseMap", srcMaterial.GetTexture("_DiffuseMap"));
		dstMaterial.SetColor("_Color", srcMaterial.GetColor("_Color"));

		dstMaterial.SetTexture("_SpecularMap", srcMaterial.GetTexture("_SpecularMap"));
		dstMaterial.SetColor("_SpecularColor", srcMaterial.GetColor("_SpecularColor"));
		dstMaterial.SetColor("_SpecularColor2", srcMaterial.GetColor("_SpecularColor2"));
		dstMaterial.SetFloat("_SpecularPower", srcMaterial.GetFloat("_SpecularPower"));
		dstMaterial.SetFloat("_SpecularPower2", srcMaterial.GetFloat("_SpecularPower2"));

		dstMaterial.SetFloat("_FresnelFactor", srcMaterial.GetFloat("_FresnelFactor"));
		dstMaterial.SetFloat("_ReflectionFactor", srcMaterial.GetFloat("_ReflectionFactor"));
		dstMaterial.SetFloat("_ReflectionAmplifier", srcMaterial.GetFloat("_ReflectionAmplifier"));
	}

	/// <summary>
	/// The first match in this order wins: "main_doors" gives DOORS, because doors is checked
	/// before main. A name with no match keeps the inherited detail.
	/// </summary>
	PaintDetail carDetailFromString(string name, PaintDetail defaultValue)
	{
		if (name.Contains("doors"))
		{
			return PaintDetail.DOORS;
		}
		
		if (name.Contains("fbumper"))
		{
			return PaintDetail.FRONT_BUMPER;
		}
		
		if (name.Contains("rbumper"))
		{
			return PaintDetail.REAR_BUMPER;
		}
		
		if (name.Contains("hood"))
		{
			return PaintDetail.HOOD;
		}
		
		if (name.Contains("main"))
		{
			return PaintDetail.MAIN;
		}
		
		if (name.Contains("mirrors"))
		{
			return PaintDetail.MIRRORS;
		}
		
		if (name.Contains("spoiler"))
		{
			return PaintDetail.SPOILER;
		}
		
		if (name.Contains("top"))
		{
			return PaintDetail.TOP;
		}
		
		if (name.Contains("trunk"))
		{
			return PaintDetail.TRUNK;
		}
    
		return defaultValue;
	}

	void CleanupDynamicPaintMap()
	{
		if (_dynamicPaintMap != null)
		{
			Destroy(_dynamicPaintMap);
			_dynamicPaintMap = null;
		}
	}

	/// <summary>
	/// Detail and skip flag pass down to all descendants; once a node is skipped, its whole subtree
	/// is skipped. For example, under "body_hood" a child named "mesh_01" stays HOOD. Materials go
	/// into lists, not sets, so one can appear several times. A renderer is listed only if it has
	/// at least one CarPaintExtended material.
	/// </summary>
	void collectDataRecursively(List<Material>[] paintMaterials, List<MeshRenderer>[] paintMeshRenderers, GameObject parent, PaintDetail detail, bool skipPaintFlag)
	{
		string str = parent.name.ToLower();
		if (checkSkipPaint(str))
		{
			skipPaintFlag = true;
		}
		detail = carDetailFromString(str, detail);

		MeshRenderer meshRenderer = parent.GetComponent<MeshRenderer>();
		if (meshRenderer != null)
		{
			Material[] materials = meshRenderer.sharedMaterials;
			bool hasPaintedMaterials = false;
			int i = 0;
			foreach (Material material in materials)
			{
				if (material != null)
				{
					if (material.name.Contains("Window"))
					{
						_sharedWindowMaterial = material;
					}

					if (material.shader.name.Contains("CarPaintExtended"))
					{
						hasPaintedMaterials = true;
						// The first CarPaintExtended material sets the car's AO map. A different
						// map on a later material logs an error and pauses the editor.
						if (_ambientOcclusionMap == null)
						{
							_ambientOcclusionMap = material.GetTexture("_AoMap");
						}
						else
						{
                            if (_ambientOcclusionMap != material.GetTexture("_AoMap"))
                            {
                                Debug.LogError("Different ambient occlusion maps not allowed for single car");
                                Debug.Break();
                            }
						}

						if (material != null && !skipPaintFlag)
						{
							// Part materials are added under ALL as well, so painting the whole
							// car reaches every part.
							paintMaterials[(int) detail].Add(material);
							if (detail != PaintDetail.ALL)
							{
								paintMaterials[(int) PaintDetail.ALL].Add(material);
							}
						}
					}
				}
				++i;
			}

			if (!skipPaintFlag && hasPaintedMaterials)
			{
				paintMeshRenderers[(int) PaintDetail.ALL].Add(meshRenderer);
				if (detail != PaintDetail.ALL)
				{
					paintMeshRenderers[(int) detail].Add(meshRenderer);
				}
			}
		}

		foreach (Transform child in parent.transform)
		{
			collectDataRecursively(paintMaterials, paintMeshRenderers, child.gameObject, detail, skipPaintFlag);
		}
	}

	Cubemap generateDiffuseCubemap(Material material, bool isCarPaintExtended)
	{
		// Paint materials always use a 0.5 grey diffuse; other materials use their own _Color.
		var color = isCarPaintExtended ? 0.5f * Color.white : material.GetColor("_Color");
		return DiffuseCubemapGenerator.generateWithCache(color);
	}

	Cubemap generateSpecularCubemap(Material material)
	{
		// Missing properties fall back to black with power 1.
		var firstColor = material.HasProperty("_SpecularColor") ? material.GetColor("_SpecularColor") : Color.black;
		var firstPower = material.HasProperty("_SpecularPower") ? material.GetFloat("_SpecularPower") : 1f;
		
		var secondColor = material.HasProperty("_SpecularColor2") ? material.GetColor("_SpecularColor2") : Color.black;
		var secondPower = material.HasProperty("_SpecularPower2") ? material.GetFloat("_SpecularPower2") : 1f;
		
		return SpecularCubemapGenerator.generateWithCache(firstColor, firstPower, secondColor, secondPower);
	}

    /// <summary>
    /// Depth-first: each child is tested by substring before its descendants, and the first hit is
    /// returned. It returns null when nothing matches.
    /// </summary>
    private Transform findRecursively(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name.Contains(name))
            {
                return child;
            }

            Transform result = findRecursively(child, name);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

	/// <summary>
	/// Case-insensitive substring test; any name containing "support" also counts as a skip.
	/// </summary>
	public static bool checkSkipPaint(string name)
	{
		string lowerName = name.ToLower();
		return (lowerName.Contains("skippaint") || lowerName.Contains("support"));
	}

    /// <summary>
    /// Returns the colour of the first rim copy. It is null for stock rims or before a custom rim
    /// has been applied.
    /// </summary>
    public Color? GetStockRimsColor()
    {
        if (_copiedRimsMaterials != null && _copiedRimsMaterials.Length > 0 && _copiedRimsMaterials[0] != null)
        {
            return _copiedRimsMaterials[0].color;
        }

        return null;
    }
}
