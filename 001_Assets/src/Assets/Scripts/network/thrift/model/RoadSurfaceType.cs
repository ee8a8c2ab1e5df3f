using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// Defines race road surface types
  /// </summary>
  public enum RoadSurfaceType
  {
    /// <summary>
    /// The only surface; zero is also the C# default, so an unset value reads as ASPHALT.
    /// </summary>
    ASPHALT = 0,
  }
}
