/*
 * Categories of mail message, numbered one after another from 0 to 6 with explicit integer codes.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum MailType
  {
    SYSTEM = 0,
    ORDINARY = 1,
    GROUP = 2,
    SUPPORT = 3,
    INVITE = 4,
    GIFT = 5,
    FROM_DEVELOPERS = 6,
  }
}
