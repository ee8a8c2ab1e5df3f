/*
 * Three quality grades ordered from POOR at 0 to PERFECT at 2.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum Quality
  {
    POOR = 0,
    GOOD = 1,
    PERFECT = 2,
  }
}
