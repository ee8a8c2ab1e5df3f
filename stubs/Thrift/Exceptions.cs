// Replacement for the Apache Thrift C# runtime (synchronous 0.9-style API): exceptions.
using System;

namespace Thrift
{
    public class TException : Exception
    {
        public TException(string message) : base(message) { }
    }
}

namespace Thrift.Protocol
{
    public class TProtocolException : TException
    {
        public TProtocolException(string message) : base(message) { }
    }
}

namespace Thrift.Transport
{
    public class TTransportException : TException
    {
        /// <summary>
        /// Thrift also has NotOpen, AlreadyOpen and Interrupted; only three here.
        /// </summary>
        public enum ExceptionType { Unknown, TimedOut, EndOfFile }

        public TTransportException(string message) : base(message) { }
        public TTransportException(ExceptionType type, string message) : base(message) { Type = type; }

        public ExceptionType Type { get; private set; }
    }
}
