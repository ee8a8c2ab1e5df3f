/*
 * Race stage sequence modes with explicit codes; LOSS_TO_NEXT is 3, placed after ANY.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum RaceStageSequence
  {
    LOSS_TO_FIRST = 0,
    LOSS_TO_PREVIOUS = 1,
    ANY = 2,
    LOSS_TO_NEXT = 3,
  }
}
