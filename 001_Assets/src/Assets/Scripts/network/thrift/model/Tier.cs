/*
 * Three tiers ordered STREET, RACE, PRO with integer codes 0 to 2.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum Tier
  {
    STREET = 0,
    RACE = 1,
    PRO = 2,
  }
}
