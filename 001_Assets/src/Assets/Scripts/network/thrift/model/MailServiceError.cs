/*
 * Error codes for the mail service; numbering starts at 1, so 0 matches none of the named values.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  public enum MailServiceError
  {
    MAILBOX_FULL = 1,
    MAX_HEADER_SIZE_EXCEEDED = 2,
    MAX_BODY_SIZE_EXCEEDED = 3,
    DAILY_SENDING_QUOTA_EXCEEDED = 4,
    MAIL_ADDRESS_WRONG = 5,
    MAIL_TYPE_WRONG = 6,
  }
}
