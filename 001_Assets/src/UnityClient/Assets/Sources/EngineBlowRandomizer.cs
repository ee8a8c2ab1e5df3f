/*
 * Engine-blow check with a deterministic outcome: the probability grows with the square of the
 * over-rev and shrinks with durability, and a seeded generator decides the result.
 */
using EVTELIX.Network.Thrift.Model;

public class EngineBlowRandomizer
{
	private uint randomSeed;
	static uint percent100 = (uint)network_commonConstants.FIXED_FLOAT_PRECISION * 100;

	public EngineBlowRandomizer(uint randomSeed)
	{
		this.randomSeed = randomSeed;
	}
	
	public int GetEngineBlowProbability(int rpm, int stockLimit, int durability)
	{
		// Only revs more than 1% over the limit count; for rpm 1100 and limit 1000, p = 50, giving
		// 2500·percent100/durability.
		if (rpm * 100 > stockLimit * 101)
		{
			uint p = (uint)((rpm - stockLimit) * 500 / stockLimit);
			return (int)(p * p * percent100 / durability);
		}
		return 0;
	}
	
	public bool IsEngineBlown(int probability)
	{
		// The seed is kept in 0..9999, so probability is measured out of 10000.
		randomSeed = (randomSeed * 36969 + 18001) % 10000;
		return randomSeed < probability;
	}
	
	public bool IsEngineBlown(int rpm, int stockLimit, int durability)
	{
		return IsEngineBlown(GetEngineBlowProbability(rpm, stockLimit, durability));
	}
}
