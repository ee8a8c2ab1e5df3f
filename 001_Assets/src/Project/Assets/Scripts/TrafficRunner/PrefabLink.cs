/*
 * On Awake, spawns the serialized prefab as a child of this object, hands this object's local
 * scale, rotation and position to the instance and resets its own to identity. It then adds a
 * ParticleSystemOptimizer to every object under it that has a ParticleSystemRenderer.
 */
using UnityEngine;


public class PrefabLink : MonoBehaviour
{
	[SerializeField]
	protected GameObject _prefab;
	
	public virtual void Awake()
	{
		var instance = GameObject.Instantiate(_prefab) as GameObject;
		
		instance.name = _prefab.name;
		instance.transform.parent = transform;
		instance.transform.localScale = transform.localScale;
		instance.transform.localRotation = transform.localRotation;
		instance.transform.localPosition = transform.localPosition;

		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero;
		
		// Activated before the search below, since GetComponentsInChildren skips inactive objects
		// by default.
		instance.SetActive (true);

		foreach (ParticleSystemRenderer particleRenderer in GetComponentsInChildren<ParticleSystemRenderer>())
		{
			particleRenderer.gameObject.AddComponent<ParticleSystemOptimizer>();
		}
	}
}
