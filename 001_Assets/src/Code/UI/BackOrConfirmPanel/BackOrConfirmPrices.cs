/*
 * Shows exactly one of the both, normal or premium price elements to match a Price, or a free
 * marker when there is nothing to charge. Unlike BackOrConfirmPanelController.ShowPrice, the
 * both-amounts case is tested first, and the optional free marker is kept in step with the other
 * elements.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class BackOrConfirmPrices : MonoBehaviour
{
	[SerializeField]
	private BackOrConfirmPriceElement priceBoth;

	[SerializeField]
	private BackOrConfirmPriceElement priceNormal;

	[SerializeField]
	private BackOrConfirmPriceElement pricePremium;

	[SerializeField]
	private GameObject priceFree;

	public void Init(Price price)
	{
		if (price == null)
		{
			priceBoth.gameObject.SetActive(value: false);
			priceNormal.gameObject.SetActive(value: false);
			pricePremium.gameObject.SetActive(value: false);
			// Without a free marker, the normal element is shown with the null placeholder
			// instead.
			if (priceFree != null)
			{
				priceFree.SetActive(value: true);
			}
			else
			{
				priceNormal.gameObject.SetActive(value: true);
				priceNormal.Init(null);
			}
		}
		else if (price.HaveBothAmounts())
		{
			priceBoth.gameObject.SetActive(value: true);
			priceNormal.gameObject.SetActive(value: false);
			pricePremium.gameObject.SetActive(value: false);
			if (priceFree != null)
			{
				priceFree.SetActive(value: false);
			}
			priceBoth.Init(price);
		}
		else if (price.HaveAmountAndNoPremium())
		{
			priceBoth.gameObject.SetActive(value: false);
			priceNormal.gameObject.SetActive(value: true);
			pricePremium.gameObject.SetActive(value: false);
			if (priceFree != null)
			{
				priceFree.SetActive(value: false);
			}
			priceNormal.Init(price);
		}
		else if (price.HavePremiumAndNoAmount())
		{
			priceBoth.gameObject.SetActive(value: false);
			priceNormal.gameObject.SetActive(value: false);
			pricePremium.gameObject.SetActive(value: true);
			if (priceFree != null)
			{
				priceFree.SetActive(value: false);
			}
			pricePremium.Init(price);
		}
		else
		{
			// A price with neither amount is treated the same as a null price.
			priceBoth.gameObject.SetActive(value: false);
			priceNormal.gameObject.SetActive(value: false);
			pricePremium.gameObject.SetActive(value: false);
			if (priceFree != null)
			{
				priceFree.SetActive(value: true);
			}
			else
			{
				priceNormal.gameObject.SetActive(value: true);
				priceNormal.Init(null);
			}
		}
	}
}
