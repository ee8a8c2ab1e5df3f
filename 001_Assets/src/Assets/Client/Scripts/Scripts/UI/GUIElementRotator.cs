/*
 * Spins this object about its local Z axis every frame by speed degrees per second, independent of
 * frame rate.
 */
using UnityEngine;

public class GUIElementRotator : MonoBehaviour
{
    private Transform _cachedTransform;
    public float speed = 1f;

    private void Awake()
    {
        _cachedTransform = transform;
    }

    private void Update()
    {
        _cachedTransform.Rotate(Vector3.forward, speed * Time.deltaTime, Space.Self);
    }
}
