/*
 * Scales each listed HUD element once, on Awake, by the coefficient times the screen's aspect
 * ratio.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HudElement3DScaler : MonoBehaviour
{
    [SerializeField] private HudElement3D[] elements;
    /// <summary>
    /// With 0.5625, a 16:9 screen gets scale 1 and a 4:3 screen 0.75.
    /// </summary>
    [SerializeField] private float multipleKoefficient = 0.5625f;

    private void Awake()
    {
        float aspectRatio = (float)Screen.width / Screen.height;
        Vector3 scale = new Vector3(multipleKoefficient * aspectRatio, multipleKoefficient * aspectRatio, 1);

        foreach (HudElement3D element in elements)
        {
            element.transform.localScale = scale;
        }
    }
}
