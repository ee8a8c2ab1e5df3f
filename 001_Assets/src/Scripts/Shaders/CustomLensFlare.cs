/*
 * Positions and fades camera-facing flare quads through material properties, once per camera cull.
 * Enabled instances join a static list. CustomLensFlareLayer calls Setup before a camera culls,
 * and Setup stores that camera's axes, view matrix and near plane in static fields. Each flare
 * then works out an alpha from how squarely it faces the camera and hides its renderer when the
 * alpha is too low. Otherwise it writes a rotation-scale vector, a view-space position and the
 * alpha to its material.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Graphics/CustomLensFlare")]
public class CustomLensFlare : MonoBehaviour
{
    [SerializeField]
    private float range = 1f;
    [SerializeField]
    private bool attenuate = true;
    [SerializeField]
    private bool rotate;
    [SerializeField]
    private float rotationScale = 1f;
    [SerializeField]
    private float screenSpaceSize;

    private float _prevRange = -1;
    private float _rangeMul;
    private float _rangeAdd;

    private const float _deltaZ = 1.3f;

    private Vector3 _cachedLossyScale;
    private const float VisibilityThreshold = 0.007843138f;
    private bool _isVisible;

    private MaterialSetuper _setuper;

    /// <summary>
    /// Shared by all instances. OnEnable and OnDisable limit it to enabled flares, so Setup skips
    /// disabled ones.
    /// </summary>
    private static List<CustomLensFlare> flares = new List<CustomLensFlare>();
    
    private void Init()
    {
        // The property order here, rotation-scale at 0, position at 1 and alpha at 2, matches the
        // indices used in SetupSingleFlare.
        _setuper = new MaterialSetuper(gameObject, new string[] { "_RotationAndScale", "_PositionInViewSpace", "_Alpha" }, false);
        // The scale is read once, so later changes to the object's scale are not picked up.
        _cachedLossyScale = transform.lossyScale;
    }

    private void Awake()
    {
        Init();
        gameObject.layer = LayerMask.NameToLayer("GarageEnvironment");
    }

    private void OnEnable()
    {
        flares.Add(this);
    }

    private void OnDisable()
    {
        flares.Remove(this);
    }

    /// <summary>
    /// Written by SetupCamera and read by every flare in the same Setup pass. They always describe
    /// the last camera passed in.
    /// </summary>
    private static Vector3 cameraRight;
    private static Vector3 cameraForward;
    private static Matrix4x4 worldToCameraMatrix;
    private static float cameraNearPlane;

    public static void Setup(Camera camera)
    {
        SetupCamera(camera);

        foreach (CustomLensFlare flare in flares)
        {
            flare.SetupSingleFlare();
        }
    }

    private void SetupSingleFlare()
    {
        Vector3 direction = transform.forward;

        float alpha = 1;

        if (attenuate)
        {

            // The coefficients are recomputed only when range changes. The tiny addend avoids
            // dividing by zero when range is 0.
            if (_prevRange != range)
            {
                float attenuationRange = 1f / (range + 0.00001f);
                _rangeMul = -attenuationRange;
                _rangeAdd = -attenuationRange + 1f;

                _prevRange = range;
            }

            // With m = 1/range the factor is 1 - m(1 + dot), clamped at 0 and then squared. With
            // range 1, a flare facing the camera (dot -1) gets 1 and one at a right angle gets 0.
            // With range 2, a right angle gives 0.5, so the alpha is 0.25.
            float cos = Mathf.Max(Vector3.Dot(cameraForward, direction) * _rangeMul + _rangeAdd, 0);
            alpha = cos * cos;
        }

        // Below the threshold the renderer is turned off rather than drawn. It is switched only
        // when the visibility state changes.
        if (alpha < VisibilityThreshold)
        {
            if (_isVisible)
            {
                renderer.enabled = false;
                _isVisible = false;
            }
            return;
        }

        if (!_isVisible)
        {
            renderer.enabled = true;
            _isVisible = true;
        }

        Vector3 position = transform.position;
        Vector3 pos = worldToCameraMatrix.MultiplyPoint3x4(position);

        // View space looks down -z, so posz is the positive distance in front of the camera.
        float posz = -pos.z;
        // The flare is pulled toward the camera by _deltaZ but no nearer than the near plane.
        // Scaling the whole position by z/posz keeps it on the same view ray: posz 10 gives z 8.7
        // and mul 0.87.
        float z = Mathf.Max(posz - _deltaZ, cameraNearPlane);
        float mul = z / posz;

        pos *= mul;

        // Multiplying by mul cancels the growth from moving closer. With screenSpaceSize 0 the
        // flare keeps its world size, and with 1 the scale grows with posz so its on-screen size
        // stays constant.
        Vector3 scale = _cachedLossyScale * ((1 + (posz - 1) * screenSpaceSize) * mul);

        if (rotate)
        {
            // The angle, in radians, is how far the flare faces along the camera's right axis,
            // times rotationScale. Cosine and sine with the x and y scales are packed into one
            // vector.
            float angle = Vector3.Dot(cameraRight, direction) * rotationScale;
            float rcos = Mathf.Cos(angle);
            float rsin = Mathf.Sin(angle);

            _setuper.SetVector(0, new Vector4(scale.x * rcos, scale.x * rsin, -scale.y * rsin, scale.y * rcos));
        }
        else
        {
            _setuper.SetVector(0, new Vector4(scale.x, 0, 0, scale.y));
        }

        _setuper.SetVector(1, pos);
        _setuper.SetFloat(2, alpha);
    }

    private static void SetupCamera(Camera camera)
    {
        Transform cameraTransform = camera.transform;
        cameraRight = cameraTransform.right;
        cameraForward = cameraTransform.forward;

        worldToCameraMatrix = camera.worldToCameraMatrix;
        // The small margin keeps the clamped depth just beyond the near plane.
        cameraNearPlane = camera.nearClipPlane + 1E-04f;
    }
}
