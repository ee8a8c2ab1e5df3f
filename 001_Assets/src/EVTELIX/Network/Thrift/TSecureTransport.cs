/*
 * Wraps another Thrift transport so each flushed message leaves as one length-prefixed frame that
 * is LZ4-compressed, RC4-encrypted and HMAC-MD5 signed. Each incoming frame is verified, decrypted
 * and decompressed before Read hands out its bytes. Writes collect in memory until Flush. The
 * first Flush either runs a key handshake when no session is stored, or sends the stored session
 * id and checks the server's one-byte verdict. The nested Context carries the key, session id,
 * channel secret, MACs, sequence and timestamps.
 */
using System;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;
using Thrift.Transport;
using EVTELIX.Extensions;

namespace EVTELIX.Network.Thrift
{
    public class TSecureTransport : TTransport
    {
        readonly TTransport transport_;
        MemoryStream writeBuffer_;
        MemoryStream readBuffer_;

        /// <summary>
        /// maxLength_ caps the size accepted for an incoming frame; initialCapacity_ sizes each
        /// fresh write buffer.
        /// </summary>
        readonly int maxLength_;
        readonly int initialCapacity_;

        readonly Context context_;

        /// <summary>
        /// Starts as Connected, the enum's zero value, even before Open. Flush moves it to
        /// Negotiated and Close moves it to Disconnected.
        /// </summary>
        ChannelState channelState_;

        const int ClientVersion = 1;
        const byte ClientFlagNone = 0;
        const byte ClientFlagSessioned = 1;
        const int ClientSecretLength = 16;

        /// <summary>
        /// The per-frame IV is 16 bytes. The channel secret is 32 bytes, split into 16-byte halves
        /// for the MAC keys and the per-direction encryption keys. The server's handshake nonce may
        /// be at most twice the secret's length, 64 bytes.
        /// </summary>
        const int ChannelIvLength = 16;
        const int ChannelSecretDeriveIterations = 4;
        const int ChannelSecretLength = 32;

        enum ChannelState
        {
            Connected, Negotiated, Disconnected
        }

        /// <summary>
        /// Shared instances thrown by Flush when the server rejects a stored session; the same
        /// object is thrown every time.
        /// </summary>
        public static readonly Exception ExceptionSessionNotFound = new TTransportException("Session not found or invalidated.");
        public static readonly Exception ExceptionSessionInvalidatedByConcurrentAccess = new TTransportException("Session invalidated by concurrent access.");

        public TSecureTransport(TTransport transport, Context context, int initialCapacity, int maxLength)
        {
            this.transport_ = transport;
            this.context_ = context;
            this.initialCapacity_ = initialCapacity;
            this.maxLength_ = maxLength;
        }

        public override void Open()
        {
            // The inner transport opens first, so if it throws, the state is untouched. Afterwards
            // a fresh write buffer exists and the next Flush negotiates or resumes a session.
            transport_.Open();
            ResetWriteBuffer();
            channelState_ = ChannelState.Connected;
        }

        public override bool IsOpen
        {
            get { return transport_.IsOpen; }
        }

        public override void Close()
        {
            // With both buffers dropped, Write fails until Open runs again, and the next Read
            // starts on a new frame.
            transport_.Close();
            readBuffer_ = null;
            writeBuffer_ = null;
            channelState_ = ChannelState.Disconnected;
        }

        public override int Read(byte[] buf, int off, int len)
        {
            // Serves bytes left over from the current decrypted frame. Only when that frame is
            // used up, or none exists yet, does it block for the next frame, which replaces
            // readBuffer_ entirely. A single call never spans two frames, so it can return fewer
            // than len bytes.
            if (readBuffer_ != null)
            {
                int size = readBuffer_.Read(buf, off, len);
                if (size > 0)
                {
                    return size;
                }
            }
            ReadFrame();
            return readBuffer_.Read(buf, off, len);
        }

        public override void Write(byte[] buf, int off, int len)
        {
            // Only buffers; nothing reaches the wire until Flush.
            writeBuffer_.Write(buf, off, len);
        }

        /// <summary>
        /// Frame lengths are 3-byte big-endian, so at most 0xFFFFFF (16,777,215) bytes; e.g. bytes
        /// 01 00 00 read as 65536.
        /// </summary>
        static int ReadFrameSize(TTransport transport)
        {
            byte[] i32rd = new byte[3];
            transport.ReadAll(i32rd, 0, 3);
            return ((i32rd[0] & 0xff) << 16) |
                   ((i32rd[1] & 0xff) <<  8) |
                   ((i32rd[2] & 0xff)      );
        }

        static void WriteFrameSize(TTransport transport, int frameSize)
        {
            Debug.Assert(frameSize >= 0 && frameSize <= 0xFFFFFF);
            byte[] i32rd = new byte[3];
            i32rd[0] = (byte)(0xff & (frameSize >> 16));
            i32rd[1] = (byte)(0xff & (frameSize >> 8));
            i32rd[2] = (byte)(0xff & (frameSize));
            transport.Write(i32rd, 0, 3);
        }

        /// <summary>
        /// Writes the low 16 bits of val big-endian at offset, e.g. 258 becomes 0x01 0x02.
        /// </summary>
        static void WriteSequence(byte[] buf, int offset, int val)
        {
            Debug.Assert(val >= 0 && val <= 0xFFFF);
            buf[offset + 0] = (byte)(0xff & (val >> 8));
            buf[offset + 1] = (byte)(0xff & (val));
        }

        void ReadFrame()
        {
            // read frame size
            int frameSize = ReadFrameSize(transport_);
            // A zero-length frame is rejected, as is one above maxLength_, before any buffer is
            // allocated.
            if (frameSize <= 0 || frameSize > maxLength_)
            {
                throw new InvalidOperationException("Illegal frame size: " + frameSize);
            }
            // read frame content
            byte[] buf = new byte[frameSize];
            transport_.ReadAll(buf, 0, frameSize);
            // decrypt and create stream
            readBuffer_ = VerifyAndDecrypt(buf);
            // this will update session time if context opens a new session
            context_.UpdateSessionTime();
        }

        public override void Flush()
        {
            // With no stored session, a fresh connection first runs the handshake, which ends in
            // Negotiated. With a stored session the handshake is skipped and the session id is
            // sent in the frame header instead.
            if (channelState_ == ChannelState.Connected && (!context_.ContainsSession))
            {
                NegotiateChannelSecretUsingHandshake();
            }

            if (channelState_ == ChannelState.Negotiated || context_.ContainsSession)
            {
                // GetBuffer returns the whole backing array, which can be longer than the written
                // data, so bufferSize bounds every later use. The write buffer is swapped for a
                // new one before sending, so later Writes never touch the array being encrypted.
                int bufferSize = (int)writeBuffer_.Length;
                byte[] buffer = writeBuffer_.GetBuffer();
                ResetWriteBuffer();
                // Wire layout: 3-byte size, then for a resumed session one header byte and the
                // session id, then the 16-byte MAC, the 16-byte IV and the ciphertext. The extra
                // 256 bytes of initial capacity leave room for this overhead.
                using (var frameBuffer = new MemoryStream(bufferSize + 256))
                {
                    if (channelState_ != ChannelState.Negotiated)
                    {
                        byte headerByte = CreateClientHeaderWithFlags(ClientFlagSessioned);
                        frameBuffer.WriteByte(headerByte);
                        frameBuffer.Write(context_.SessionId, 0, context_.SessionId.Length);
                    }
                    EncryptAndSign(frameBuffer, buffer, bufferSize);
                    WriteFrameSize(transport_, (int)frameBuffer.Length);
                    transport_.Write(frameBuffer.GetBuffer(), 0, (int)frameBuffer.Length);
                    transport_.Flush();
                }

                // Only a resumed session waits for the server's answer, a 1-byte frame. Value 1
                // accepts the session, 3 means concurrent access invalidated it, and 2, any other
                // value or a frame size other than 1 means not found. Each rejection clears the
                // context, so ContainsSession turns false and the next Flush on a fresh connection
                // runs the full handshake.
                if (channelState_ != ChannelState.Negotiated)
                {
                    // read server response
                    int frameSize = ReadFrameSize(transport_);
                    if (frameSize != 1)
                    {
                        context_.Clear();
                        throw ExceptionSessionNotFound;
                    }
                    byte[] infoBuf = new byte[1];
                    transport_.Read(infoBuf, 0, 1);
                    if (infoBuf[0] == 3)
                    {
                        context_.Clear();
                        throw ExceptionSessionInvalidatedByConcurrentAccess;
                    }
                    else if (infoBuf[0] == 2)
                    {
                        context_.Clear();
                        throw ExceptionSessionNotFound;
                    }
                    else if (infoBuf[0] != 1)
                    {
                        context_.Clear();
                        throw ExceptionSessionNotFound;
                    }
                    // From here on, frames go out without the session header.
                    channelState_ = ChannelState.Negotiated;
                    // transport is not closed by peer for session
                }
            }
            else
            {
                // Reached when the channel is Disconnected and no session is stored, e.g. Flush
                // after Close.
                throw new Exception("Invalid channel state.");
            }
        }

        /// <summary>
        /// Puts version 1 in the high nibble and the flags in the low nibble: ClientFlagNone gives
        /// 0x10 and ClientFlagSessioned gives 0x11.
        /// </summary>
        static byte CreateClientHeaderWithFlags(byte flags)
        {
            byte header = (byte)(flags & 0xF);
            header |= (byte)(((ClientVersion & 0xF) << 4));
            return header;
        }

        /// <summary>
        /// Sends the header byte followed by the client nonce encrypted with the server's public
        /// key. The server's reply frame carries its nonce, accepted at 1 to 64 bytes. Both nonces
        /// go to Crypto.DeriveSecret with 4 iterations for a 32-byte secret, and storing it in the
        /// context also builds the two MACs. This runs inside the first Flush, before the buffered
        /// request is sent.
        /// </summary>
        void NegotiateChannelSecretUsingHandshake()
        {
            // generate our part of key
            byte[] clientNonce = new byte[ClientSecretLength];
            global::EVTELIX.Util.Crypto.GetRandomBytes(clientNonce);

            // send hello
            using (var helloBuffer = new MemoryStream(512))
            {
                helloBuffer.WriteByte(CreateClientHeaderWithFlags(ClientFlagNone));
                byte[] encryptedNonce = global::EVTELIX.Util.Crypto.EncryptWithPublicKey(clientNonce, context_.ServerKey);
                helloBuffer.Write(encryptedNonce, 0, encryptedNonce.Length);
                WriteFrameSize(transport_, (int)helloBuffer.Length);
                transport_.Write(helloBuffer.GetBuffer(), 0, (int)helloBuffer.Length);
                transport_.Flush();
            }
            // receive server part of key and compute our part of the key
            int serverKeyFrameLength = ReadFrameSize(transport_);
            if (serverKeyFrameLength <= 0 || serverKeyFrameLength > ChannelSecretLength * 2)
            {
                throw new InvalidOperationException("Invalid Server Nonce Length");
            }
            byte[] serverNonce = new byte[serverKeyFrameLength];
            transport_.ReadAll(serverNonce, 0, serverKeyFrameLength);
            context_.ChannelSecret = global::EVTELIX.Util.Crypto.DeriveSecret(clientNonce, serverNonce, ChannelSecretDeriveIterations, ChannelSecretLength);
            channelState_ = ChannelState.Negotiated;
        }

        MemoryStream VerifyAndDecrypt(byte[] buf)
        {
            // HMACMD5 has a 128-bit hash, so the frame starts with 16 MAC bytes. The MAC is
            // recomputed over everything after them and compared before any decryption happens.
            int hashSize = context_.ServerMac.HashSize / 8;          
            byte[] hash = context_.ServerMac.ComputeHash(buf, hashSize, buf.Length - hashSize);
            if (!global::EVTELIX.Util.Crypto.SignatureEqual(hash, 0, buf, 0, hashSize))
            {
                throw new Exception("Signature verification failed.");
            }
            return new MemoryStream(DecryptAndDecompress(buf, hashSize, buf.Length - hashSize));
        }

        byte[] DecryptAndDecompress(byte[] buf, int offset, int length)
        {
            // Incoming frames use the second half of the channel secret plus the 16-byte IV that
            // follows the MAC. RC4 then covers the rest, and the plaintext is LZ4-decompressed.
            byte[] key = KeyHash(context_.ChannelSecret, ChannelSecretLength / 2, ChannelSecretLength / 2, buf, offset, ChannelIvLength);
            byte[] decrypted = global::EVTELIX.Util.Crypto.RC4(key, buf, offset + ChannelIvLength, length - ChannelIvLength);
            byte[] uncompressedBuffer = global::EVTELIX.Util.LZ4.Decompress(decrypted);
            return uncompressedBuffer;
        }

        void EncryptAndSign(Stream output, byte[] buf, int length)
        {
            using (var tempBuffer = new MemoryStream())
            {
                // The MAC covers the IV and ciphertext written by CompressAndEncrypt and is placed
                // in front of them.
                CompressAndEncrypt(tempBuffer, buf, length);
                byte[] hash = context_.ClientMac.ComputeHash(tempBuffer.GetBuffer(), 0, (int)tempBuffer.Length);
                output.Write(hash, 0, hash.Length);
                output.Write(tempBuffer.GetBuffer(), 0, (int)tempBuffer.Length);
            }
        }

        void CompressAndEncrypt(Stream output, byte[] buf, int length)
        {
            // encrypt body and write to output
            byte[] compressedBuffer = global::EVTELIX.Util.LZ4.Compress(buf, 0, length);
            // The 2-byte sequence number is prepended to the compressed body, so it is encrypted
            // along with it. SequenceIncrementAndGet increments before returning, so the first
            // frame after a reset carries 1.
            buf = new byte[compressedBuffer.Length + 2];
            WriteSequence(buf, 0, context_.SequenceIncrementAndGet());
            Array.Copy(compressedBuffer, 0, buf, 2, compressedBuffer.Length);
            byte[] nonce = new byte[ChannelIvLength];
            global::EVTELIX.Util.Crypto.GetRandomBytes(nonce);
            // Outgoing frames use the first half of the channel secret with a fresh random IV, so
            // the RC4 key differs on every frame. The IV is written in clear before the ciphertext
            // so the peer can rebuild the key.
            byte[] key = KeyHash(context_.ChannelSecret, 0, ChannelSecretLength / 2, nonce, 0, nonce.Length);
            output.Write(nonce, 0, nonce.Length);
            byte[] encrypted = global::EVTELIX.Util.Crypto.RC4(key, buf, 0, buf.Length);
            output.Write(encrypted, 0, encrypted.Length);
        }

        void ResetWriteBuffer()
        {
            writeBuffer_ = new MemoryStream(initialCapacity_);
        }

        /// <summary>
        /// Builds a per-frame RC4 key as MD5 over 0x00, the key slice, 0x00, the IV slice and 0x00.
        /// With a 16-byte slice and a 16-byte IV, that is 35 input bytes and a 16-byte key.
        /// </summary>
        static byte[] KeyHash(byte[] key, int keyOffset, int keyLength,
            byte[] iv, int ivOffset, int ivLength)
        {
            using (var buffer = new MemoryStream())
            {
                buffer.WriteByte(0x00);
                buffer.Write(key, keyOffset, keyLength);
                buffer.WriteByte(0x00);
                buffer.Write(iv, ivOffset, ivLength);
                buffer.WriteByte(0x00);
                using (HashAlgorithm hash = HashAlgorithm.Create("MD5"))
                {
                    return hash.ComputeHash(buffer.GetBuffer(), 0, (int)buffer.Length);
                }
            }
        }

        /* Disposable */
        private bool _IsDisposed;

        protected override void Dispose(bool disposing)
        {
            // Only the two memory buffers are released; the wrapped transport is not closed or
            // disposed here, and repeated calls do nothing.
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    if (readBuffer_ != null)
                        readBuffer_.Dispose();
                    if (writeBuffer_ != null)
                        writeBuffer_.Dispose();
                }
            }
            _IsDisposed = true;
        }

        /// <summary>
        /// Abstract base whose virtual members subclasses may override. The transport reads the
        /// server key, session id and MACs from it and writes the channel secret and sequence into
        /// it.
        /// </summary>
        public abstract class Context
        {
            protected Context()
            {
            }

            public System.Security.Cryptography.RSAParameters ServerKey { get; set; }
            private int sessionSequence_;

            private byte[] sessionId_;
            /// <summary>
            /// Setting a non-null id stamps both times with now. Setting null also resets the
            /// sequence counter to 0 and clears both times. An empty array counts as non-null here,
            /// although ContainsSession treats it as no session.
            /// </summary>
            public virtual byte[] SessionId
            {
                get 
                {
                    return this.sessionId_;
                }
                set
                {
                    this.sessionId_ = value;
                    if (this.sessionId_ != null)
                    {
                        TimeSessionLastUsed = TimeSessionCreated = DateTime.Now;
                    }
                    else
                    {
                        this.sessionSequence_ = 0;
                        TimeSessionCreated = TimeSessionLastUsed = null;
                    }
                }
            }         

            protected int SessionSequence
            {
                get
                {
                    return sessionSequence_;
                }
                set
                {
                    sessionSequence_ = value;
                }
            }
            /// <summary>
            /// Interlocked makes the increment atomic across threads; the first value after a reset
            /// is 1.
            /// </summary>
            public virtual int SequenceIncrementAndGet()
            {
                return System.Threading.Interlocked.Increment(ref sessionSequence_);
            }

            /// <summary>
            /// Both limits are 1800 seconds (30 minutes). SessionActive checks them against the
            /// creation time and the last-use time.
            /// </summary>
            public virtual int SessionMaxLifeTimeInSeconds
            {
                get { return 1800; }
            }
            public virtual int SessionExpirationTimeInSeconds
            {
                get { return 1800; }
            }

            public virtual DateTime? TimeSessionCreated { get; set; }
            public virtual DateTime? TimeSessionLastUsed { get; set; }

            /// <summary>
            /// Only bumps the last-use time when a session exists; during a fresh handshake without
            /// a session id it does nothing.
            /// </summary>
            public void UpdateSessionTime()
            {
                if (ContainsSession)
                {
                    TimeSessionLastUsed = DateTime.Now;
                }
            }


            private byte[] channelSecret_;
            /// <summary>
            /// Assigning rebuilds both MACs, and assigning null removes them.
            /// </summary>
            public virtual byte[] ChannelSecret
            {
                get { return channelSecret_; }
                set
                {
                    channelSecret_ = value;
                    InitChannelSecret();
                }
            }

            protected void InitChannelSecret()
            {
                if (ChannelSecret != null)
                {
                    // ServerMac, keyed with the first 16 bytes, verifies incoming frames;
                    // ClientMac, keyed with the last 16, signs outgoing ones. The encryption
                    // halves are the other way round: outgoing data is encrypted with the first
                    // half and incoming data decrypted with the second.
                    ServerMac = new HMACMD5(ChannelSecret.SubArray(0, ChannelSecretLength / 2));
                    ServerMac.Initialize();
                    ClientMac = new HMACMD5(ChannelSecret.SubArray(ChannelSecretLength / 2, ChannelSecretLength / 2));
                    ClientMac.Initialize();
                }
                else
                {
                    ServerMac = null;
                    ClientMac = null;
                }
            }

            internal HMAC ClientMac { get; set; }
            internal HMAC ServerMac { get; set; }

            /// <summary>
            /// A session needs both a non-empty id and a non-empty channel secret; either alone
            /// does not count.
            /// </summary>
            public bool ContainsSession {
                get
                {
                    return (SessionId != null && SessionId.Length > 0) && (ChannelSecret != null && ChannelSecret.Length > 0);
                }
            }

            /// <summary>
            /// True only if a session exists, both timestamps are set, and both the creation time
            /// and the last use lie within 1800 seconds of now. Math.Abs makes times in the future
            /// count the same way. Example: created 1000 s ago and last used 100 s ago gives true;
            /// created 2000 s ago gives false whatever the last use.
            /// </summary>
            public bool SessionActive 
            {
                get
                {
                    if (ContainsSession)
                    {
                        if (TimeSessionCreated != null)
                        {
                            if (TimeSessionLastUsed != null)
                            {
                                if (Math.Abs(TimeSessionCreated.Value.Subtract(DateTime.Now).TotalSeconds) > SessionMaxLifeTimeInSeconds)
                                {
                                    return false;
                                }
                                if (Math.Abs(TimeSessionLastUsed.Value.Subtract(DateTime.Now).TotalSeconds) > SessionExpirationTimeInSeconds)
                                {
                                    return false;
                                }
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Resets through the property setters, so the times, the sequence and both MACs are
            /// cleared too.
            /// </summary>
            public void Clear()
            {
                SessionId = null;
                ChannelSecret = null;
            }
        }
    }
}
