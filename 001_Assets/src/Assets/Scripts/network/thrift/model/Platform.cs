/*
 * Client platform codes start at 1, so a default value matches none.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum Platform
  {
    IOS = 1,
    ANDROID = 2,
    STANDALONE = 3,
  }
}
