/*
 * Each frame, switches the mesh renderer off while its material color would be invisible and back
 * on once it becomes visible again.
 */
using UnityEngine;

[AddComponentMenu("Graphics/TransparentObjectsHider")]
[RequireComponent(typeof(MeshRenderer))]

//do no drawcalls by hiding transparent objects
public class TransparentObjectsHider : MonoBehaviour{

	MeshRenderer renderer;
	Material material;
	/// <summary>
	/// One 8-bit step, so values at or below it count as invisible.
	/// </summary>
	[SerializeField] float alphaThreshold = 1.0f / 255.0f;

	[SerializeField] private bool isAdditive = false;

	void Awake() {

		renderer = GetComponent<MeshRenderer>();
		material = renderer.material;
	}

	void Update() {

		var color = material.color;
		bool shouldBeEnabled;

		if (isAdditive) {
			// Additive output adds rgb, so only black adds nothing.
			shouldBeEnabled = (color.r > alphaThreshold) || (color.g > alphaThreshold) || (color.b > alphaThreshold);
		}
		else {
			shouldBeEnabled = (color.a > alphaThreshold);
		}

		if (renderer.enabled) {
			if (!shouldBeEnabled) {
				renderer.enabled = false;
			}
		}
		else {
			if (shouldBeEnabled) {
				renderer.enabled = true;
			}
		}
	}
}
