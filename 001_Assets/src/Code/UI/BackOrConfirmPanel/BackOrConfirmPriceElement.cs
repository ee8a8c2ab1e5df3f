/*
 * Writes a Price into an optional normal-price label and an optional premium label, skipping
 * whichever is unset. A null price shows a placeholder text and a premium amount of 0.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class BackOrConfirmPriceElement : MonoBehaviour
{
	public UILabel labelPriceNormal;

	public ScreenPremiumAmountLabel labelPricePremium;

	public void Init(Price price)
	{
		if (price == null)
		{
			if (labelPriceNormal != null)
			{
				labelPriceNormal.text = "$ -.-";
			}
			if (labelPricePremium != null)
			{
				labelPricePremium.Init(0);
			}
			return;
		}
		if (labelPriceNormal != null)
		{
			labelPriceNormal.text = "$ " + price.Amount;
		}
		if (labelPricePremium != null)
		{
			labelPricePremium.Init(price.PremiumAmount);
		}
	}
}
