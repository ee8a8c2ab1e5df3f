/*
 * Queues Thrift request/response calls and runs them one at a time from a polled Update loop, so
 * callers never wait on the socket. Schedule wraps the caller's callbacks with logging and
 * exception guards and enqueues a ThriftOperation. Update first waits for any pending open or
 * close, creates the socket and protocol when missing, opens the transport when an operation needs
 * it, and then advances the current operation through Process. Opening, closing and each request's
 * write and read all happen inside Futures, so Update must be called repeatedly for anything to
 * progress. An idle open connection is closed once KeepAliveInSeconds have passed since its last
 * use.
 */
using System;
using System.Collections.Generic;

using Thrift.Protocol;
using Thrift.Transport;

using EVTELIX.Util;
using EVTELIX.Network.Thrift.Model;

namespace EVTELIX.Network.Thrift {
    public abstract class AsyncClient : InjectTarget {
        /// <summary>
        /// socket_ and protocol_ are created together in Update, with protocol_ built around
        /// socket_ by CreateProtocol, and they are cleared together by Close.
        /// </summary>
        private TSocket socket_;
        private TProtocol protocol_;

        /// <summary>
        /// Pending open or close. Until it is done, Update does no other work, so operations wait
        /// behind it.
        /// </summary>
        private Future<bool> future_;
        /// <summary>
        /// The operation being processed now; operations_ holds the rest in first-in, first-out
        /// order behind it.
        /// </summary>
        private ThriftOperation operation_;
        private readonly Queue<ThriftOperation> operations_ = new Queue<ThriftOperation>();
        /// <summary>
        /// Set on open and on each completed operation; the keep-alive check in Update measures
        /// idle time from here.
        /// </summary>
        private DateTime dtTransportLastUse_;

        public int ConnectionTimeoutInMillis { get; set; }
        public int ReadTimeoutInMillis { get; set; }
        public int WriteTimeoutInMillis { get; set; }

        public int KeepAliveInSeconds { get; set; }

        public string Host { get; set; }
        public int Port { get; set; }

        protected bool Active { get { return operation_ != null || operations_.Count > 0; } }

        /// <summary>
        /// Runs inside the future started by OpenAsync. It resets the idle clock, so a freshly
        /// opened connection is not counted as idle by the keep-alive check.
        /// </summary>
        protected void Open() {
            protocol_.Transport.Open();
            this.socket_.TcpClient.NoDelay = true;
            this.socket_.TcpClient.SendTimeout = WriteTimeoutInMillis;
            this.socket_.TcpClient.ReceiveTimeout = ReadTimeoutInMillis;
            dtTransportLastUse_ = DateTime.UtcNow;
        }

        protected bool IsOpen { get { return (protocol_ != null) && protocol_.Transport.IsOpen; } }
        /// <summary>
        /// Any error from closing is swallowed. Socket and protocol are discarded if closing throws
        /// or if an exception caused the close, so the next Update builds a fresh socket; a plain
        /// close keeps them so they can be reopened.
        /// </summary>
        protected void Close(Exception exception = null) {
            try {
                if ((protocol_ != null) && IsOpen) {
                    protocol_.Transport.Close();
                }
            } catch { //Let it die
                socket_ = null; protocol_ = null;
            }
            if (exception != null) {
                socket_ = null; protocol_ = null;
            }
        }

        /// <summary>
        /// Update advances no operation until this future reports IsDone.
        /// </summary>
        protected void OpenAsync() {
            future_ = new Future<bool>(() => {
                Open();
                return true;
            });
        }

        protected void CloseAsync(Exception exception = null) {
            future_ = new Future<bool>(() => {
                Close(exception);
                return true;
            });
        }

        protected abstract TProtocol CreateProtocol(TSocket socket);

        /// <summary>
        /// Drops the current and queued operations without calling any of their callbacks, then
        /// closes the connection.
        /// </summary>
        protected void Suspend() {
            operation_ = null;
            operations_.Clear();
            CloseAsync();
        }

        /// <summary>
        /// With no failure handler, a failure is reported by calling onSuccess with
        /// default(TResponse), which is null for these reference types.
        /// </summary>
        protected void Schedule<TRequest, TResponse>(Operation operation, TRequest request, Action<TResponse> onSuccess)
            where TRequest : TBase
            where TResponse : TBase {
            Schedule(operation, request, onSuccess, null);
        }

        protected void Schedule<TRequest, TResponse>(Operation operation, TRequest request, Action<TResponse> onSuccess, Action<Exception> onFailure)
            where TRequest : TBase
            where TResponse : TBase {
            // Logs every error except the two session exceptions, then calls onFailure, or
            // onSuccess(default) when onFailure is null. Anything the callback throws is caught
            // and logged here, so it does not propagate into Update.
            var failure = new Action<Exception>((ex) => {
                if (ex != TSecureTransport.ExceptionSessionNotFound &&
                    ex != TSecureTransport.ExceptionSessionInvalidatedByConcurrentAccess)
                    Debug.Log(ex);

                try {
                    if (onFailure != null) {
                        onFailure(ex);
                    } else {
                        onSuccess(default(TResponse));
                    }
                } catch (Exception _ex) {
                    Debug.Log("Unhandled exception during onFailure(...) call on {0}", typeof(TRequest));
                    Debug.Log(_ex);
                }
            });

            // If onSuccess throws, including from the cast to TResponse, the exception is passed
            // to failure. The caller can therefore see onFailure after a partly run onSuccess.
            var success = new Action<TBase>((r) => {
                Debug.Log(r);
                if (onSuccess != null) {
                    try {
                        onSuccess((TResponse)r);
                    } catch (Exception ex) {
                        Debug.Log("Unhandled exception during onSuccess({0}) call", typeof(TResponse));
                        failure(ex);
                    }
                }
            });

            Debug.Log(request);
            // Only enqueues. Nothing is sent until a later Update makes this the current
            // operation.
            operations_.Enqueue(new ThriftOperation(operation, request, typeof(TResponse), success, failure));
        }

        public virtual void Update() {
            if(Host == null || Port == 0) return;

            // Get is called inside try so that a failure of the background open or close lands in
            // the catch. There the current operation fails, and the close with the exception drops
            // the socket so it is rebuilt.
            if (future_ != null) {
                if (future_.IsDone) {
                    try {
                        future_.Get();
                        future_ = null;
                    } catch (Exception ex) {
                        Debug.Log(ex);
                        if (operation_ != null) {
                            operation_.OnFailure(ex);
                            operation_ = null;
                        }
                        future_ = null;
                        CloseAsync(ex);
                        return;
                    }
                } else {
                    return;
                }
            }

            // Built lazily, also after a close with an exception has nulled it. The connect
            // timeout is set before the protocol wraps the socket.
            if (socket_ == null) {
                socket_ = new TSocket(this.Host, this.Port);
                socket_.Timeout = ConnectionTimeoutInMillis;
                protocol_ = CreateProtocol(socket_);
            }

            if (operation_ != null) {
                // The operation stays current while the open runs; Process starts it on a later
                // Update, after the future is done.
                if (!IsOpen) {
                    OpenAsync(); return;
                }
                var status = operation_.Process(protocol_);
                switch (status) {
                    case ThriftOperation.Status.InProgress:
                        return;
                    case ThriftOperation.Status.Failure:
                        // The close with the error drops the socket. End-of-file errors are
                        // retried: operation_ is kept and, because Process cleared its future, it
                        // is resent on a fresh connection. The count goes 0→1→2→3, so the fourth
                        // such failure reaches OnFailure.
                        CloseAsync(operation_.Error);
                        if (operation_.Error is TTransportException &&
                            ((TTransportException)operation_.Error).Type == TTransportException.ExceptionType.EndOfFile &&
                            operation_.RetriesOnBrokenPipe < 3) {
                            operation_.RetriesOnBrokenPipe += 1;
                        } else {
                            operation_.OnFailure(operation_.Error);
                            operation_ = null;
                        }
                        return;
                    // Falls through so that the next queued operation is dequeued in this same
                    // Update; Process only runs for it on the next call.
                    case ThriftOperation.Status.Completed:
                        operation_ = null;
                        dtTransportLastUse_ = DateTime.UtcNow;
                        break;
                }
            }

            if (operation_ == null && operations_.Count > 0) {
                operation_ = operations_.Dequeue();
            }

            if (operation_ == null && IsOpen) {
                // Example: with KeepAliveInSeconds = 30 and the last use 31 s ago, the connection
                // is closed; with 0 it closes as soon as it is idle. Math.Abs makes a clock that
                // jumped backwards also count as elapsed time.
                if (KeepAliveInSeconds == 0 || Math.Abs((DateTime.UtcNow - dtTransportLastUse_).TotalSeconds) > KeepAliveInSeconds) {
                    CloseAsync();
                }
            }
        }

        /// <summary>
        /// Lifecycle of one request. Update calls Process repeatedly until it returns Completed or
        /// Failure.
        /// </summary>
        protected class ThriftOperation {
            private readonly TBase request_;
            private readonly Type responseType_;
            private readonly Operation operation_;
            private readonly Action<TBase> onSuccess_;
            private readonly Action<Exception> onFailure_;
            /// <summary>
            /// In-flight write and read. It is cleared after each outcome, so a retry starts over
            /// by resending the whole request.
            /// </summary>
            private Future<TBase> future_;

            public Exception Error { get; private set; }
            public int RetriesOnBrokenPipe { get; set; }

            public ThriftOperation(Operation operation, TBase request, Type responseType, Action<TBase> onSuccess, Action<Exception> onFailure) {
                this.operation_ = operation;
                this.request_ = request;
                this.responseType_ = responseType;
                this.onSuccess_ = onSuccess;
                this.onFailure_ = onFailure;
            }

            public void OnFailure(Exception ex) {
                onFailure_(ex);
            }

            /// <summary>
            /// The first call starts the future and returns InProgress; later calls return
            /// InProgress until it is done. The frame is the operation as a single byte, then the
            /// request struct, then a flush; a response is read only when responseType_ is set. A
            /// failure is stored in Error for Update to inspect.
            /// </summary>
            public Status Process(TProtocol protocol) {
                if (future_ == null) {
                    future_ = new Future<TBase>(() => {
                        protocol.WriteByte((sbyte)operation_);
                        request_.Write(protocol);
                        protocol.Transport.Flush();

                        if (responseType_ != null) {
                            // The response type must have a public parameterless constructor for
                            // Activator.CreateInstance.
                            TBase response = (TBase)Activator.CreateInstance(responseType_);
                            response.Read(protocol);
                            return response;
                        }

                        return null;
                    });
                } else {

                    if (future_.IsDone) {
                        try {
                            onSuccess_(future_.Get());
                            future_ = null;
                            return Status.Completed;
                        } catch (Exception ex) {
                            Error = ex;
                            future_ = null;
                            return Status.Failure;
                        }
                    }
                }

                return Status.InProgress;
            }

            public enum Status {
                InProgress, Completed, Failure
            }
        }
    }
}
