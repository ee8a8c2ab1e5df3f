using UnityEngine;

// PrefabLink adds it to each particle renderer of a linked prefab: devices on half-resolution textures skip drawing the particles.
public class ParticleSystemOptimizer : MonoBehaviour
{
	void Awake()
	{
		if (QualityManager.useHalfResolutionTextures)
		{
			GetComponent<ParticleSystemRenderer>().enabled = false;
		}
	}
}
