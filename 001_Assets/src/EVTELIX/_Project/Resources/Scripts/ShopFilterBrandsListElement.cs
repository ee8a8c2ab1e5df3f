/*
 * One brand tile in the filter grid. It shows the brand logo, or the localized brand name when
 * there is no logo, and greys itself out when no active car of the brand is downloaded. On a tap
 * that is not a drag, it plays a short flash and hands its brand id to the filter controller.
 */
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using UnityEngine;

public class ShopFilterBrandsListElement : ShopListElement
{
	[Inject]
	private CarAssetManager _carAssetManager;

	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private EnvironmentManager _garageManager;

	[Inject]
	private Settings settings;

	[Inject]
	private BundleDownloadManager bundleDownloadManager;

	private ShopFilterBrandsList _list;

	public UITexture textureFX;

	public UIWidget background;

	public UILabel nameLabel;

	public UITexture brandLogo;

	private int? brandId;

	private bool dragged;

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void InitAllBrands(ShopFilterBrandsList list)
	{
		_list = list;
		nameLabel.gameObject.SetActive(true);
		brandLogo.gameObject.SetActive(false);
		// -1 is the all-brands value, which SelectBrand passes on without offering a download.
		brandId = -1;
		base.name = "Element-AllBrands";
	}

	public void InitBrand(ShopFilterBrandsList list, int brandId)
	{
		_list = list;
		this.brandId = brandId;
		string text = Localization.instance.Get("brand_" + brandId);
		// The logo is looked up by the localized brand name, not by the id.
		Texture2D brandLogo = _carAssetManager.GetBrandLogo(text);
		if (brandLogo != null)
		{
			nameLabel.gameObject.SetActive(false);
			this.brandLogo.gameObject.SetActive(true);
			this.brandLogo.mainTexture = brandLogo;
		}
		else
		{
			nameLabel.gameObject.SetActive(true);
			this.brandLogo.gameObject.SetActive(false);
			nameLabel.text = text;
		}
		// Starts greyed and returns to normal as soon as one active car of this brand is found
		// downloaded.
		base.NotDownloaded = true;
		foreach (Car active in settings.Cars.Active)
		{
			if (active.BrandId == brandId && bundleDownloadManager.IsDownloaded(active))
			{
				base.NotDownloaded = false;
				break;
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			dragged = false;
		}
		else
		{
			// A press during which OnDrag fired selects nothing on release.
			if (dragged)
			{
				return;
			}
			TweenAlpha.Begin(textureFX.gameObject, 0.1f, 1f).onFinished = OnAlphaInTweenFinished;
		}
	}

	private void OnAlphaInTweenFinished(UITweener tweener)
	{
		TweenAlpha.Begin(textureFX.gameObject, 0.1f, 0f).onFinished = OnAlphaOutTweenFinished;
	}

	private void OnAlphaOutTweenFinished(UITweener tweener)
	{
		_list.controller.SelectBrand(brandId, NotDownloaded);
	}

	private void OnDrag(Vector2 delta)
	{
		dragged = true;
	}
}
