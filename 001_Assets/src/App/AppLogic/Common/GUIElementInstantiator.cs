/*
 * On Awake, builds a named UI prefab under this object, placing it at the configured local
 * position and setting its collider. It then caps the width of any funds labels inside the copy at
 * MaxWidthForMoney.
 */
using UnityEngine;

public class GUIElementInstantiator : MonoBehaviour
{
	[Inject]
	private UIAssetManager _uiAssetManager;

	[SerializeField]
	private string prefabName = string.Empty;

	[SerializeField]
	private Vector3 position = Vector3.zero;

	[SerializeField]
	private bool enabledCollider = true;

	[SerializeField]
	private int MaxWidthForMoney = 400;

	private void Awake()
	{
		// Must run first, since _uiAssetManager is filled here and used below.
		DependencyInjector.Inject(this);
		// An empty prefab name leaves the object without a child, and nothing is logged.
		if (string.IsNullOrEmpty(prefabName))
		{
			return;
		}
		GameObject prefab = _uiAssetManager.GetPrefab(prefabName);
		if (prefab == null)
		{
			Debug.LogError("GUIElementInstantiator: prefab [" + prefabName + "] not found");
			return;
		}
		GameObject obj = prefab.Instantiate(base.transform);
		obj.transform.localPosition = position;
		obj.name = prefabName;
		if (obj.collider != null)
		{
			obj.collider.enabled = enabledCollider;
		}
		ScreenFundsLabel firstChildrenByType = obj.GetFirstChildrenByType<ScreenFundsLabel>();
		if (firstChildrenByType != null)
		{
			firstChildrenByType.gameObject.GetComponent<UILabel>().lineWidth = MaxWidthForMoney;
		}
		ScreenPremiumFundsLabel firstChildrenByType2 = obj.GetFirstChildrenByType<ScreenPremiumFundsLabel>();
		if (firstChildrenByType2 != null)
		{
			firstChildrenByType2.SetMaxWidth(MaxWidthForMoney);
		}
	}
}
