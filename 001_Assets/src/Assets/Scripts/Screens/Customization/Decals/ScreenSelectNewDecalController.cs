/*
 * Each activation lays out the current car's stock decals as a grid of buttons, skipping any the
 * purchase manager forbids, maps each button to its asset, and fills in the icons when the decal
 * library answers.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

// "Popup-SelectNewDecal": the decals the car may carry; pressing one closes the popup with it as SelectedDecalInfo.
public class ScreenSelectNewDecalController : UIScreenAbstractController
{
	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private PurchaseManager _purchaseManager;

	[Inject]
	private DecalLibrary _decalLibrary;

	public Transform listTransform;

	public string decalPrefabName = "Element-NewDecal-Variant";

	public float step = 180;

	public int columns = 5;

	private readonly Dictionary<GameObject, CustomizationAsset> _items = new Dictionary<GameObject, CustomizationAsset>();

	public CustomizationAsset SelectedDecalInfo { get; private set; }

	protected override void OnActivated()
	{
		// Cleared so that a popup closed without a press reports no decal.
		SelectedDecalInfo = null;
		_items.Clear();
		GameObject prefab = _uiAssetManager.GetPrefab(decalPrefabName);
		if (prefab == null)
		{
			return;
		}
		Transform parent = listTransform != null ? listTransform : transform;
		List<string> iconIDs = new List<string>();
		List<GameObject> itemsInOrder = new List<GameObject>();
		foreach (CustomizationAsset asset in _purchaseManager.playerCar.StockCar.Customizations.Decals)
		{
			if (_purchaseManager.IsPurchaseForbidden(asset) || _purchaseManager.IsPurchaseForbiddenByAchievementLevel(asset))
			{
				continue;
			}
			// The index counts only shown decals, so forbidden ones leave no gap: with 5 columns
			// and step 180, the eighth shown (index 7) sits at (360, -180).
			int index = itemsInOrder.Count;
			GameObject item = prefab.Instantiate(parent);
			item.transform.localPosition = new Vector3(step * (index % columns), -step * (index / columns), 0);
			UIButtonMessage message = item.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnDecalPressed";
			message.trigger = UIButtonMessage.Trigger.OnPress;
			_items[item] = asset;
			iconIDs.Add(asset.AssetName);
			itemsInOrder.Add(item);
		}
		_decalLibrary.requestIcons(iconIDs.ToArray(), (icons) =>
		{
			// Icons come back in the order of iconIDs, which matches itemsInOrder.
			for (int i = 0; i < itemsInOrder.Count && icons != null && i < icons.Length; i++)
			{
				UITexture texture = itemsInOrder[i] != null ? itemsInOrder[i].GetFirstChildrenByType<UITexture>() : null;
				if (texture != null && icons[i] != null)
				{
					texture.mainTexture = icons[i];
				}
			}
		});
	}

	private void OnDecalPressed(GameObject item)
	{
		CustomizationAsset asset;
		if (_items.TryGetValue(item, out asset))
		{
			SelectedDecalInfo = asset;
			// Closing the screen hands the choice on; SelectedDecalInfo stays readable until the
			// next activation.
			uiScreen.Deactivate();
		}
	}
}
