/*
 * Dims a lens flare every frame, in the editor too, as its forward axis turns away from facing the
 * main camera.
 */
using UnityEngine;

// Reduce flare brightness by the angle between the light and the camera.
[RequireComponent(typeof(LensFlare))]
[ExecuteInEditMode]
public class FlareAttenuator : MonoBehaviour
{
    [SerializeField]
    private float range = 1f;

    private LensFlare _flare;
    private Camera _camera;
    private float _prevRange = -1f;
    private float _invRange = 1f;

    void OnEnable()
    {
        _flare = GetComponent<LensFlare>();
        _camera = Camera.main;
        if (_camera == null) {
            Debug.LogError("Camera object with name 'MainCamera' not found !!!");
        }
    }

    void Update()
    {
        if (_flare == null || _camera == null) return;

        if (_prevRange != range) {
            // Cached inverse; the tiny addend keeps a range of 0 from dividing by zero.
            _invRange = 1f / (range + 0.00001f);
            _prevRange = range;
        }

        var camFwd = _camera.transform.forward;
        var lightFwd = _flare.transform.forward;
        // A head-on flare gives a dot of 1 and brightness 1. With range 1, a dot of 0.5 gives 0.5,
        // squared to 0.25. Any dot below 1 - range gives 0.
        float deviation = Mathf.Max((Vector3.Dot(-camFwd, lightFwd) - 1f) * _invRange + 1f, 0f);
        _flare.brightness = deviation * deviation;
    }
}
