/*
 * Pins down EngineBlowRandomizer: how the blow probability grows with how far the first argument
 * exceeds the second and shrinks with durability, and that a randomizer seeded with 0 gives a
 * fixed, roughly even sequence of blow decisions.
 */
using NUnit.Framework;
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

[TestFixture]
public class EngineBlowRandomizerTest
{
	[Test]
	public void EngineBlowProbabilityCalculatedCorrectly()
	{
		var randomizer = new EngineBlowRandomizer(0);
		var durabilityFixedPrecision = (int)network_commonConstants.FIXED_FLOAT_PRECISION * 100;
		
		Assert.That(randomizer.GetEngineBlowProbability(100, 100, durabilityFixedPrecision), Is.EqualTo(0));
		Assert.That(randomizer.GetEngineBlowProbability(101, 100, durabilityFixedPrecision), Is.EqualTo(0));
		// Results grow with the square of the excess: 5 over gives 625, 10 gives 2500 (four
		// times), 20 gives 10000, while 0 or 1 over gives 0.
		Assert.That(randomizer.GetEngineBlowProbability(110, 100, durabilityFixedPrecision), Is.EqualTo(2500));
		Assert.That(randomizer.GetEngineBlowProbability(120, 100, durabilityFixedPrecision), Is.EqualTo(10000));
		Assert.That(randomizer.GetEngineBlowProbability(105, 100, durabilityFixedPrecision), Is.EqualTo(625));
	}
	
	[Test]
	public void ProbabilityIsInfluencedByDurability()
	{	
		var randomizer = new EngineBlowRandomizer(0u);
		
		// Inverse to durability: 100000 gives 2500, half of that (50000) doubles it to 5000, and
		// 100 gives a thousand times as much.
		Assert.That(randomizer.GetEngineBlowProbability(110, 100, 50000), Is.EqualTo(5000));
		Assert.That(randomizer.GetEngineBlowProbability(110, 100, 100), Is.EqualTo(2500000));
		Assert.That(randomizer.GetEngineBlowProbability(110, 100, 100000), Is.EqualTo(2500));
	}
	
	[Test]
	public void RandomizationIsPredictable()
	{
		var randomizer = new EngineBlowRandomizer(0u);
		// With seed 0 this exact true/false sequence must repeat; changing the generator or the
		// draws per call breaks it.
		Assert.False(randomizer.IsEngineBlown(0));
		Assert.True(randomizer.IsEngineBlown(10000));
		Assert.True(randomizer.IsEngineBlown(5000));
		Assert.False(randomizer.IsEngineBlown(5000));
		Assert.False(randomizer.IsEngineBlown(5000));
		Assert.False(randomizer.IsEngineBlown(5000));
		Assert.False(randomizer.IsEngineBlown(5000));
		Assert.True(randomizer.IsEngineBlown(5000));
		Assert.True(randomizer.IsEngineBlown(5000));
		Assert.True(randomizer.IsEngineBlown(10000000));
	}
	
	[Test]
	public void RandomizationIsDistributed()
	{
		var randomizer = new EngineBlowRandomizer(0u);
		var blown = 0;
		for(int i = 0; i < 1000; i++)
		{
			if(randomizer.IsEngineBlown(5000))
				blown++;
		}
		// Passes only if between 40% and 60% of the 1000 draws at 5000 blow.
		Assert.That(Mathf.Abs(blown/1000f - 0.5f), Is.LessThan(0.1f));
	}
}
