/*
 * Upgrade attribute kinds, from POWER to SHIFT_TIME, with fixed integer codes 0 to 7.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum UpgradeAttribute
  {
    POWER = 0,
    TORQUE = 1,
    WEIGHT = 2,
    DURABILITY = 3,
    GRIP = 4,
    NITRO_TORQUE = 5,
    NITRO_DURATION = 6,
    SHIFT_TIME = 7,
  }
}
