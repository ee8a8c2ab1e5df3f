/*
 * Lays out the brand filter grid: an all-brands tile, then one tile per distinct shop brand, in
 * two rows filled column by column and padded with empty tiles. It also fades itself in and out
 * for the filter screen.
 */
using System.Collections.Generic;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using UnityEngine;

public class ShopFilterBrandsList : MonoBehaviour
{
	private const float XStart = -615f;

	private const float XStep = 410f;

	private const float YRow0 = 165f;

	private const float YRow1 = -165f;

	[Inject]
	private Settings _settings;

	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private PurchaseManager purchaseManager;

	public ScreenShopFilterController controller;

	private UIPanel panel;

	private void Awake()
	{
		DependencyInjector.Inject(this);
		panel = GetComponent<UIPanel>();
	}

	public void Init(bool shown)
	{
		// The null entry becomes the all-brands tile; brands keep the order in which they first
		// appear among the shop cars.
		List<int?> list = new List<int?> { null };
		foreach (Car shopCar in purchaseManager.ShopCars)
		{
			if (!list.Contains(shopCar.BrandId))
			{
				list.Add(shopCar.BrandId);
			}
		}
		int num = Mathf.CeilToInt((float)list.Count / 2f);
		// Gives at least eight slots and always an even count: seven entries give four columns and
		// eight slots, one of them empty.
		int num2 = Mathf.Max(8, num * 2);
		for (int i = 0; i < num2; i++)
		{
			if (i < list.Count)
			{
				if (!list[i].HasValue)
				{
					CreateItem(i).InitAllBrands(this);
				}
				else
				{
					CreateItem(i).InitBrand(this, list[i].Value);
				}
			}
			else
			{
				CreatePlaceholder(i);
			}
		}
		panel.alpha = ((!shown) ? 0f : 1f);
		base.gameObject.SetActive(shown);
	}

	public void Show(System.Action callback = null)
	{
		base.gameObject.SetActive(true);
		TweenAlpha.Begin(panel.gameObject, 0.2f, 1f).onFinished = delegate(UITweener tweener)
		{
			// The handler clears itself, so a later tween on the panel does not run this callback
			// again.
			callback?.Invoke();
			tweener.onFinished = null;
		};
	}

	public void Hide(System.Action callback = null)
	{
		TweenAlpha.Begin(panel.gameObject, 0.2f, 0f).onFinished = delegate(UITweener tweener)
		{
			callback?.Invoke();
			tweener.onFinished = null;
			base.gameObject.SetActive(false);
		};
	}

	private ShopFilterBrandsListElement CreateItem(int i)
	{
		GameObject prefab = _uiAssetManager.GetPrefab("Element-Brand");
		GameObject obj = prefab.Instantiate(base.transform);
		obj.transform.localPosition = GetPosition(i);
		return obj.GetComponent<ShopFilterBrandsListElement>();
	}

	private void CreatePlaceholder(int i)
	{
		GameObject prefab = _uiAssetManager.GetPrefab("Element-Brand-Empty");
		GameObject obj = prefab.Instantiate(base.transform);
		obj.transform.localPosition = GetPosition(i);
	}

	private Vector3 GetPosition(int i)
	{
		// Even indices go to the top row and odd ones to the bottom, two per column; index 3 sits
		// at x = -205, y = -165.
		int num = Mathf.FloorToInt((float)i / 2f);
		int num2 = (i - num * 2) % 2;
		return new Vector3(-615f + (float)num * 410f, (num2 == 0) ? 165f : (-165f), 0f);
	}
}
