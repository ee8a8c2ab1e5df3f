namespace EVTELIX.Extensions
{
	public static class FloatExtensions
	{
		// The fixed-point form (x1000) the Thrift model carries floats in.
		public static int ToFixedFloat(this float value)
		{
			return Upgrades.ToFixedFloat(value);
		}
	}
}
