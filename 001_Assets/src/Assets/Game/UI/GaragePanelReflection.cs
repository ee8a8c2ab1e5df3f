/*
 * Publishes shader globals every frame, in the editor too, that project a reflection texture onto
 * a panel described by a box collider. The matrix takes world space into the box's rotated frame,
 * then through an orthographic projection of the box's x/y extent, then into 0..1 texture space. A
 * separate matrix and offset values are passed alongside.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GaragePanelReflection : MonoBehaviour {

    public Texture reflectionTexture;
    [SerializeField]
    private BoxCollider boundingBox;
    [SerializeField]
    private float normalScaleOffset;
    [SerializeField]
    private float cameraScaleOffset;
    [SerializeField]
    private float linearOffsetX;
    [SerializeField]
    private float linearOffsetY;

    /// <summary>
    /// Zeroes the linear offsets at start, so values serialized for them are overwritten.
    /// </summary>
    void Start() {
        linearOffsetX = 0f;
        linearOffsetY = 0f;
    }

    void Update() {

        if (!reflectionTexture || !boundingBox)
            return;

        // Rows are the box's right, up and forward axes, with translation -dot(axis, position);
        // the transform's scale is left out here.
        Matrix4x4 worldToLocal = Matrix4x4.identity;
        worldToLocal[0, 0] = boundingBox.transform.right.x;
        worldToLocal[1, 0] = boundingBox.transform.up.x;
        worldToLocal[2, 0] = boundingBox.transform.forward.x;
        worldToLocal[0, 1] = boundingBox.transform.right.y;
        worldToLocal[1, 1] = boundingBox.transform.up.y;
        worldToLocal[2, 1] = boundingBox.transform.forward.y;
        worldToLocal[0, 2] = boundingBox.transform.right.z;
        worldToLocal[1, 2] = boundingBox.transform.up.z;
        worldToLocal[2, 2] = boundingBox.transform.forward.z;
        worldToLocal[0, 3] = -Vector3.Dot(boundingBox.transform.right, boundingBox.transform.position);
        worldToLocal[1, 3] = -Vector3.Dot(boundingBox.transform.up, boundingBox.transform.position);
        worldToLocal[2, 3] = -Vector3.Dot(boundingBox.transform.forward, boundingBox.transform.position);

        // Half-extents use size times localScale, so size x 2 and scale x 3 give -3..3; depth runs
        // from 0.1 to 1.
        Matrix4x4 proj = Matrix4x4.Ortho(-0.5f * boundingBox.size.x * boundingBox.transform.localScale.x, 0.5f * boundingBox.size.x * boundingBox.transform.localScale.x,
                                -0.5f * boundingBox.size.y * boundingBox.transform.localScale.y, 0.5f * boundingBox.size.y * boundingBox.transform.localScale.y, 0.1f, 1.0f);

        // Maps -1..1 to 0..1 per axis, x' = 0.5x + 0.5, so -1 becomes 0 and 1 stays 1.
        Matrix4x4 tex2rt = Matrix4x4.TRS(new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity, new Vector3(0.5f, 0.5f, 0.5f));

        Shader.SetGlobalTexture("global_PanelReflectionTex", reflectionTexture);
        Shader.SetGlobalMatrix("global_PanelReflectionMatrix", tex2rt * proj * worldToLocal);
        // The distortion matrix receives only the unscaled world-to-local frame, without the
        // projection.
        Shader.SetGlobalMatrix("global_PanelDistortionMatrix", worldToLocal);
        Shader.SetGlobalFloat("global_PanelReflectionOffsetScale", normalScaleOffset);
        Shader.SetGlobalFloat("global_PanelReflectionCameraOffsetScale", cameraScaleOffset);
        Shader.SetGlobalVector("global_PanelReflectionLinearOffset", new Vector4(linearOffsetX, linearOffsetY, 0.0f, 0.0f));
    }
}
