/*
 * Five upgrade units whose codes are one less than their names' numbers.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum UpgradeUnit
  {
    UNIT_1 = 0,
    UNIT_2 = 1,
    UNIT_3 = 2,
    UNIT_4 = 3,
    UNIT_5 = 4,
  }
}
