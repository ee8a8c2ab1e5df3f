/*
 * Keeps a player's mail as an inbox and an outbox, each keyed by mail id, plus a separate map of
 * per-mail read flags, and saves or restores all three as one binary record. Callers merge fetched
 * mail in with the range adders, prune it by id, and query counts, the highest ids and how many
 * inbox mails are unread. Read flags are held apart from the mail, so clearing or removing mail
 * leaves its flag in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;

namespace EVTELIX
{
    public class PlayerMail : EVTELIX.Util.IBinarySerializable
    {
        public PlayerMail()
        {
            this.Version = 0;
            this._inbox = new Dictionary<long, Mail>();
            this._outbox = new Dictionary<long, Mail>();
            this._readStatus = new Dictionary<long, MailReadStatus>();
        }

        /// <summary>
        /// Reads fields in the exact order GetBinaryData writes them: a leading byte that is
        /// skipped, the version, inbox mails, outbox mails, then read flags. A repeated id in any
        /// list makes Dictionary.Add throw, so the loaded data must hold unique ids.
        /// </summary>
        public PlayerMail(BinaryReader reader)
        {
            this._inbox = new Dictionary<long, Mail>();
            this._outbox = new Dictionary<long, Mail>();
            this._readStatus = new Dictionary<long, MailReadStatus>();
            reader.ReadByte();
            // The version is restored as written; nothing here checks or acts on its value.
            this.Version = reader.ReadInt32();
            List<Mail> list = EVTELIX.Util.Serialization.ReadThriftList<Mail>(reader);
            foreach (Mail mail in list)
            {
                this._inbox.Add(mail.Id, mail);
            }
            List<Mail> list2 = EVTELIX.Util.Serialization.ReadThriftList<Mail>(reader);
            foreach (Mail mail2 in list2)
            {
                this._outbox.Add(mail2.Id, mail2);
            }
            List<MailReadStatus> list3 = EVTELIX.Util.Serialization.ReadList<MailReadStatus>(new object[]
            {
                reader
            });
            foreach (MailReadStatus mailReadStatus in list3)
            {
                this._readStatus.Add(mailReadStatus.MailId, mailReadStatus);
            }
        }


        public int Version { get; set; }
        public void GetBinaryData(BinaryWriter writer)
        {
            // This leading byte is what the reading constructor skips; dropping it would shift
            // every later field by one byte.
            writer.Write((byte)0);
            writer.Write(this.Version);
            EVTELIX.Util.Serialization.WriteThriftCollection<Mail>(writer, this._inbox.Values);
            EVTELIX.Util.Serialization.WriteThriftCollection<Mail>(writer, this._outbox.Values);
            EVTELIX.Util.Serialization.WriteCollection<MailReadStatus>(writer, this._readStatus.Values);
        }

        public List<Mail> GetInboxMails()
        {
            // ToList builds a new list, so the caller can change the list without touching the
            // inbox, though the Mail objects are shared.
            return this._inbox.Values.ToList<Mail>();
        }

        public List<Mail> GetOutboxMails()
        {
            return this._outbox.Values.ToList<Mail>();
        }

        /// <summary>
        /// A non-null inbox mail counts as unread when it has no read flag at all or its flag is
        /// false. Example: inbox ids 5, 7 and 9, with 5 flagged read, 7 flagged unread and 9 never
        /// flagged, gives 2.
        /// </summary>
        public uint GetUnreadedInboxCount()
        {
            uint result = 0u;
            foreach (KeyValuePair<long, Mail> keyValuePair in this._inbox)
            {
                if (keyValuePair.Value != null)
                {
                    if (this._readStatus.ContainsKey(keyValuePair.Key))
                    {
                        if (!this._readStatus[keyValuePair.Key].IsRead)
                        {
                            result += 1u;
                        }
                    }
                    else
                    {
                        result += 1u;
                    }
                }
            }
            return result;
        }

        public bool IsMailRead(long mailId)
        {
            // A mail with no recorded flag reports false, so a new mail is unread by default.
            return this._readStatus.ContainsKey(mailId) && this._readStatus[mailId] != null && this._readStatus[mailId].IsRead;
        }

        public void SetMailReadedMark(long mailId, bool flag)
        {
            // Each call stores a new status object rather than changing the old one, because
            // MailReadStatus has no setter; any id is accepted, even one not in either box.
            if (!this._readStatus.ContainsKey(mailId))
            {
                this._readStatus.Add(mailId, new MailReadStatus(mailId, flag));
            }
            else
            {
                this._readStatus[mailId] = new MailReadStatus(mailId, flag);
            }
        }

        public List<long> GetInboxIds()
        {
            List<long> list = new List<long>();
            // Returns the Id held in each non-null mail; entries with a null value are skipped.
            foreach (KeyValuePair<long, Mail> keyValuePair in this._inbox)
            {
                if (keyValuePair.Value != null)
                {
                    list.Add(keyValuePair.Value.Id);
                }
            }
            return list;
        }

        public List<long> GetOutboxIds()
        {
            List<long> list = new List<long>();
            foreach (KeyValuePair<long, Mail> keyValuePair in this._outbox)
            {
                if (keyValuePair.Value != null)
                {
                    list.Add(keyValuePair.Value.Id);
                }
            }
            return list;
        }

        public void ClearInbox()
        {
            // Only the mails go; read flags stay, so a mail added back later under the same id
            // keeps its old read state.
            this._inbox.Clear();
        }

        public void ClearOutbox()
        {
            this._outbox.Clear();
        }

        /// <summary>
        /// Acts as an upsert: a new id is added, and an existing id has its mail replaced by the
        /// incoming one, so the last duplicate in the range wins.
        /// </summary>
        public void AddInboxRange(List<Mail> range)
        {
            foreach (Mail mail in range)
            {
                if (!this._inbox.ContainsKey(mail.Id))
                {
                    this._inbox.Add(mail.Id, mail);
                }
                else
                {
                    this._inbox[mail.Id] = mail;
                }
            }
        }

        public void AddOutboxRange(List<Mail> range)
        {
            foreach (Mail mail in range)
            {
                if (!this._outbox.ContainsKey(mail.Id))
                {
                    this._outbox.Add(mail.Id, mail);
                }
                else
                {
                    this._outbox[mail.Id] = mail;
                }
            }
        }

        public int CountInbox()
        {
            return this._inbox.Count;
        }

        public int CountOutbox()
        {
            return this._outbox.Count;
        }

        /// <summary>
        /// Returns the largest id among non-null inbox mails, starting from 0. Example: ids 3, 12
        /// and 8 give 12; an empty inbox, or one with only non-positive ids, gives 0.
        /// </summary>
        public long LastInboxId()
        {
            long num = 0L;
            foreach (KeyValuePair<long, Mail> keyValuePair in this._inbox)
            {
                if (keyValuePair.Value != null)
                {
                    if (keyValuePair.Value.Id > num)
                    {
                        num = keyValuePair.Value.Id;
                    }
                }
            }
            return num;
        }

        public long LastOutboxId()
        {
            long num = 0L;
            foreach (KeyValuePair<long, Mail> keyValuePair in this._outbox)
            {
                if (keyValuePair.Value != null)
                {
                    if (keyValuePair.Value.Id > num)
                    {
                        num = keyValuePair.Value.Id;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Looks up by mail.Id only, so any Mail with the same id removes the stored entry; an
        /// absent id does nothing, and its read flag stays.
        /// </summary>
        public void RemoveInbox(Mail mail)
        {
            if (this._inbox.ContainsKey(mail.Id))
            {
                this._inbox.Remove(mail.Id);
            }
        }

        /// <summary>
        /// Ids not in the inbox are skipped, so the list may hold unknown or repeated ids.
        /// </summary>
        public void RemoveInboxMails(List<long> mailIds)
        {
            foreach (long key in mailIds)
            {
                if (this._inbox.ContainsKey(key))
                {
                    this._inbox.Remove(key);
                }
            }
        }

        public void RemoveOutbox(Mail mail)
        {
            if (this._outbox.ContainsKey(mail.Id))
            {
                this._outbox.Remove(mail.Id);
            }
        }

        public void RemoveOutboxMails(List<long> mailIds)
        {
            foreach (long key in mailIds)
            {
                if (this._outbox.ContainsKey(key))
                {
                    this._outbox.Remove(key);
                }
            }
        }

        private readonly Dictionary<long, Mail> _inbox;
        private readonly Dictionary<long, Mail> _outbox;
        private readonly Dictionary<long, MailReadStatus> _readStatus;

        /// <summary>
        /// Immutable pair of mail id and read flag; to change the flag a new instance replaces the
        /// old one.
        /// </summary>
        private class MailReadStatus : EVTELIX.Util.IBinarySerializable
        {
            public MailReadStatus(long mailId, bool read)
            {
                this._mailId = mailId;
                this._read = read;
            }

            /// <summary>
            /// Reads an 8-byte id and then a 1-byte bool, matching GetBinaryData below.
            /// </summary>
            public MailReadStatus(BinaryReader reader)
            {
                this._mailId = reader.ReadInt64();
                this._read = reader.ReadBoolean();
            }

            public long MailId
            {
                get
                {
                    return this._mailId;
                }
            }

            public bool IsRead
            {
                get
                {
                    return this._read;
                }
            }

            public void GetBinaryData(BinaryWriter writer)
            {
                writer.Write(this._mailId);
                writer.Write(this._read);
            }

            private readonly long _mailId;
            private readonly bool _read;
        }
    }
}
