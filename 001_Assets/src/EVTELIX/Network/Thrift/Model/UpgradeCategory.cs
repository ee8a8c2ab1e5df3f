/*
 * Names the car upgrade groups, each with a fixed integer code, zero to six.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum UpgradeCategory
  {
    ENGINE = 0,
    FORCED_INDUCTION = 1,
    DRIVETRAIN = 2,
    INTAKE = 3,
    TIRES = 4,
    WEIGHT = 5,
    NITRO = 6,
  }
}
