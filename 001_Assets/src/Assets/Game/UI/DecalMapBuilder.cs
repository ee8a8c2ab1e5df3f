/*
 * Renders the decal layers of a car's customisation data into paint-map render textures, drawing
 * every decal-carrying mesh with a projector matrix per layer. The constructor collects the decal
 * meshes under the car hierarchy for each view and creates eight materials. While editing,
 * beginEdit allocates two cache textures, cacheLayers fills them with the layers below and above
 * the edited one, validateLayer redraws just that layer against them, and endEdit releases them.
 * applyForAllViews and precomputeForAllViews render every layer of every view in one pass.
 */
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.Network.Util;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DecalMapBuilder : InjectTarget
{
    /// <summary>
    /// Plane size in world units: 4 along the car's length and 2 along the second axis;
    /// getProjectionPlane centres the 4-unit side on the car body.
    /// </summary>
    private const float projectionPlaneWidth = 4.0f;
    private const float projectionPlaneHeight = 2.0f;

    [Inject]
    private CarAssetManager _carAssetManager;

    [Inject]
    private DecalLibrary _decalLibrary;

    /// <summary>
    /// One list per decal view, indexed by the view's integer value, holding each mesh that carries
    /// a decal mesh for that view.
    /// </summary>
    private List<DisplayEntry>[] _displayListByView;

    private Material _prevLayersCacheMaterial;
    private Material _nextLayersCacheMaterial;
    private Material _currLayerMaterial;
    private Material _prevLayersCacheMaterialShape;
    private Material _nextLayersCacheMaterialShape;
    private Material _currLayerMaterialShape;
    private Material _prevLayersCacheFinalizeMaterial;
    private Material _nextLayersCacheFinalizeMaterial;
    private GameObject _gameObject;
    private RenderTexture _prevLayersCacheMap;
    private RenderTexture _nextLayersCacheMap;
    private Texture _staticPaintMap;
    public DecalMapBuilder(GameObject gameObject)
    {
        _gameObject = gameObject;
        buildDisplayList(gameObject);
        // These calls use the injected _carAssetManager, so it must already be set when the
        // constructor body runs.
        _prevLayersCacheMaterial = _carAssetManager.CreateMaterial("Decal/ProjectDecalToTexturePrev");
        _nextLayersCacheMaterial = _carAssetManager.CreateMaterial("Decal/ProjectDecalToTextureNext");
        _currLayerMaterial = _carAssetManager.CreateMaterial("Decal/ProjectDecalToTexture");
        _prevLayersCacheMaterialShape = _carAssetManager.CreateMaterial("Decal/ProjectDecalToTexturePrev_Shape");
        _nextLayersCacheMaterialShape = _carAssetManager.CreateMaterial("Decal/ProjectDecalToTextureNext_Shape");
        _currLayerMaterialShape = _carAssetManager.CreateMaterial("Decal/ProjectDecalToTexture_Shape");
        _prevLayersCacheFinalizeMaterial = _carAssetManager.CreateMaterial("Decal/FinalizePrev");
        _nextLayersCacheFinalizeMaterial = _carAssetManager.CreateMaterial("Decal/FinalizeNext");

        // Read as scale (2,2) and offset (-1,-1), a texcoord of 0.75 becomes 0.75*2-1 = 0.5, so
        // 0..1 maps onto -1..1.
        var texScaleOffset = new Vector4(2.0f, 2.0f, -1.0f, -1.0f);
        MaterialUtils.setVector("_TexcoordScaleOffset", texScaleOffset, _prevLayersCacheMaterial, _nextLayersCacheMaterial, _currLayerMaterial, 
            _prevLayersCacheMaterialShape, _nextLayersCacheMaterialShape, _currLayerMaterialShape, _prevLayersCacheFinalizeMaterial, _nextLayersCacheFinalizeMaterial);
    }

    /// <summary>
    /// Must come before cacheLayers, and before applyForAllViews with useStaticPaintMap, because
    /// both read _staticPaintMap and the caches made here. The caches are square at
    /// QualityManager.paintMapSize and point-filtered. Their names come from the static paint map's
    /// name with "StaticPaintMap_" removed.
    /// </summary>
    public void beginEdit(Texture staticPaintMap, Texture ambientOcclusion)
    {
        _prevLayersCacheMap = new RenderTexture(QualityManager.paintMapSize, QualityManager.paintMapSize, 0, RenderTextureFormat.ARGB32);
        _prevLayersCacheMap.filterMode = FilterMode.Point;
        _prevLayersCacheMap.name = "DecalPrevLayerCacheMap_" + staticPaintMap.name.Replace("StaticPaintMap_", string.Empty);

        _nextLayersCacheMap = new RenderTexture(QualityManager.paintMapSize, QualityManager.paintMapSize, 0, RenderTextureFormat.ARGB32);
        _nextLayersCacheMap.filterMode = FilterMode.Point;
        _nextLayersCacheMap.name = "DecalNextLayerCacheMap_" + staticPaintMap.name.Replace("StaticPaintMap_", string.Empty);

        // The current-layer materials sample both caches, while the prev-finalize material samples
        // the next cache; that is why cacheLayers fills the next cache first.
        MaterialUtils.setTexture("_prevLayerTexture", _prevLayersCacheMap, _currLayerMaterial, _currLayerMaterialShape);
        MaterialUtils.setTexture("_nextLayerTexture", _nextLayersCacheMap, _currLayerMaterial, _currLayerMaterialShape, _prevLayersCacheFinalizeMaterial);
        MaterialUtils.setTexture("_ambientOcclusion", ambientOcclusion, _prevLayersCacheMaterial, _prevLayersCacheMaterialShape, _nextLayersCacheMaterial, _nextLayersCacheMaterialShape, _nextLayersCacheFinalizeMaterial);

        _staticPaintMap = staticPaintMap;
    }

    public void endEdit()
    {
        // Unbinds the caches from the materials before destroying them, and drops the static paint
        // map so later calls stop using it.
        _staticPaintMap = null;

        MaterialUtils.setTexture("_prevLayerTexture", null, _currLayerMaterial, _currLayerMaterialShape);
        MaterialUtils.setTexture("_nextLayerTexture", null, _currLayerMaterial, _currLayerMaterialShape, _prevLayersCacheFinalizeMaterial);

        if (_prevLayersCacheMap != null)
        {
            GameObject.Destroy(_prevLayersCacheMap);
            _prevLayersCacheMap = null;
        }

        if (_nextLayersCacheMap != null)
        {
            GameObject.Destroy(_nextLayersCacheMap);
            _nextLayersCacheMap = null;
        }
    }

    /// <summary>
    /// Draws every layer of every view into decalMap with the prev-cache materials. When
    /// useStaticPaintMap is true it first copies in the static paint map; otherwise it draws over
    /// whatever decalMap already holds.
    /// </summary>
    public void applyForAllViews(RenderTexture decalMap, CarCustomizationData carCustomizationData, Texture ambientOcclusion, bool useStaticPaintMap)
    {
        MaterialUtils.setTexture("_ambientOcclusion", ambientOcclusion, _prevLayersCacheMaterial, _prevLayersCacheMaterialShape);

        if (useStaticPaintMap)
        {
            // start with fully painted panel
            Graphics.Blit(_staticPaintMap, decalMap);
        }

        FullScreenRenderer.setRT(decalMap);
        for (int i = 0; i < CarCustomizationData.DecalViewCount; i++)
        {
            var decalsInfo = carCustomizationData.decals[i];
            renderDecalMeshes(carCustomizationData, (DecalView)i, 0, decalsInfo.layers.Count, _prevLayersCacheMaterial, _prevLayersCacheMaterialShape);
        }
        FullScreenRenderer.setRT(null);
    }

    /// <summary>
    /// Returns a new render texture, cleared to opaque black, holding every layer of every view
    /// drawn with the next-cache materials; the builder keeps no reference to it.
    /// </summary>
    public Texture precomputeForAllViews(CarCustomizationData carCustomizationData, Texture ambientOcclusion)
    {
        MaterialUtils.setTexture("_ambientOcclusion", ambientOcclusion, _nextLayersCacheMaterial, _nextLayersCacheMaterialShape);

        var tempRT = new RenderTexture(QualityManager.paintMapSize, QualityManager.paintMapSize, 0, RenderTextureFormat.ARGB32);
        tempRT.name = "PrecomputedDecalMap_" + ambientOcclusion.name;
        tempRT.filterMode = FilterMode.Point;
        tempRT.wrapMode = TextureWrapMode.Clamp;

        FullScreenRenderer.setRT(tempRT);
        GL.Clear(false, true, new Color(0.0f, 0.0f, 0.0f, 1.0f));
        for (int i = 0; i < CarCustomizationData.DecalViewCount; i++)
        {
            var decalsInfo = carCustomizationData.decals[i];
            renderDecalMeshes(carCustomizationData, (DecalView)i, 0, decalsInfo.layers.Count, _nextLayersCacheMaterial, _nextLayersCacheMaterialShape);
        }
        FullScreenRenderer.setRT(null);

        return tempRT;
    }    

    /// <summary>
    /// Redraws only the layer at layerIndexToUpdate of decalView, using the current-layer
    /// materials, which sample the caches filled by cacheLayers; a negative index draws nothing.
    /// </summary>
    public void validateLayer(RenderTexture paintMap, CarCustomizationData carCustomizationData, DecalView decalView, int layerIndexToUpdate)
    {
        if (layerIndexToUpdate < 0)
        {
            return;
        }

        FullScreenRenderer.setRT(paintMap);
        // Tells Unity the texture is drawn into without a clear or discard first, as expected when
        // one layer is added on top.
        paintMap.MarkRestoreExpected();
        renderDecalMeshes(carCustomizationData, decalView, layerIndexToUpdate, layerIndexToUpdate + 1, _currLayerMaterial, _currLayerMaterialShape);
        FullScreenRenderer.setRT(null);
    }

    /// <summary>
    /// Splits the layers around layerIndexToSkip. The next cache gets only the later layers of
    /// decalView; the prev cache gets the static paint map, every other view, and the earlier
    /// layers of decalView. With 5 layers and skip 2, next holds 3 and 4 and prev holds 0 and 1.
    /// With skip 4, next stays black.
    /// </summary>
    public void cacheLayers(CarCustomizationData carCustomizationData, DecalView decalView, int layerIndexToSkip)
    {
        // cache next layers
        FullScreenRenderer.setRT(_nextLayersCacheMap);
        GL.Clear(false, true, new Color(0.0f, 0.0f, 0.0f, 1.0f));
        var decalsInfo = carCustomizationData.decals[(int)decalView];
        int layerIndexBegin = layerIndexToSkip + 1;
        int layerIndexEnd = decalsInfo.layers.Count;
        if (layerIndexBegin < layerIndexEnd)
        {
            renderDecalMeshes(carCustomizationData, decalView, layerIndexBegin, layerIndexEnd, _nextLayersCacheMaterial, _nextLayersCacheMaterialShape);
        }
        FullScreenRenderer.setRT(null);

        // cache prev layers
        Graphics.Blit(_staticPaintMap, _prevLayersCacheMap);
        FullScreenRenderer.setRT(_prevLayersCacheMap);
        for (int i = 0; i < CarCustomizationData.DecalViewCount; i++)
        {
            var decalsInfo2 = carCustomizationData.decals[i];
            // Only the edited view stops at the skipped layer; each other view contributes all its
            // layers.
            int layerIndexEnd2 = (int)decalView == i ? layerIndexToSkip : decalsInfo2.layers.Count;
            renderDecalMeshes(carCustomizationData, (DecalView)i, 0, layerIndexEnd2, _prevLayersCacheMaterial, _prevLayersCacheMaterialShape);
        }
        FullScreenRenderer.render(_prevLayersCacheFinalizeMaterial);
        FullScreenRenderer.setRT(null);

        // composite next layers
        FullScreenRenderer.setRT(_nextLayersCacheMap);
        FullScreenRenderer.render(_nextLayersCacheFinalizeMaterial);
        FullScreenRenderer.setRT(null);
    }

    /// <summary>
    /// Builds a new plane on every call from the first transform whose name contains "carbody", or
    /// from the car root if none matches. RIGHT uses the body's forward and up axes, LEFT reverses
    /// forward, and any other view uses reversed forward with right.
    /// </summary>
    public ProjectionPlane getProjectionPlane(DecalView decalView)
    {
        ProjectionPlane projectionPlane = null;
        var carbody = findRecursively(_gameObject.transform, "carbody");
        if (carbody == null)
        {
            carbody = _gameObject.transform;
        }
        var origin = carbody.transform.position;
        if (decalView == DecalView.RIGHT)
        {
            var axisX = carbody.transform.forward;
            var axisY = carbody.transform.up;

            // Moving the origin back by half the width, 2 units, centres the 4-unit axis on the
            // body; the 2-unit axis starts at the body position and runs upward.
            projectionPlane = new ProjectionPlane(origin - axisX * 0.5f * projectionPlaneWidth, axisX * projectionPlaneWidth, axisY * projectionPlaneHeight);
        }
        else if (decalView == DecalView.LEFT)
        {
            var axisX = -carbody.transform.forward;
            var axisY = carbody.transform.up;
            projectionPlane = new ProjectionPlane(origin - axisX * 0.5f * projectionPlaneWidth, axisX * projectionPlaneWidth, axisY * projectionPlaneHeight);
        }
        else
        {
            var axisX = -carbody.transform.forward;
            var axisY = carbody.transform.right;
            // Here both axes are centred on the body: the origin moves 2 units along axisX and 1
            // unit along axisY.
            projectionPlane = new ProjectionPlane(origin - axisX * 0.5f * projectionPlaneWidth - axisY * 0.5f * projectionPlaneHeight, axisX * projectionPlaneWidth, axisY * projectionPlaneHeight);
        }

        return projectionPlane;
    }

    /// <summary>
    /// Depth-first search by substring match: a child is tested before its own descendants, and the
    /// first match in that order is returned, or null.
    /// </summary>
    Transform findRecursively(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name.Contains(name))
            {
                return child;
            }

            var tmm = findRecursively(child, name);
            if (tmm != null)
            {
                return tmm;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds the projector from the layer's position, scale and angle in degrees. Height is scale
    /// times height/width, and Flipped negates width, so a 256x128 decal at scale 0.5 gives (0.5,
    /// 0.25), or (-0.5, 0.25) when flipped. It is only reached after renderDecalMeshes has found a
    /// non-null decal for the same id.
    /// </summary>
    private Matrix4x4 getDecalProjector(CarCustomizationData carCustomizationData, EVTELIX.Network.Thrift.Model.DecalLayer decalInfo, ProjectionPlane projectionPlane)
    {
        var customAsset = carCustomizationData.carCustomizations.Decals.FirstOrDefault(da => da.Id == decalInfo.DecalId);
        var decal = _decalLibrary.getDecal(customAsset != null ? customAsset.AssetName : string.Empty);
        var aspectRatio = (float)decal.height / decal.width;

        var decalMatrix = projectionPlane.worldToDecal(
            new Vector2(decalInfo.X.ToFloat(), decalInfo.Y.ToFloat()),
            new Vector2((decalInfo.Flipped ? -1.0f : 1.0f) * decalInfo.Scale.ToFloat(), aspectRatio * decalInfo.Scale.ToFloat()),
            decalInfo.Angle.ToFloat()); //angle in degree

        return decalMatrix;
    }

    // traverse render order list and build a displayList
    private void buildDisplayList(GameObject gameObject)
    {
        // build a display list in the order of instance
        if (_displayListByView == null)
        {
            // Runs only while the lists are unset, so later calls keep the lists built first.
            _displayListByView = new List<DisplayEntry>[CarCustomizationData.DecalViewCount];

            for (int i = 0; i < CarCustomizationData.DecalViewCount; i++)
            {
                _displayListByView[i] = new List<DisplayEntry>();
                buildDisplayListForDecalView(gameObject, _displayListByView[i], i);
            }
        }
    }

    /// <summary>
    /// Adds this object's mesh, when its DecalMeshContainer has one for the view, before any from
    /// its children, so each list is in hierarchy pre-order.
    /// </summary>
    private void buildDisplayListForDecalView(GameObject parent, List<DisplayEntry> displayList, int decalViewIndex)
    {
        DecalMeshContainer meshContainer = parent.GetComponent<DecalMeshContainer>();
        if (meshContainer != null)
        {
            var mesh = meshContainer.getMesh((DecalView)decalViewIndex);
            if (mesh != null)
            {
                DisplayEntry displayEntry = new DisplayEntry();
                displayEntry.decalMesh = mesh;
                displayEntry.transform = parent.transform;
                displayList.Add(displayEntry);
            }
        }

        foreach (Transform child in parent.transform)
        {
            buildDisplayListForDecalView(child.gameObject, displayList, decalViewIndex);
        }
    }

    /// <summary>
    /// Draws layers [layerIndexBegin, layerIndexEnd) of one view, so a begin equal to the end draws
    /// nothing. Layers with DecalId 0, or for which the library returns null, are skipped.
    /// </summary>
    private void renderDecalMeshes(CarCustomizationData carCustomizationData, DecalView decalView, int layerIndexBegin, int layerIndexEnd, Material materialImage, Material materialShape)
    {
        int i = (int)decalView;
        var decalsInfo = carCustomizationData.decals[i];

        ProjectionPlane projectionPlane = getProjectionPlane(decalView);

        for (int layerIndex = layerIndexBegin; layerIndex < layerIndexEnd; ++layerIndex)
        {
            var decalInfo = decalsInfo.layers[layerIndex];
            if (decalInfo.DecalId != 0)
            {
                var customAsset = carCustomizationData.carCustomizations.Decals.FirstOrDefault(da => da.Id == decalInfo.DecalId);
                var decal = _decalLibrary.getDecal(customAsset != null ? customAsset.AssetName : string.Empty);
                if (decal != null)
                {
                    var decalMatrix = getDecalProjector(carCustomizationData, decalInfo, projectionPlane);
                    // The materials are shared across layers, so colour and thresholds set here
                    // carry over to later draws; that is why a missing colour resets to white.
                    var mat = decal.decalType == Decal.DecalType.Image ? materialImage : materialShape;

                    if (decal.decalType == Decal.DecalType.Shape)
                    {
                        if (decalInfo.__isset.color)
                        {
                            var c = CarCustomizationData.ToColor(decalInfo.Color);
                            c.a = 1.0f;
                            mat.color = c;
                        }
                        else
                        {
                            mat.color = Color.white;
                        }

                        // Shape edges are cut at 0.5 ± delta, with delta taken from the layer
                        // scale; a delta of 0.1 gives 0.4 to 0.6.
                        float delta = decal.getFieldDelta(decalInfo.Scale.ToFloat());
                        mat.SetFloat("_alphaMin", 0.5f - delta);
                        mat.SetFloat("_alphaMax", 0.5f + delta);
                    }
                    else
                    {
                        mat.SetTexture("_curLayerTextureAlpha", decal.alpha);
                    }

                    mat.SetTexture("_curLayerTexture", decal.bitmap);

                    foreach (var displayEntry in _displayListByView[i])
                    {
                        // Combining the projector with each mesh's local-to-world matrix lets the
                        // shader map object-space vertices straight into decal space.
                        mat.SetMatrix("_ObjectToProjector", decalMatrix * displayEntry.transform.localToWorldMatrix);
                        // SetPass applies the properties set above before DrawMeshNow draws
                        // immediately into the active target.
                        mat.SetPass(0);
                        Graphics.DrawMeshNow(displayEntry.decalMesh, displayEntry.transform.localToWorldMatrix);
                    }
                }
            }
        }
    }

    private class DisplayEntry
    {
        public Mesh decalMesh;
        public Transform transform;
    }
}
