using UnityEngine;

// Turns the stereoscopic camera holder as the device turns, by the gyroscope's rotation rate.
public class GyroRotator : MonoBehaviour
{
    void Start()
    {
        Input.gyro.enabled = true;
    }

    void Update()
    {
        Vector3 rate = Input.gyro.rotationRate * (Mathf.Rad2Deg * Time.deltaTime);
        transform.Rotate(-rate.x, -rate.y, rate.z);
    }
}
