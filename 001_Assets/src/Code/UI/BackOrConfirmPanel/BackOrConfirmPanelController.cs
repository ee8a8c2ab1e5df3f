/*
 * Switches a panel between a back-button state and a confirm/cancel state, optionally shows a
 * price in one of three layouts, and passes button presses on to optional delegate callbacks.
 * Awake injects settings, makes the FX widgets invisible and caches the confirm button's disabler,
 * which ShowConfirm needs. ShowBack and ShowConfirm set the visible state and hand back a button
 * object, and both rely on ShowPrice to choose the price layout. PlayFX runs a two-phase fade over
 * the FX widgets.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class BackOrConfirmPanelController : MonoBehaviour
{
	public delegate void DelegateEmptyCallback();

	[Inject]
	private Settings _settings;

	public GameObject buttonBack;

	public GameObject confirmPanel;

	public GameObject pricesPanel;

	public GameObject buttonCancel;

	public BackOrConfirmPriceElement priceNormalObject;

	public BackOrConfirmPriceElement pricePremiumObject;

	public BackOrConfirmPriceElement priceBothObject;

	public GameObject buttonConfirm;

	private UIButtonAnimatedDisabler _buttonConfirmDisabler;

	public UIWidget[] widgetsFX;

	public float fxDuration = 0.3f;

	public DelegateEmptyCallback onBack;

	public DelegateEmptyCallback onConfirm;

	public DelegateEmptyCallback onCancel;

	/// <summary>
	/// Reflects only the confirm panel's active flag, which ShowConfirm sets and ShowBack clears.
	/// </summary>
	public bool confirmShown => confirmPanel.activeSelf;

	private void Awake()
	{
		DependencyInjector.Inject(this);
		if (widgetsFX != null && widgetsFX.Length != 0)
		{
			UIWidget[] array = widgetsFX;
			foreach (UIWidget uIWidget in array)
			{
				uIWidget.alpha = 0f;
			}
		}
		// ShowConfirm uses this with no null check, so buttonConfirm must carry a
		// UIButtonAnimatedDisabler.
		_buttonConfirmDisabler = buttonConfirm.GetComponent<UIButtonAnimatedDisabler>();
	}

	/// <summary>
	/// Also hides the price panel, which is why ShowBackWithPrice calls ShowPrice after this and
	/// not before.
	/// </summary>
	public virtual GameObject ShowBack()
	{
		buttonBack.SetActive(value: true);
		confirmPanel.SetActive(value: false);
		pricesPanel.SetActive(value: false);
		return buttonBack;
	}

	/// <summary>
	/// With no price the prices panel is hidden. The confirm button is re-enabled on every call.
	/// </summary>
	public virtual GameObject ShowConfirm(Price price = null)
	{
		buttonBack.SetActive(value: false);
		confirmPanel.SetActive(value: true);
		ShowPrice(price);
		_buttonConfirmDisabler.SetEnabled(value: true);
		// The cancel button is returned, not the confirm button.
		return buttonCancel;
	}

	public GameObject ShowBackWithPrice(Price price)
	{
		ShowBack();
		ShowPrice(price);
		return buttonBack;
	}

	/// <summary>
	/// At most one element is active at a time. Amount-only is tested first, then premium-only,
	/// then both; a price matching none of these hides the panel.
	/// </summary>
	private void ShowPrice(Price price)
	{
		if (price == null)
		{
			pricesPanel.SetActive(value: false);
			return;
		}
		pricesPanel.SetActive(value: true);
		if (price.HaveAmountAndNoPremium())
		{
			priceBothObject.gameObject.SetActive(value: false);
			priceNormalObject.gameObject.SetActive(value: true);
			pricePremiumObject.gameObject.SetActive(value: false);
			priceNormalObject.Init(price);
		}
		else if (price.HavePremiumAndNoAmount())
		{
			priceBothObject.gameObject.SetActive(value: false);
			priceNormalObject.gameObject.SetActive(value: false);
			pricePremiumObject.gameObject.SetActive(value: true);
			pricePremiumObject.Init(price);
		}
		else if (price.HaveBothAmounts())
		{
			priceBothObject.gameObject.SetActive(value: true);
			priceNormalObject.gameObject.SetActive(value: false);
			pricePremiumObject.gameObject.SetActive(value: false);
			priceBothObject.Init(price);
		}
		else
		{
			pricesPanel.SetActive(value: false);
		}
	}

	/// <summary>
	/// Only the first widget's tween gets OnFXShown, so the fade-out starts once, for all widgets,
	/// when that tween ends. Each phase takes half of fxDuration: 0.3 gives 0.15 s in and 0.15 s
	/// out.
	/// </summary>
	public void PlayFX()
	{
		if (widgetsFX != null && widgetsFX.Length != 0)
		{
			bool flag = false;
			if (widgetsFX != null && widgetsFX.Length != 0)
			{
				UIWidget[] array = widgetsFX;
				foreach (UIWidget uIWidget in array)
				{
					uIWidget.alpha = 0f;
					if (!flag)
					{
						TweenAlpha.Begin(uIWidget.gameObject, fxDuration / 2f, 1f).onFinished = OnFXShown;
						flag = true;
					}
					else
					{
						TweenAlpha.Begin(uIWidget.gameObject, fxDuration / 2f, 1f);
					}
				}
			}
		}
	}

	private void OnFXShown(UITweener tweener)
	{
		tweener.onFinished = null;
		if (widgetsFX != null && widgetsFX.Length != 0)
		{
			UIWidget[] array = widgetsFX;
			foreach (UIWidget widget in array)
			{
				widget.alpha = 1f;
				// Destroy is called with the finished UITweener, so it removes the tween
				// component, not the widget.
				TweenAlpha.Begin(widget.gameObject, fxDuration / 2f, 0f).onFinished = UnityEngine.Object.Destroy;
			}
		}
	}

	/// <summary>
	/// Each callback is optional; a press with no subscriber does nothing.
	/// </summary>
	private void OnBackPressed()
	{
		if (onBack != null)
		{
			onBack();
		}
	}

	private void OnConfirmPressed()
	{
		if (onConfirm != null)
		{
			onConfirm();
		}
	}

	private void OnCancelPressed()
	{
		if (onCancel != null)
		{
			onCancel();
		}
	}
}
