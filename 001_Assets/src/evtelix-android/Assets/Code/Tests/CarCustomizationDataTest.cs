/*
 * Checks that CarCustomizationData.FromColor packs a Color into an int with red in the lowest
 * byte, green in the next and blue in the third, and that ToColor turns those ints back into the
 * same colors.
 */
using System;

using Object = UnityEngine.Object;

using UnityEngine;
using NUnit.Framework;
using static EVTELIX.Network.Client;
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.Bundles;

[TestFixture]
public class CarCustomizationDataTest
{
	[Test]
	public void FromColor()
	{
		Assert.That(CarCustomizationData.FromColor(Color.red), Is.EqualTo(255));
		// 65280 is 0xFF00, so full green fills bits 8 to 15.
		Assert.That(CarCustomizationData.FromColor(Color.green), Is.EqualTo(65280));
		Assert.That(CarCustomizationData.FromColor(Color.blue), Is.EqualTo(16711680));
	}
		
	[Test]
	public void ToColor()
	{
		Assert.That(CarCustomizationData.ToColor(255), Is.EqualTo(Color.red));
		Assert.That(CarCustomizationData.ToColor(65280), Is.EqualTo(Color.green));
		Assert.That(CarCustomizationData.ToColor(16711680), Is.EqualTo(Color.blue));
	}
}
