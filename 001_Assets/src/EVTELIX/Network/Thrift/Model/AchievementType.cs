/*
 * Achievement kinds in the Thrift model, with the explicit values 0 and 1.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum AchievementType
  {
    CAR_FIRST_OF_BRAND = 0,
    CAR_FIRST_IN_GARAGE = 1,
  }
}
