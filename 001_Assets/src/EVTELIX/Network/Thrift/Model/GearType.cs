/*
 * Gear types in the Thrift model, explicitly numbered 0 to 4.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum GearType
  {
    GEAR_0WD = 0,
    GEAR_FWD = 1,
    GEAR_RWD = 2,
    GEAR_4WD = 3,
    GEAR_AWD = 4,
  }
}
