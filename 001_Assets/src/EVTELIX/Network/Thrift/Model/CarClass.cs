/*
 * Car classes in the Thrift model, numbered 1 to 8, with no member at 0.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum CarClass
  {
    COMPACT_SPORTS = 1,
    STREET_RACER = 2,
    CLASSIC_MUSCLE = 3,
    MODERN_SPORTS = 4,
    LUXURY_SPORTS = 5,
    MODERN_MUSCLE = 6,
    SUPERCAR = 7,
    EXOTIC = 8,
  }
}
