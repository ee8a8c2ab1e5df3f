/*
 * One tile in the shop car strip. It shows a car's thumbnail, brand logo, class and tier, stats
 * and lock icon, and on click flashes before telling its parent ShopCarsList to select it.
 */
using Car = EVTELIX.Cars.Car;
using UnityEngine;

public class ShopCarsListElement : ShopListElement
{
	public static readonly float DURATION = 0.1f;

	[Inject]
	private CarAssetManager carAssetManager;

	[SerializeField]
	private GameObject selectionMark;

	[SerializeField]
	private GameObject flash;

	[SerializeField]
	private UITexture logoTexture;

	[SerializeField]
	private UITexture thumbTexture;

	[SerializeField]
	private ScreenCarParametersController parametersPanel;

	[SerializeField]
	private ScreenClassTierElement classTierElement;

	[SerializeField]
	private GameObject iconLockedGO;

	private ShopCarsList _list;

	private int _carId = -1;

	/// <summary>
	/// Starts true, so the first SetSelection(false) hides the mark, while SetSelection(true) on a
	/// fresh tile changes nothing.
	/// </summary>
	private bool _selected = true;

	public int carId => _carId;

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	private void Start()
	{
		_list = base.transform.parent.GetComponent<ShopCarsList>();
	}

	public void Init(Car car, Texture2D thumbnail, bool locked)
	{
		_carId = car.Id;
		parametersPanel.SyncParameters(car);
		classTierElement.Init(car.Class, car.Tier);
		if (thumbnail != null)
		{
			ShowThumbnail(thumbnail);
		}
		ShowLogo(carAssetManager.GetBrandLogo(car.BrandName));
		if (iconLockedGO != null)
		{
			iconLockedGO.SetActive(locked);
		}
	}

	private void ShowThumbnail(Texture2D thumbnail)
	{
		// The replaced texture is destroyed, so swapping thumbnails does not keep the old one
		// alive.
		if (thumbTexture.mainTexture != null)
		{
			Object.Destroy(thumbTexture.mainTexture);
		}
		if (thumbnail != null)
		{
			thumbTexture.mainTexture = thumbnail;
		}
	}

	private void ShowLogo(Texture2D logo)
	{
		if (logo != null && logoTexture != null)
		{
			logoTexture.mainTexture = logo;
		}
	}

	public void SetSelection(bool value)
	{
		if (_selected != value)
		{
			_selected = value;
			selectionMark.SetActive(_selected);
		}
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void OnClick()
	{
		// Clicks on the selected tile do nothing. Otherwise selection happens when the 0.1 s
		// fade-in ends, and the fade-out then destroys its own tweener component.
		if (!_selected)
		{
			TweenAlpha.Begin(flash, DURATION, 1f).onFinished = delegate
			{
				TweenAlpha.Begin(flash, DURATION, 0f).onFinished = Object.Destroy;
				_list.SelectCar(this);
			};
		}
	}
}
