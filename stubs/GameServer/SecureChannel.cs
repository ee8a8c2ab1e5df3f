// Stand-in for the game's server: the server side of the client's TSecureTransport (handshake, session resume, signed RC4 + LZ4 frames).
using System;
using System.IO;
using System.Security.Cryptography;

namespace GameServer
{
    using EVTELIX.Util;

    public class SecureChannel
    {
        const int Version = 1, FlagNone = 0, IvLength = 16, SecretLength = 32, SessionIdLength = 16;
        const byte SessionOk = 1, SessionNotFound = 2, SessionInvalidated = 3;

        // The private half of the key whose public half is Client.cs's development server key.
        const string PrivateKeyPem = @"-----BEGIN RSA PRIVATE KEY-----
MIICXAIBAAKBgQCragQw/Rqht9pRZ5dbp07xp76PtyjbtM51BwU0k0p8QnG4bplV
Y29IYBFlc1jwkEDDsJivbx5JyoGHAlhyzE+1AdWObWSMbJjnUsj4I4JFi5x164ng
HcXm6FGtOHiyhrK1MhE1Ed62elmS+OEqpQrOQYuzQYVlaGXh/lwFOGeb+QIDAQAB
AoGBAJTzBrla9m1YSUk7bvahp6OtU5WmXsarkkt20jshUjQvuIm+8VaVlPmbIQK6
/Kntb5mcNtEbCYKtiWg7zYfTqd3/CJTiSru4Nh0c4v3d2b4scttxd63WOlq8lGLe
8PIYxIvsOTq3J8BNmS0xzAYlr2C/1a1HbPEUrBQw65L2bFwBAkEA3mAABRCPhLrs
Uz20n7ldagBGTpCwNhcF4zsiiK9xi9xPa22iUfDqEui63BNc5DPZ7r28sD9KGHWm
KtrjsuMd2QJBAMVVWiQSneWu4aYojUnQla1WmUm0sw1aZf8arg8Wg88F60ijgY7P
kwUFvCNhLcinmUBqruzJ7OnIBgoh+W6l+yECQBj/Q6FOHkP2WzB0REScKrMKutyE
CTrbVa8Ya6ZfymzFZCwYU+HQKg/cF307s/p3Fa1vqLFLPAIJ35b7qhLm0ukCQAvl
hGSuVqSVMXdh9Hqhv5ROpzkhUrYYYBPMGPhB5Dpj4fZkHRht/TANU3VSk38IU53l
kJwn5EeHzo1n1PDNwuECQBBqV95GGr4s5KoHXQAB85B1jyl5ON6ZJjU9RwuOz1l0
NOxGrULIBrf8px5TXLnCFSUTy/XlgZZLBOfrDKFQcTU=
-----END RSA PRIVATE KEY-----";
        static readonly RSA Key = LoadKey();

        readonly Stream stream_;
        readonly State state_;

        public SecureChannel(Stream stream, State state)
        {
            stream_ = stream;
            state_ = state;
        }

        public byte[] Secret { get; private set; }
        public int Sequence { get; private set; }
        public Session Session { get; set; }

        static RSA LoadKey()
        {
            var rsa = RSA.Create();
            rsa.ImportFromPem(PrivateKeyPem);
            return rsa;
        }

        // Serves the connection's frames until the client closes it; handle maps a request payload to a response payload.
        public void Run(Func<byte[], SecureChannel, byte[]> handle)
        {
            for (byte[] frame; (frame = ReadFrame()) != null;)
            {
                byte[] payload;
                if (Secret == null)
                {
                    if (frame[0] >> 4 != Version) return;
                    if ((frame[0] & 0xF) == FlagNone)
                    {
                        Hello(frame);
                        continue;
                    }
                    if (frame.Length < 1 + SessionIdLength) return;
                    var id = frame[1..(1 + SessionIdLength)];
                    byte answer;
                    lock (state_)
                    {
                        var session = state_.FindSession(id);
                        payload = session == null ? null : Open(frame, 1 + SessionIdLength, session.Secret);
                        answer = payload == null ? SessionNotFound : Follows(session.Sequence, Sequence) ? SessionOk : SessionInvalidated;
                        if (answer == SessionInvalidated) state_.Sessions.Remove(Convert.ToHexString(id));
                        if (answer == SessionOk)
                        {
                            Session = session;
                            Secret = session.Secret;
                        }
                    }
                    WriteFrame(new[] { answer });
                    if (answer != SessionOk) return;
                }
                else
                {
                    payload = Open(frame, 0, Secret);
                    if (payload == null || (Session != null && !Follows(Session.Sequence, Sequence))) return;
                }
                if (Session != null)
                {
                    Session.Sequence = Sequence;
                    Session.LastUsed = DateTime.UtcNow;
                }
                WriteFrame(Seal(handle(payload, this)));
            }
        }

        // Client hello: header byte, then the client nonce encrypted with the server's public key; the answer is the server nonce.
        void Hello(byte[] frame)
        {
            var clientNonce = Key.Decrypt(frame[1..], RSAEncryptionPadding.Pkcs1);
            var serverNonce = new byte[SecretLength];
            Crypto.GetRandomBytes(serverNonce);
            WriteFrame(serverNonce);
            Secret = Crypto.DeriveSecret(clientNonce, serverNonce, 4, SecretLength);
        }

        // Sequence numbers are 16 bits on the wire: a new one lies ahead of the last one.
        static bool Follows(int last, int sequence)
        {
            int step = (sequence - last) & 0xFFFF;
            return step > 0 && step < 0x8000;
        }

        // Client frame: HMACMD5(secret[16..32]) of (iv, body), iv, body = RC4(KeyHash(secret[0..16], iv), sequence16 + LZ4(payload)).
        byte[] Open(byte[] buf, int offset, byte[] secret)
        {
            if (buf.Length < offset + 2 * IvLength + 2) return null;
            using (var mac = new HMACMD5(secret[(SecretLength / 2)..]))
            {
                var hash = mac.ComputeHash(buf, offset + IvLength, buf.Length - offset - IvLength);
                if (!Crypto.SignatureEqual(hash, 0, buf, offset, IvLength)) return null;
            }
            var plain = Crypto.RC4(KeyHash(secret, 0, buf, offset + IvLength), buf, offset + 2 * IvLength, buf.Length - offset - 2 * IvLength);
            Sequence = (plain[0] << 8) | plain[1];
            return LZ4.Decompress(plain[2..]);
        }

        // Server frame: HMACMD5(secret[0..16]) of (iv, body), iv, body = RC4(KeyHash(secret[16..32], iv), LZ4(payload)).
        byte[] Seal(byte[] payload)
        {
            var iv = new byte[IvLength];
            Crypto.GetRandomBytes(iv);
            var compressed = LZ4.Compress(payload, 0, payload.Length);
            var body = Crypto.RC4(KeyHash(Secret, SecretLength / 2, iv, 0), compressed, 0, compressed.Length);
            var signed = new byte[IvLength + body.Length];
            iv.CopyTo(signed, 0);
            body.CopyTo(signed, IvLength);
            using (var mac = new HMACMD5(Secret[..(SecretLength / 2)]))
            {
                var hash = mac.ComputeHash(signed);
                var frame = new byte[hash.Length + signed.Length];
                hash.CopyTo(frame, 0);
                signed.CopyTo(frame, hash.Length);
                return frame;
            }
        }

        static byte[] KeyHash(byte[] secret, int secretOffset, byte[] iv, int ivOffset)
        {
            var buffer = new byte[3 + SecretLength / 2 + IvLength];
            Array.Copy(secret, secretOffset, buffer, 1, SecretLength / 2);
            Array.Copy(iv, ivOffset, buffer, 2 + SecretLength / 2, IvLength);
            return MD5.HashData(buffer);
        }

        // Frames: 3-byte big-endian size, then the content. Null when the client has closed the connection.
        byte[] ReadFrame()
        {
            var size = new byte[3];
            if (stream_.ReadAtLeast(size, 3, false) < 3) return null;
            int length = (size[0] << 16) | (size[1] << 8) | size[2];
            if (length <= 0 || length > EVTELIX.Network.Client.MaxFrameSize) throw new InvalidDataException("Illegal frame size: " + length);
            var frame = new byte[length];
            stream_.ReadExactly(frame);
            return frame;
        }

        void WriteFrame(byte[] frame)
        {
            var buffer = new byte[3 + frame.Length];
            buffer[0] = (byte)(frame.Length >> 16);
            buffer[1] = (byte)(frame.Length >> 8);
            buffer[2] = (byte)frame.Length;
            frame.CopyTo(buffer, 3);
            stream_.Write(buffer);
            stream_.Flush();
        }
    }
}
