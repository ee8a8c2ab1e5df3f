/*
 * Texture quality setting: LOW 0, HIGH 1, or AUTO 2.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum TextureQuality
  {
    LOW = 0,
    HIGH = 1,
    AUTO = 2,
  }
}
