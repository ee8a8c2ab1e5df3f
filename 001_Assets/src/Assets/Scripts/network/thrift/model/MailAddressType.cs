/*
 * Names three mail recipient kinds, each with a fixed integer code.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum MailAddressType
  {
    BROADCAST = 0,
    PERSONAL = 1,
    GROUP = 2,
  }
}
