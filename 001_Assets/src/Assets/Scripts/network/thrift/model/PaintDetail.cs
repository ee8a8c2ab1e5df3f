/*
 * Car body regions for painting, coded 0 to 8, with ALL as a separate value 9.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum PaintDetail
  {
    DOORS = 0,
    FRONT_BUMPER = 1,
    REAR_BUMPER = 2,
    HOOD = 3,
    MAIN = 4,
    MIRRORS = 5,
    SPOILER = 6,
    TOP = 7,
    TRUNK = 8,
    ALL = 9,
  }
}
