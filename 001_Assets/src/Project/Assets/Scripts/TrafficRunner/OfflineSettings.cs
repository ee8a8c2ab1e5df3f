/*
 * Settings that work without a server: server time is the local clock, Persist does nothing,
 * unknown price ids come back as an empty Price, and prices can be filled in by hand.
 */
using System;

using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class OfflineSettings : Settings
{
	public OfflineSettings()
	{}

	public OfflineSettings(Settings settings)
	{
		Bundles = settings.Bundles;
		ClientRevision = settings.ClientRevision;
	}

	public override DateTime CurrentServerTime { get { return DateTime.Now; } }

	internal override void Persist()
	{}

	public override Price GetPrice(int id)
	{
		Price p = base.GetPrice (id);
		return p != null ? p : new Price();
	}

	public void AddPrice(int id, int price)
	{
		Price p = new Price();
		p.Amount = price;
		pricelist_.Add(id, p);
	}

	public void AddPrice(int id, Price price)
	{
		pricelist_.Add(id, price);
	}
}
