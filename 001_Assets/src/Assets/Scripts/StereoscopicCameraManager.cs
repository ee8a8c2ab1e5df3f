/*
 * When Options.IsStereoscopic is set, replaces a camera's view with two eye cameras that render
 * the left and right halves of the screen. Both eyes sit under a holder that is attached to the
 * original camera, so they follow its movement, while the original camera stops rendering.
 * CreateEye clones the camera, strips its children and all components except Camera and Transform,
 * and links a ScreenFadeSlave to the original's ScreenFade.
 */
using System.Linq;
using UnityEngine;


public class StereoscopicCameraManager
{
    public void InitStereoscopicCamera(Camera camera)
    {
        if (Options.IsStereoscopic)
        {
            var cameraHolder = new GameObject("cameraHolder");
            if (Options.IsGyroscopeEnabled)
            {
                cameraHolder.AddComponent<GyroRotator>();
            }
            var leftEye = CreateEye(camera, cameraHolder.transform);
            leftEye.transform.localPosition = Vector3.left * 0.1f;
            leftEye.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
            leftEye.GetComponent<Camera>().fieldOfView = 50f;

            var rightEye = CreateEye(camera, cameraHolder.transform);
            rightEye.transform.localPosition = Vector3.right * 0.12f;
            rightEye.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
            rightEye.GetComponent<Camera>().fieldOfView = 50f;

            // The holder is attached only after both eyes exist, because otherwise cloning the
            // camera would also copy the holder and the first eye.
            cameraHolder.transform.parent = camera.transform;
            cameraHolder.transform.localPosition = Vector3.zero;
            cameraHolder.transform.localRotation = Quaternion.identity;
            camera.transform.GetComponent<Camera>().enabled = false;
        }
    }

    private static GameObject CreateEye(Camera camera, Transform parent)
    {
        var eye = Object.Instantiate(camera.gameObject) as GameObject;

        foreach (Transform child in eye.transform)
        {
            Object.Destroy(child.gameObject);
        }

        eye.name = "Eye";
        // Object.Destroy removes these at the end of the frame, so the removed components stay on
        // the clone for the rest of this frame.
        eye.GetComponents<Component>().ToList().ForEach(c => { if (c.GetType() != typeof (Camera) && c.GetType() != typeof (Transform)) Object.Destroy(c); });

        eye.transform.parent = parent;
        eye.transform.localRotation = Quaternion.identity;

        eye.AddComponent<ScreenFadeSlave>().master = camera.GetComponent<ScreenFade>();

        return eye;
    }
}
