/*
 * Two mailbox kinds, incoming and sent, coded as 0 and 1.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum MailBoxType
  {
    INBOX = 0,
    SENT_ITEMS = 1,
  }
}
