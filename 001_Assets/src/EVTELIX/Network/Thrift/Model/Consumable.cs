/*
 * Consumable items in the Thrift model, numbered 1 to 8, so the default value 0 names none of
 * them.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum Consumable
  {
    ENGINE_UPGRADE_KIT = 1,
    FORCED_INDUCTION_KIT = 2,
    CHIP_TUNING = 3,
    TRANSMISSION_UPGRADE_KIT = 4,
    TIRE_PREP = 5,
    CHASSIS_UPGRADE_KIT = 6,
    NITROUS_KIT = 7,
    WEIGHT_REDUCTION_KIT = 8,
  }
}
