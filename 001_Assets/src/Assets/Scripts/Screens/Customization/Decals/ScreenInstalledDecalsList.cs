/*
 * Refresh rebuilds a row of icons from the purchase manager's decal layers for the controller's
 * current side, mapping each icon object to its layer so presses resolve back to a DecalLayer.
 * Icons are laid out first and textured later, when the decal library answers. InitList must run
 * before anything else, as it injects the services.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

// The decals placed on the selected side, as icons; pressing one edits it, the add button opens "Popup-SelectNewDecal".
public class ScreenInstalledDecalsList : MonoBehaviour
{
	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private PurchaseManager _purchaseManager;

	[Inject]
	private DecalLibrary _decalLibrary;

	public ScreenCustomizeDecalsController controller;

	public string decalPrefabName = "Element-InstalledDecal";

	public GameObject addButton;

	public float step = 180;

	/// <summary>
	/// Keys are only the icon objects made by the last Refresh.
	/// </summary>
	private readonly Dictionary<GameObject, DecalLayer> _items = new Dictionary<GameObject, DecalLayer>();

	/// <summary>
	/// Kept across Refresh, so the mark comes back on the rebuilt icons while the same layer object
	/// is still listed.
	/// </summary>
	private DecalLayer _selected;

	private bool _injected;

	public void InitList()
	{
		// Injection happens once, however often the list is initialised.
		if (!_injected)
		{
			DependencyInjector.Inject(this);
			_injected = true;
		}
		if (addButton != null)
		{
			AddMessage(addButton, "OnAddPressed");
		}
		Refresh();
	}

	public int GetDecalsCount()
	{
		return _purchaseManager.decals.GetDecalsForSide(controller.currentSelectedSide).layers.Count;
	}

	public void Refresh()
	{
		foreach (GameObject item in _items.Keys)
		{
			// Destroy takes effect only at the end of the frame, so the old icons are hidden at
			// once.
			item.SetActive(false);
			Destroy(item);
		}
		_items.Clear();

		List<DecalLayer> layers = _purchaseManager.decals.GetDecalsForSide(controller.currentSelectedSide).layers;
		GameObject prefab = _uiAssetManager.GetPrefab(decalPrefabName);
		if (prefab == null)
		{
			// Without the prefab the row stays empty and the add button is not moved.
			return;
		}
		List<string> iconIDs = new List<string>();
		List<GameObject> itemsInOrder = new List<GameObject>();
		float ix = 0;
		foreach (DecalLayer layer in layers)
		{
			GameObject item = prefab.Instantiate(transform);
			// Icons sit step apart from 0: with step 180 and three layers they are at 0, 180 and
			// 360, and the add button follows at 540.
			item.transform.localPosition = new Vector3(ix, 0, 0);
			AddMessage(item, "OnItemPressed");
			_items[item] = layer;
			CustomizationAsset info = _purchaseManager.decals.GetDecalInfo(layer.DecalId);
			// A layer without asset info still gets an icon slot but no icon request; the two
			// lists stay parallel, so icons[i] belongs to itemsInOrder[i].
			if (info != null) { iconIDs.Add(info.AssetName); itemsInOrder.Add(item); }
			ix += step;
		}
		if (addButton != null)
		{
			addButton.transform.localPosition = new Vector3(ix, 0, 0);
		}
		MarkSelected();

		_decalLibrary.requestIcons(iconIDs.ToArray(), (icons) =>
		{
			// The answer may arrive after a later Refresh destroyed these items, hence the null
			// checks.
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

	public void DecalPressed(DecalLayer layer)
	{
		// A null layer clears the selection even when editing is not allowed.
		if (layer != null && !controller.CanEditDecal())
		{
			return;
		}
		_selected = layer;
		MarkSelected();
		if (layer != null)
		{
			controller.EditDecal(layer);
		}
	}

	private void MarkSelected()
	{
		foreach (KeyValuePair<GameObject, DecalLayer> pair in _items)
		{
			GameObject mark = pair.Key.GetFirstChildByName("SelectedMark");
			if (mark != null)
			{
				mark.SetActive(pair.Value == _selected);
			}
		}
	}

	private void OnItemPressed(GameObject item)
	{
		DecalLayer layer;
		if (_items.TryGetValue(item, out layer))
		{
			DecalPressed(layer);
		}
	}

	private void OnAddPressed(GameObject button)
	{
		controller.OnAddNewDecalPressed();
	}

	private void AddMessage(GameObject go, string functionName)
	{
		// Reusing an existing component keeps repeated InitList calls from stacking handlers on
		// the add button.
		UIButtonMessage message = go.GetComponent<UIButtonMessage>() ?? go.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = functionName;
		message.trigger = UIButtonMessage.Trigger.OnPress;
	}
}
