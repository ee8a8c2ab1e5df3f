// Replacement for the Apache Thrift C# runtime (synchronous 0.9-style API): transports (base, stream, buffered, TCP socket).
using System;
using System.IO;
using System.Net.Sockets;

namespace Thrift.Transport
{
    public abstract class TTransport : IDisposable
    {
        public abstract bool IsOpen { get; }
        public abstract void Open();
        public abstract void Close();
        public abstract int Read(byte[] buf, int off, int len);
        public abstract void Write(byte[] buf, int off, int len);
        public virtual void Flush() { }

        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int n = Read(buf, off + got, len - got);
                if (n <= 0) throw new TTransportException(TTransportException.ExceptionType.EndOfFile, "Cannot read, remote side has closed");
                got += n;
            }
            return got;
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected abstract void Dispose(bool disposing);
    }

    public class TStreamTransport : TTransport
    {
        protected Stream inputStream, outputStream;

        protected TStreamTransport() { }
        public TStreamTransport(Stream inputStream, Stream outputStream) { this.inputStream = inputStream; this.outputStream = outputStream; }

        /// <summary>
        /// Thrift's TStreamTransport always reports open; this one reports open only while a stream
        /// is set, so it gives false after Close.
        /// </summary>
        public override bool IsOpen { get { return inputStream != null || outputStream != null; } }
        public override void Open() { }

        public override void Close()
        {
            if (inputStream != null) inputStream.Close();
            if (outputStream != null) outputStream.Close();
            inputStream = outputStream = null;
        }

        public override int Read(byte[] buf, int off, int len) { return inputStream.Read(buf, off, len); }
        public override void Write(byte[] buf, int off, int len) { outputStream.Write(buf, off, len); }
        public override void Flush() { outputStream.Flush(); }

        protected override void Dispose(bool disposing) { if (disposing) Close(); }
    }

    public class TSocket : TStreamTransport
    {
        TcpClient client;

        public TSocket(string host, int port) { Host = host; Port = port; client = new TcpClient(); }

        public string Host { get; private set; }
        public int Port { get; private set; }
        /// <summary>
        /// Thrift's setter also applies the timeout to an existing client at once; here it takes
        /// effect only at the next Open.
        /// </summary>
        public int Timeout { get; set; }
        public TcpClient TcpClient { get { return client; } }
        public override bool IsOpen { get { return client != null && client.Client != null && client.Connected; } }

        public override void Open()
        {
            // Thrift's Open throws when the socket is already open or the host is empty; neither
            // check is made here.
            if (client == null || client.Client == null) client = new TcpClient();
            client.SendTimeout = client.ReceiveTimeout = Timeout;
            var connect = client.ConnectAsync(Host, Port);
            if (Timeout > 0 && !((IAsyncResult)connect).AsyncWaitHandle.WaitOne(Timeout))
            {
                client.Close(); client = null;
                throw new TTransportException(TTransportException.ExceptionType.TimedOut, "Connect timed out");
            }
            connect.GetAwaiter().GetResult();
            inputStream = outputStream = client.GetStream();
        }

        public override void Close()
        {
            base.Close();
            if (client != null) { client.Close(); client = null; }
        }
    }

    public class TBufferedTransport : TTransport
    {
        readonly TTransport transport;
        readonly int bufSize;
        readonly MemoryStream writeBuffer = new MemoryStream();
        readonly byte[] readBuffer;
        int readPos, readLen;

        public TBufferedTransport(TTransport transport, int bufSize)
        {
            this.transport = transport;
            this.bufSize = bufSize;
            readBuffer = new byte[bufSize];
        }

        public override bool IsOpen { get { return transport.IsOpen; } }
        public override void Open() { transport.Open(); }
        public override void Close() { readPos = readLen = 0; writeBuffer.SetLength(0); transport.Close(); }

        public override int Read(byte[] buf, int off, int len)
        {
            if (readPos == readLen)
            {
                if (len >= bufSize) return transport.Read(buf, off, len);
                readPos = 0;
                readLen = Math.Max(0, transport.Read(readBuffer, 0, bufSize));
                if (readLen == 0) return 0;
            }
            int n = Math.Min(len, readLen - readPos);
            Buffer.BlockCopy(readBuffer, readPos, buf, off, n);
            readPos += n;
            return n;
        }

        public override void Write(byte[] buf, int off, int len)
        {
            writeBuffer.Write(buf, off, len);
            if (writeBuffer.Length >= bufSize) WriteOut();
        }

        void WriteOut()
        {
            if (writeBuffer.Length > 0) transport.Write(writeBuffer.GetBuffer(), 0, (int)writeBuffer.Length);
            writeBuffer.SetLength(0);
        }

        public override void Flush() { WriteOut(); transport.Flush(); }

        protected override void Dispose(bool disposing) { if (disposing) transport.Dispose(); }
    }
}
