/*
 * Defines coded reasons a race entry is refused, based on car attributes and the player's fame or
 * career stage.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// Race restriction error codes
  /// </summary>
  public enum RestrictionErrorCode
  {
    /// <summary>
    /// Explicit values fix the integer behind each code.
    /// </summary>
    INVALID_CAR_CLASS_TIER = 0,
    INVALID_CAR_COUNTRY = 1,
    INVALID_CAR_MARK = 2,
    INVALID_CAR_MODEL = 3,
    INVALID_CAR_POWER = 4,
    INVALID_CAR_POWER_PER_WEIGHT = 5,
    INVALID_CAR_ENGINE = 6,
    INVALID_CAR_DISPLACEMENT = 7,
    INVALID_USER_FAME = 8,
    INVALID_CAREER_STAGE = 9,
  }
}
