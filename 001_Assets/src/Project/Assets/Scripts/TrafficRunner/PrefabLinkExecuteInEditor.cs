/*
 * When a prefab is assigned, Awake removes an existing first child before the base PrefabLink
 * setup runs, in edit mode too.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PrefabLinkExecuteInEditor : PrefabLink
{
	public override void Awake()
	{
		if (!_prefab)
			return;
		
		if (transform.childCount != 0)
		{
			if (Application.isPlaying)
				Destroy(transform.GetChild(0).gameObject);
			else
				DestroyImmediate(transform.GetChild(0).gameObject);
		}
		base.Awake ();

	}
}
