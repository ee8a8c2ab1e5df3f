// Stand-in for the Unity engine: Random, a xorshift128 generator, deterministic from a settable seed.
namespace UnityEngine
{
	public sealed class Random
	{
		static uint s0, s1, s2, s3;
		static int s_Seed;

		static Random() { seed = 0; }

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// in [0, 1], both ends included
		public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }

		public static float Range(float min, float max)
		{
			float t = value;
			return min * (1f - t) + max * t;
		}

		// max excluded; when max < min, the result lies in (max, min]
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(Next() % (uint)(max - min));
			if (min > max) return min - (int)(Next() % (uint)(min - max));
			return min;
		}
	}
}
