/*
 * Distances in the Thrift model, explicitly numbered 0 to 10, so each member is identified by its
 * number and not by its place in the list.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum Distance
  {
    DISTANCE_1_8 = 0,
    DISTANCE_1_4 = 1,
    DISTANCE_1_2 = 2,
    DISTANCE_1 = 3,
    DISTANCE_0 = 4,
    HALF_MILE = 5,
    DISTANCE_60FT = 6,
    DISTANCE_85FT = 7,
    DISTANCE_165FT = 8,
    DISTANCE_330FT = 9,
    DISTANCE_1000FT = 10,
  }
}
