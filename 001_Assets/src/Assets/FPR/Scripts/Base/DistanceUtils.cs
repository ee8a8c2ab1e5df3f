#define EVTELIX_DEBUG

using EVTELIX.Network.Thrift.Model;

namespace EVTELIX {
	/// <summary>
	/// This utility class provides a central location for converting game distances
	/// keys into a meaningful distances and informing the server itself as to the
	/// right distance chioce client-side. Note that negative distance values will return a
	/// value of 0m.
	/// </summary>
	public static class DistanceUtils {
		public const float MILE   = 1609.344f;	// in meters
		public const float FOOT   = 0.3048f;	// in meters
		
		public const float MIN_DISTANCE = 18.2f; //See distance keys below

		public const float MAX_DISTANCE = 1610;

		public static float ToValue(this Distance d) {
			
			switch (d) {
				case Distance.DISTANCE_1:
					return DistanceUtils.MILE;
				case Distance.DISTANCE_1_2:
					return DistanceUtils.MILE / 2;
				case Distance.DISTANCE_1_4:
					return DistanceUtils.MILE / 4;
				case Distance.DISTANCE_1000FT:
					return DistanceUtils.FOOT * 1000;
				case Distance.DISTANCE_1_8:
					return DistanceUtils.MILE / 8;
				case Distance.DISTANCE_330FT:
					return DistanceUtils.FOOT * 330;
				case Distance.DISTANCE_165FT:
					return DistanceUtils.FOOT * 165;
				case Distance.DISTANCE_85FT:
					return DistanceUtils.FOOT * 85;
				case Distance.DISTANCE_60FT:
					return DistanceUtils.FOOT * 60;
				default:
					return 0;
			}
		}

		public static bool ValidDistance(this float meters) {
			return (meters > MIN_DISTANCE && meters < MAX_DISTANCE);
		}
	
		/// 
		/// <summary>
		/// Rounds up the specified meters to the largest possible Distance enumeration
		/// 
		/// </summary>
		/// <param name="meters"></param>
		/// <returns></returns>
		public static Distance RoundUp(this float meters) {
			return RoundDown(meters + 0.1f);	// 0.1m is too small to matter
		}

		/// <summary>
		///  Rounds down the specified meters to the smallest possible Distance
		///  enumeration
		/// 
		/// </summary>
		/// <param name="meters"></param>
		/// <returns></returns>
		public static Distance RoundDown(this float meters) {
			if (meters > ToValue(Distance.DISTANCE_1)) {
				return Distance.DISTANCE_1;
			}
			if (meters > ToValue(Distance.DISTANCE_1_2)) {
				return Distance.DISTANCE_1_2;
			}
			if (meters > ToValue(Distance.DISTANCE_1_4)) {
				return Distance.DISTANCE_1_4;
			}
			if (meters > ToValue(Distance.DISTANCE_1000FT)) {
				return Distance.DISTANCE_1000FT;
			}
			if (meters > ToValue(Distance.DISTANCE_1_8)) {
				return Distance.DISTANCE_1_8;
			}
			if (meters > ToValue(Distance.DISTANCE_330FT)) {
				return Distance.DISTANCE_330FT;
			}
			if (meters > ToValue(Distance.DISTANCE_165FT)) {
				return Distance.DISTANCE_165FT;
			}
			if (meters > ToValue(Distance.DISTANCE_85FT)) {
				return Distance.DISTANCE_85FT;
			}
			return Distance.DISTANCE_60FT;
		}

		public static float Meters(this Distance d) {
			float value = ToValue(d);

			Debug.Assert(value > 0, "Unexpected distance " + d);
			return value;
		}
	}

}
