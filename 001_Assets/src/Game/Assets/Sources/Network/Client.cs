/*
 * Runs the game's server calls over a compact Thrift protocol stacked on a secure transport, whose
 * session data is kept in the stored client state through a shared context. Most game operations
 * build a request stamped with the current profile and car versions and send it through
 * InternalSchedule. When the session has lapsed, or the server reports it unknown,
 * InternalSchedule logs in again with the saved user id and password hash and then retries.
 * Response handlers apply returned profile, car and event data before checking the error field,
 * then call the caller's failure or success callback. All login forms go through one private Login
 * that clears the old session, adds build and device data, checks the response and stores the user
 * and session ids. Update runs each frame from the dispatcher; it resolves at most one queued
 * validator and then lets the base client progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVTELIX.Network.Thrift;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Transport = Thrift.Transport;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network
{
    using GooglePurchase = EVTELIX.Network.Thrift.Model.GooglePurchase;
    using StoreKitTransaction = EVTELIX.Network.Thrift.Model.StoreKitTransaction;

    /// <summary>
    /// The client has the following concepts:
    /// - Update: called once per frame, initiates async, non-blocking network code.
    /// - OnUpdate: an event sent by the AppEventDispatcher every time there's a game event/the
    ///   visual frame is updated.
    /// - OnSuspend: and event sent by the AppEventDispatcher when the app is suspended.
    /// </summary>
    public class Client : AsyncClient
    {
        /// <summary>
        /// Initial buffer size used by both the buffered socket layer and the secure transport: 8 *
        /// 1024 = 8192 bytes.
        /// </summary>
        public const int BufferInitialCapacity = 8 * 1024;
        /// <summary>
        /// Largest frame given to the secure transport: 1 * 1024 * 1024 = 1048576 bytes. It is
        /// passed alongside the buffer size in CreateProtocol.
        /// </summary>
        public const int MaxFrameSize = 1 * 1024 * 1024;
        
        // Input
        [Inject] private ErrorHandler errorHandler;
        /// <summary>
        /// Holds the stored client state and profiles that Context reads and writes. It is also the
        /// source of the profile versions put into game requests.
        /// </summary>
        [Inject] protected Settings settings_;
        // Events
        [Inject] private readonly ApplicationEventDispatcher eventDispatcher_;
        
        /// <summary>
        /// One session context shared by the transport and every request method. Its session fields
        /// are read from settings_.ClientState, so they reflect the stored values.
        /// </summary>
        private readonly Context context_;
        
        /// <summary>
        /// Reads both injected fields: it subscribes to the dispatcher and builds the context from
        /// the settings.
        /// </summary>
        public Client()
        {
            // The frame delta is ignored. Each OnUpdate runs Update, which completes at most one
            // validator before base processing.
            eventDispatcher_.OnUpdate += (float dt) => Update();
            // Suspension is routed to the inherited Suspend handler.
            eventDispatcher_.OnSuspend += Suspend;
            // Context restores the stored session sequence in its constructor, so this happens
            // once, when the client is created.
            context_ = new Context(settings_);
        }

        /// <summary>
        /// Called by the base client with a socket. It picks the server public key by endpoint,
        /// stores it in the shared context, then stacks the buffered, secure and compact layers.
        /// </summary>
        protected override TProtocol CreateProtocol(TSocket socket)
        {
            // The first key is chosen when the host equals either of two fixed names or the port
            // is 8443. Any other endpoint, for example an unlisted host on port 9090, gets the
            // second key.
            bool isThriftNTServerLivev4 = (socket.Host.Equals("api.game-server.example") ||
                                           socket.Host.Equals("a.game-server.example") ||
                                           socket.Port == 8443);

            if (isThriftNTServerLivev4)
            {
                // The key goes into context_ before the transport is built, because
                // TSecureTransport is handed that same context object.
                context_.ServerKey = new System.Security.Cryptography.RSAParameters
                {
                    Exponent = new byte[] { 1, 0, 1 },
                    // placeholder: live server public key modulus
                    Modulus = new byte[] { 0x00 }
                };
            }
            else
            {
                // Used for every endpoint that fails the host and port test above.
                context_.ServerKey = new System.Security.Cryptography.RSAParameters
                {
                    Exponent = new byte[] { 1, 0, 1 },
                    // placeholder: development server public key modulus
                    Modulus = new byte[] { 0xab, 0x6a, 0x04, 0x30, 0xfd, 0x1a, 0xa1, 0xb7, 0xda, 0x51, 0x67, 0x97, 0x5b, 0xa7, 0x4e, 0xf1, 0xa7, 0xbe, 0x8f, 0xb7, 0x28, 0xdb, 0xb4, 0xce, 0x75, 0x07, 0x05, 0x34, 0x93, 0x4a, 0x7c, 0x42, 0x71, 0xb8, 0x6e, 0x99, 0x55, 0x63, 0x6f, 0x48, 0x60, 0x11, 0x65, 0x73, 0x58, 0xf0, 0x90, 0x40, 0xc3, 0xb0, 0x98, 0xaf, 0x6f, 0x1e, 0x49, 0xca, 0x81, 0x87, 0x02, 0x58, 0x72, 0xcc, 0x4f, 0xb5, 0x01, 0xd5, 0x8e, 0x6d, 0x64, 0x8c, 0x6c, 0x98, 0xe7, 0x52, 0xc8, 0xf8, 0x23, 0x82, 0x45, 0x8b, 0x9c, 0x75, 0xeb, 0x89, 0xe0, 0x1d, 0xc5, 0xe6, 0xe8, 0x51, 0xad, 0x38, 0x78, 0xb2, 0x86, 0xb2, 0xb5, 0x32, 0x11, 0x35, 0x11, 0xde, 0xb6, 0x7a, 0x59, 0x92, 0xf8, 0xe1, 0x2a, 0xa5, 0x0a, 0xce, 0x41, 0x8b, 0xb3, 0x41, 0x85, 0x65, 0x68, 0x65, 0xe1, 0xfe, 0x5c, 0x05, 0x38, 0x67, 0x9b, 0xf9 }
                };
            }

            // Layering from the inside out: socket, then buffered transport, then secure
            // transport, then compact protocol. Every outgoing message is encoded by the protocol
            // and passes through the secure layer before it is buffered onto the socket.
            TSecureTransport transport = new TSecureTransport(new TBufferedTransport(socket, BufferInitialCapacity), context_, BufferInitialCapacity, MaxFrameSize);
            TProtocol protocol = new TCompactProtocol(transport);
            return protocol;
        }

        /// <summary>
        /// Binary-serializable holder of the user id, session id and sequence, the two session
        /// timestamps and the channel secret.
        /// </summary>
        public class State : IBinarySerializable
        {
            /// <summary>
            /// Leaves all fields at their defaults: null ids, timestamps and secret, and a sequence
            /// of 0.
            /// </summary>
            internal State()
            {
                // for internal deserialization
            }

            /// <summary>
            /// Reads the fields in exactly the order GetBinaryData writes them. A change to one
            /// method must be mirrored in the other, or every later field is read from the wrong
            /// bytes.
            /// </summary>
            public State(BinaryReader reader)
            {
                // The version byte is consumed but never compared, so data with any version value
                // is parsed with the current layout.
                reader.ReadByte(); // version

                UserId = Serialization.ReadNullableInt64(reader);
                SessionId = Serialization.ReadBinary(reader);
                SessionSequence = reader.ReadInt32();
                TimeSessionCreated = Serialization.ReadNullableDateTime(reader);
                TimeSessionLastUsed = Serialization.ReadNullableDateTime(reader);
                ChannelSecret = Serialization.ReadBinary(reader);
            }

            internal long? UserId { get; set; }
            internal byte[] SessionId { get; set; }
            /// <summary>
            /// Written as a plain Int32, unlike the nullable user id and timestamps, which go
            /// through the Serialization helpers.
            /// </summary>
            internal int SessionSequence { get; set; }
            internal DateTime? TimeSessionCreated { get; set; }
            internal DateTime? TimeSessionLastUsed { get; set; }
            internal byte[] ChannelSecret { get; set; }

            /// <summary>
            /// Writes version 0, then the six fields in the order the reading constructor expects.
            /// </summary>
            public void GetBinaryData(BinaryWriter writer)
            {
                writer.Write((byte)0); // version

                Serialization.WriteNullable(writer, UserId);
                Serialization.WriteBinary(writer, SessionId);
                writer.Write(SessionSequence);
                Serialization.WriteNullable(writer, TimeSessionCreated);
                Serialization.WriteNullable(writer, TimeSessionLastUsed);
                Serialization.WriteBinary(writer, ChannelSecret);
            }
        }

        /// <summary>
        /// Session context handed to TSecureTransport. Its overridden getters read
        /// settings_.ClientState and its setters write both the stored copy and the base. It also
        /// exposes the user id and saved password hash that InternalSchedule needs for automatic
        /// re-login.
        /// </summary>
        private class Context : TSecureTransport.Context
        {
            private readonly Settings settings_;

            /// <summary>
            /// Copies the stored session sequence into the context after InitChannelSecret. This
            /// lets numbering continue from the last stored value when the client is rebuilt.
            /// </summary>
            public Context(Settings settings)
            {
                settings_ = settings;

                InitChannelSecret();
                SessionSequence = settings_.ClientState.SessionSequence;
            }

            /// <summary>
            /// Takes 60 seconds off the configured lifetime, so 3600 yields 3540 and the session
            /// counts as over a minute early. A configured value of 60 or less, including 0, falls
            /// back to the base default.
            /// </summary>
            public override int SessionMaxLifeTimeInSeconds
            {
                get
                {
                    return settings_.Config.SessionMaxLifeTimeInSeconds > 60
                               ? settings_.Config.SessionMaxLifeTimeInSeconds - 60
                               : base.SessionMaxLifeTimeInSeconds;
                }
            }

            /// <summary>
            /// Applies the same 60-second margin to expiration: a configured 900 gives 840, while
            /// 45 falls back to the base value.
            /// </summary>
            public override int SessionExpirationTimeInSeconds
            {
                get
                {
                    return settings_.Config.SessionExpirationTimeInSeconds > 60
                               ? settings_.Config.SessionExpirationTimeInSeconds - 60
                               : base.SessionExpirationTimeInSeconds;
                }
            }

            /// <summary>
            /// The getter reads the stored id. The setter writes the stored and base copies and
            /// also saves the current sequence, so the stored id and sequence always change
            /// together.
            /// </summary>
            public override byte[] SessionId
            {
                get => settings_.ClientState.SessionId;
                set
                {
                    base.SessionId = settings_.ClientState.SessionId = value;
                    settings_.ClientState.SessionSequence = SessionSequence;
                }
            }

            /// <summary>
            /// Each increment is stored immediately. For example, if the base returns 42, then 42
            /// is saved and a rebuilt context resumes from it.
            /// </summary>
            public override int SequenceIncrementAndGet()
            {
                var result = base.SequenceIncrementAndGet();
                settings_.ClientState.SessionSequence = result;
                return result;
            }

            /// <summary>
            /// The chained assignment writes the stored value first and hands the same value to the
            /// base. The getter always answers from stored state.
            /// </summary>
            public override DateTime? TimeSessionCreated
            {
                get => settings_.ClientState.TimeSessionCreated;
                set => base.TimeSessionCreated = settings_.ClientState.TimeSessionCreated = value;
            }

            public override DateTime? TimeSessionLastUsed
            {
                get => settings_.ClientState.TimeSessionLastUsed;
                set => base.TimeSessionLastUsed = settings_.ClientState.TimeSessionLastUsed = value;
            }

            /// <summary>
            /// The channel secret follows the same rule: reads come from stored state, and writes
            /// update both copies.
            /// </summary>
            public override byte[] ChannelSecret
            {
                get => settings_.ClientState.ChannelSecret;
                set => base.ChannelSecret = settings_.ClientState.ChannelSecret = value;
            }

            /// <summary>
            /// Not part of the base context; it exists only in stored state. ClearCredentials nulls
            /// it, and PasswordHash looks up the profile by it.
            /// </summary>
            public long? UserId
            {
                get => settings_.ClientState.UserId;
                set => settings_.ClientState.UserId = value;
            }

            /// <summary>
            /// Returns the hash from the current user's stored profile. It is null when no user id
            /// is set or no profile exists for that id.
            /// </summary>
            public byte[] PasswordHash
            {
                get
                {
                    if (UserId.HasValue)
                    {
                        var profile = settings_.GetProfile(UserId.Value);
                        if (profile != null)
                        {
                            return profile.PasswordHash;
                        }
                    }

                    return null;
                }
            }

            /// <summary>
            /// Only the user id is cleared; the profile and its hash remain stored. With the id
            /// null, PasswordHash returns null and ContainsLoginCredentials returns false.
            /// </summary>
            public void ClearCredentials()
            {
                UserId = null;
            }

            /// <summary>
            /// True only when a user id is set and its profile has a non-empty hash; an empty array
            /// counts as no credentials. InternalSchedule uses this to decide whether automatic
            /// re-login is possible.
            /// </summary>
            public bool ContainsLoginCredentials => UserId.HasValue && (PasswordHash != null && PasswordHash.Length > 0);
        }

        /// <summary>
        /// Delegates to the context. InternalSchedule checks this before every game request.
        /// </summary>
        public bool SessionActive => context_.SessionActive;

        /// <summary>
        /// Compares against the transport's shared exception object by reference. A different
        /// exception instance of the same type and message returns false.
        /// </summary>
        public static bool IsSessionInvalidatedByConcurrentAccessException(Exception exception)
        {
            return TSecureTransport.ExceptionSessionInvalidatedByConcurrentAccess == exception;
        }

        /// <summary>
        /// Pairs a condition run through a Future with a callback. The callback is invoked from the
        /// IsDone check that Update performs on the queue head.
        /// </summary>
        internal class Validator
        {
            private readonly Future<bool> future_;
            private readonly Action<bool> action_;

            internal Validator(Func<bool> condition, Action<bool> action)
            {
                future_ = new Future<bool>(condition);
                action_ = action;
            }

            /// <summary>
            /// Reading this has a side effect: once the future has finished, each read fetches the
            /// result and calls the action. Update therefore dequeues the validator right after the
            /// first true read.
            /// </summary>
            internal bool IsDone
            {
                get
                {
                    if (future_.IsDone)
                    {
                        var result = false;
                        try
                        {
                            // A condition that throws is logged and reported to the action as
                            // false. For example, an email check that throws is handled like an
                            // invalid email.
                            result = future_.Get();
                        }
                        catch (Exception ex)
                        {
                            Debug.Log(ex);
                        }

                        // The action runs even when the condition failed, so a callback is always
                        // made once the future completes.
                        action_(result);
                        return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// First-in, first-out queue of pending checks. Only the head is polled, so a slow
        /// condition holds back every check queued after it.
        /// </summary>
        private readonly Queue<Validator> validators_ = new Queue<Validator>();

        /// <summary>
        /// Queues the check and returns at once. The action runs later, from Update, in the order
        /// the checks were queued.
        /// </summary>
        public void Validate(Func<bool> condition, Action<bool> action)
        {
            validators_.Enqueue(new Validator(condition, action));
        }

        /// <summary>
        /// Completes at most one validator per call, then runs base processing whether or not a
        /// validator finished.
        /// </summary>
        public override void Update()
        {
            if (validators_.Count > 0 && (validators_.Peek()).IsDone)
            {
                // For example, UpdateProfile's action can reach InvalidateActiveSession through
                // InternalSchedule, which empties validators_. Dequeue on an empty queue throws
                // InvalidOperationException.
                if (validators_.Count > 0) validators_.Dequeue(); // the validator's action may have cleared the queue
            }

            base.Update();
        }

        /// <summary>
        /// Wraps a server ResponseError so it can travel through Action&lt;Exception&gt; failure
        /// callbacks. ToString appends the error after the base text.
        /// </summary>
        public class ClientServerException : Exception
        {
            public ClientServerException(ResponseError error)
            {
                Error = error;
            }

            public ResponseError Error { get; private set; }

            public override string ToString()
            {
                return base.ToString() + ":" + Error;
            }
        }

        /// <summary>
        /// Main path for requests that need a session. Without an active session it clears
        /// leftovers, sends LOGIN directly, re-logs in first for other operations when credentials
        /// are saved, and fails otherwise. With an active session it sends the request and runs the
        /// same recovery once if the transport reports the session unknown.
        /// </summary>
        private void InternalSchedule<TRequest, TResponse>(Operation operation, TRequest request, Action<TResponse> onSuccess, Action<Exception> onFailure)
            where TRequest : TBase
            where TResponse : TBase
        {
            if (!context_.SessionActive)
            {
                // Resets the context, drops pending validators and closes the connection, so the
                // next send starts a fresh session.
                InvalidateActiveSession();
                if (operation == Operation.LOGIN)
                {
                    // A LOGIN request carries its own credentials, so it is sent as given.
                    Schedule<TRequest, TResponse>(operation, request, onSuccess, onFailure);
                }
                else if(context_.ContainsLoginCredentials)
                {
                    // UserId.Value and PasswordHash are evaluated before Login runs. The inner
                    // private Login calls Logout, which nulls the user id and would make
                    // PasswordHash null. The skipped flag is ignored, and the original request
                    // goes out with the caller's callbacks.
                    Login(context_.UserId.Value, context_.PasswordHash, (skipped) => Schedule<TRequest, TResponse>(operation, request, onSuccess, onFailure), onFailure);
                }
                else
                {
                    // A non-login request with no session and no saved credentials fails here
                    // without contacting the server.
                    onFailure(new ApplicationException("No login credentials were saved to perfrom re-login for " + operation + " after session expiration."));
                }
            }
            else
            {
                // The failure wrapper separates the transport's session-not-found object, matched
                // by reference, from all other errors, which go to the caller unchanged.
                Schedule<TRequest, TResponse>(operation, request, onSuccess, ex =>
                                                                                 {
                                                                                     if (ReferenceEquals(ex, TSecureTransport.ExceptionSessionNotFound))
                                                                                     {
                                                                                         InvalidateActiveSession();

                                                                                         if (operation == Operation.LOGIN)
                                                                                         {
                                                                                             // Both this retry and the re-login below use the
                                                                                             // caller's onFailure, not this wrapper. A second
                                                                                             // session-not-found is therefore reported rather
                                                                                             // than retried again.
                                                                                             Schedule<TRequest, TResponse>(operation, request, onSuccess, onFailure);
                                                                                         }
                                                                                         else if(context_.ContainsLoginCredentials)
                                                                                         {
                                                                                             Login(context_.UserId.Value, context_.PasswordHash,
                                                                                                 (skipped) => Schedule<TRequest, TResponse>(operation, request, onSuccess,
                                                                                                     onFailure), onFailure);
                                                                                         }
                                                                                         else
                                                                                         {
                                                                                             // Without saved credentials, the original
                                                                                             // session-not-found exception reaches the caller.
                                                                                             onFailure(ex);
                                                                                         }
                                                                                     }
                                                                                     else
                                                                                     {
                                                                                         onFailure(ex);
                                                                                     }
                                                                                 });
            }
        }

        /// <summary>
        /// Wraps the error code so response handlers can pass it to Action&lt;Exception&gt;
        /// callbacks.
        /// </summary>
        public ClientServerException ToException(ResponseError error)
        {
            return new ClientServerException(error);
        }

        /// <summary>
        /// Runs in this order: the context is cleared, queued validators are dropped without their
        /// actions running, and the connection is closed asynchronously. Saved credentials survive,
        /// so InternalSchedule can still re-login afterwards.
        /// </summary>
        public void InvalidateActiveSession()
        {
            context_.Clear();
            validators_.Clear();

            CloseAsync();
        }

        /// <summary>
        /// Unlike InvalidateActiveSession, this also nulls the user id. Automatic re-login then
        /// stays impossible until a login succeeds again.
        /// </summary>
        public void Logout()
        {
            InvalidateActiveSession();

            context_.ClearCredentials();
        }

        /// <summary>
        /// Shared by every login form. It clears the old session and credentials, adds build,
        /// platform and device data to the request, and on a valid response stores the user id and
        /// session id. It then passes the user id and password hash to onSuccess.
        /// </summary>
        private void Login(LoginRequest request, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
        {
            // Runs before the request is sent, so a failed login leaves no user id behind.
            Logout();

            request.Revision = BundleManager.GetRevision();
            request.Version = BundleManager.GetMarketVersion();
            request.Platform = Util.Platform;
            request.DeviceInfo = new DeviceInfo
                                     {
                                         DeviceModel = UnityEngine.SystemInfo.deviceModel,
                                         DeviceUniqueIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier,
                                         OperatingSystem = UnityEngine.SystemInfo.operatingSystem,
                                         ProcessorType = UnityEngine.SystemInfo.processorType,
                                     };

            // Every failure, whether from the transport or from the response checks, closes the
            // partial session before the caller's callback runs.
            Action<Exception> fail = exception =>
                                         {
                                             InvalidateActiveSession();
                                             onFailure(exception);
                                         };

            Schedule<LoginRequest, LoginResponse>(Operation.LOGIN,
                                                  request,
                                                  response =>
                                                      {
                                                          // Checks run in order: server error first, then a
                                                          // session id of at least 16 bytes, then a known user
                                                          // id, then a password hash. For example, a 12-byte
                                                          // session id fails as AUTHENTICATION_ERROR.
                                                          if (response.__isset.error)
                                                          {
                                                              fail(ToException(response.Error));
                                                          }
                                                          else if(!response.__isset.sessionId || response.SessionId.Length < 16)
                                                          {
                                                              fail(ToException(ResponseError.AUTHENTICATION_ERROR));
                                                          }
                                                          else if (!request.__isset.userId && !response.__isset.userId)
                                                          {
                                                              // The user id is taken from the request when one was
                                                              // sent there, otherwise from the response. With
                                                              // neither, the login fails.
                                                              fail(new ApplicationException("Unknown userId"));
                                                          }
                                                          else
                                                          {
                                                              var userId = request.__isset.userId ? request.UserId : response.UserId;

                                                              byte[] passwordHash;
                                                              if(request.__isset.password)
                                                              {
                                                                  // A request carrying a user id already holds the
                                                                  // final hash, so it is kept as is. Name-or-email
                                                                  // logins and registration have no user id, so their
                                                                  // sent password is rehashed with the resolved id.
                                                                  // Requests without a password use the hash returned
                                                                  // by the server.
                                                                  passwordHash = request.__isset.userId ? request.Password : Password.RehashPassword(request.Password, userId);
                                                              }
                                                              else
                                                              {
                                                                  passwordHash = response.Password;
                                                              }

                                                              // A null hash, such as a token login whose response
                                                              // has no password, fails the login. Neither the user
                                                              // id nor the session id is stored in that case.
                                                              if (passwordHash != null)
                                                              {
                                                                  // The user id is stored before the session id. The
                                                                  // SessionId setter also stores the current sequence.
                                                                  context_.UserId = userId;
                                                                  context_.SessionId = response.SessionId;
                                                                  onSuccess(userId, passwordHash);
                                                              }
                                                              else
                                                              {
                                                                  fail(new ApplicationException("Unknown password"));
                                                              }
                                                          }
                                                      },
                                                  fail);
        }

        /// <summary>
        /// Registers by sending a freshly generated password and no user id. The server's returned
        /// id is passed to onSuccess with the password rehashed against it.
        /// </summary>
        public virtual void RegisterUserAndLogin(Action<long, byte[]> onSuccess, Action<Exception> onFailure)
        {
            var request = new LoginRequest
                              {
                                  Password = Password.GeneratePassword()
                              };

            Login(request, onSuccess, onFailure);
        }

        /// <summary>
        /// onSuccess receives true when the active session already belongs to this user and nothing
        /// is sent. It receives false after a new login completes.
        /// </summary>
        public virtual void Login(long userId, byte[] passwordHash, Action<bool> onSuccess, Action<Exception> onFailure)
        {
            Debug.Assert(userId > 0);
            Debug.Assert(passwordHash != null);
            Debug.Assert(passwordHash.Length > 0);

            // Skips the login only when credentials are saved, the saved user id matches, and the
            // session is active. The given hash is not compared with the saved one.
            if (context_.ContainsLoginCredentials
                && context_.UserId.Value == userId && SessionActive)
            {
                // same credentials - no change to what we have already
                onSuccess(true);
            }
            else
            {
                var request = new LoginRequest
                                  {
                                      UserId = userId,
                                      Password = passwordHash
                                  };

                // The id and hash from the inner callback are dropped, since the caller already
                // supplied them.
                Login(request, (id, password) => onSuccess(false), onFailure);
            }
        }

        /// <summary>
        /// The request has no user id, so the hash given to onSuccess is the sent hash rehashed
        /// against the id the server returns.
        /// </summary>
        public virtual void Login(string usernameOrEmail, byte[] passwordHash, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
        {
            Debug.Assert(usernameOrEmail != null);
            Debug.Assert(usernameOrEmail.Length > 0);
            Debug.Assert(passwordHash != null);
            Debug.Assert(passwordHash.Length > 0);

            var request = new LoginRequest
                              {
                                  UsernameOrEmail = usernameOrEmail,
                                  Password = passwordHash
                              };

            Login(request, onSuccess, onFailure);
        }

        /// <summary>
        /// Only the access token is sent, so the stored hash must come from the response's password
        /// field. Without one, the login fails as an unknown password.
        /// </summary>
        public virtual void FacebookLogin(string accessToken, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
        {
            Debug.Assert(accessToken != null);
            Debug.Assert(accessToken.Length > 0);

            var request = new LoginRequest
                              {
                                  FacebookAccessToken = accessToken
                              };

            Login(request, onSuccess, onFailure);
        }

        /// <summary>
        /// Forwards the caller's request and callbacks unchanged. The response's error field is not
        /// checked here.
        /// </summary>
        public virtual void Sync(SyncRequest request, Action<SyncResponse> onSuccess, Action<Exception> onFailure)
        {
            InternalSchedule(Operation.SYNC, request, onSuccess, onFailure);
        }

        /// <summary>
        /// Sends the car's event sync version together with the profile version. Returned profile
        /// data and sync details are applied before the error check, so they are kept even when the
        /// server reports an error.
        /// </summary>
        public virtual void SyncEvents(PlayerCars.PlayerCar playerCar, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new ChallengeEventSyncRequest
                              {
                                  PlayerCarId = playerCar.Id,
                                  Version = playerCar.ChallengeEventSyncVersion,
                                  ProfileVersion = profile.Version,
                              };

            InternalSchedule<ChallengeEventSyncRequest, ChallengeEventSyncResponse>(Operation.SYNC_CHALLENGE_EVENT,
                                                                                    request,
                                                                                    response =>
                                                                                    {
                                                                                        if (response.__isset.profile)
                                                                                            profile.Update(response.Profile, false);
                                                                                        if (response.__isset.syncDetails)
                                                                                            GameEventManager.SyncEvents(profile, playerCar, response.SyncDetails);

                                                                                        if (response.__isset.error)
                                                                                            onFailure(ToException(response.Error));
                                                                                        else
                                                                                            onSuccess();
                                                                                    },
                                                                                    onFailure);
        }

        /// <summary>
        /// Sends the price with the current profile and car collection versions. After a successful
        /// response, the new car is looked up by the returned id in the updated collection.
        /// </summary>
        public virtual void PurchaseCar(Price price, int carId, string newCarName, Action<PlayerCars.PlayerCar> onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new PurchaseCarRequest
                              {
                                  CarId = carId,
                                  ProfileVersion = profile.Version,
                                  PlayerCarVersion = profile.PlayerCars.Version,
                                  PurchasePrice = price
                              };

            // The name is assigned only when non-empty, so null and empty strings leave the field
            // unset in the request.
            if(!string.IsNullOrEmpty(newCarName))
            {
                request.Name = newCarName;
            }

            InternalSchedule<PurchaseCarRequest, PurchaseCarResponse>(Operation.PURCHASE_CAR,
                                                                  request,
                                                                  response =>
                                                                      {
                                                                          if (response.__isset.profile)
                                                                              profile.Update(response.Profile, false);

                                                                          if (response.__isset.playerCars)
                                                                              profile.PlayerCars.Update(response.PlayerCars);

                                                                          // The lookup runs after PlayerCars.Update, so the
                                                                          // new car can be found when the response carried the
                                                                          // car collection.
                                                                          if (response.__isset.error)
                                                                              onFailure(ToException(response.Error));
                                                                          else
                                                                              onSuccess(profile.PlayerCars[response.PlayerCarId]);
                                                                      },
                                                                  onFailure);
        }

        /// <summary>
        /// Reuses the customize operation with only a name, so the response is handled exactly as
        /// in Customize.
        /// </summary>
        public virtual void ChangePlayerCarName(PlayerCars.PlayerCar playerCar, string name, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new CustomizeRequest
                              {
                                  Name = name,
                                  PlayerCarId = playerCar.Id,
                                  ProfileVersion = profile.Version,
                                  PlayerCarVersion = profile.PlayerCars.Version,
                              };

            InternalSchedule<CustomizeRequest, CustomizeResponse>(Operation.PLAYER_CAR_CUSTOMIZE,
                                                                  request,
                                                                  response =>
                                                                      {
                                                                          if (response.__isset.profile)
                                                                              profile.Update(response.Profile, false);

                                                                          if (response.__isset.playerCars)
                                                                              profile.PlayerCars.Update(response.PlayerCars);

                                                                          if (response.__isset.error)
                                                                              onFailure(ToException(response.Error));
                                                                          else
                                                                              onSuccess();
                                                                      },
                                                                  onFailure);
        }

        public virtual void Customize(PlayerCars.PlayerCar playerCar, Customization customization, Price price, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new CustomizeRequest
                              {
                                  Customization = customization,
                                  PlayerCarId = playerCar.Id,
                                  ProfileVersion = profile.Version,
                                  PlayerCarVersion = profile.PlayerCars.Version,
                              };

            // A null price leaves CustomizationPrice unset.
            if(price != null)
            {
                request.CustomizationPrice = price;
            }

            InternalSchedule<CustomizeRequest, CustomizeResponse>(Operation.PLAYER_CAR_CUSTOMIZE,
                                                                  request,
                                                                  response =>
                                                                      {
                                                                          if (response.__isset.profile)
                                                                              profile.Update(response.Profile, false);

                                                                          if (response.__isset.playerCars)
                                                                              profile.PlayerCars.Update(response.PlayerCars);

                                                                          if (response.__isset.error)
                                                                              onFailure(ToException(response.Error));
                                                                          else
                                                                              onSuccess();
                                                                      },
                                                                  onFailure);
        }

        /// <summary>
        /// Sends exactly one identifier, chosen by upgrade kind: the default schema, the id of a
        /// purchased or stock upgrade, or the blueprint item id. Any other kind throws before
        /// anything is queued.
        /// </summary>
        public virtual void Upgrade(EVTELIX.Upgrade upgrade, Price price, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new UpgradeRequest
                              {
                                  PlayerCarId = upgrade.PlayerCar.Id,
                                  ProfileVersion = profile.Version,
                                  PlayerCarVersion = profile.PlayerCars.Version,
                                  UpgradeCategory = upgrade.Category,
                                  UpgradeUnit = upgrade.Unit
                              };

            if (upgrade.IsDefaultUpgrade())
            {
                request.UpgradeSchema = upgrade.DefaultSchema.Value;
            }
            else if (upgrade.IsPurchasedUpgrade() || upgrade.IsStockUpgrade())
            {
                request.UpgradeId = upgrade.UpgradeId.Value;
            }
            else if (upgrade.IsBlueprintUpgrade())
            {
                request.BlueprintId = upgrade.BlueprintItem.Id;
            }
            else
            {
                // Thrown directly to the caller; onFailure is not called for this case.
                throw new Exception("Client:Upgrade => Upgrade parameter is invalid");
            }

            request.UpgradePrice = price;
            
            InternalSchedule<UpgradeRequest, UpgradeResponse>(Operation.PLAYER_CAR_UPGRADE,
                                                                  request,
                                                                  response =>
                                                                      {
                                                                          if (response.__isset.profile)
                                                                              profile.Update(response.Profile, false);

                                                                          if (response.__isset.playerCars)
                                                                              profile.PlayerCars.Update(response.PlayerCars);

                                                                          if (response.__isset.error)
                                                                              onFailure(ToException(response.Error));
                                                                          else
                                                                              onSuccess();
                                                                      },
                                                                  onFailure);
        }

        /// <summary>
        /// Sends the car's own version rather than the collection version, and applies only the car
        /// collection from the response. Optional arguments that are null, and an empty preset map,
        /// are left out of the request.
        /// </summary>
        public virtual void GearboxTune(PlayerCars.PlayerCar playerCar, Dictionary<GearboxTuningPreset, GearboxTuning> tuningPresets, GearboxTuning activeTuning, int? overRevLimit, 
            Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new GearboxTuneRequest
                              {
                                  PlayerCarId = playerCar.Id,
                                  PlayerCarVersion = playerCar.Version
                              };
            
            if(activeTuning != null)
            {
                request.ActiveTuning = activeTuning;
            }

            if(tuningPresets != null && tuningPresets.Count > 0)
            {
                request.TuningPresets = tuningPresets;
            }

            if(overRevLimit != null)
            {
                request.OverRevLimiter = overRevLimit.Value;
            }
            
            InternalSchedule<GearboxTuneRequest, GearboxTuneResponse>(Operation.PLAYER_CAR_GEARBOX_TUNING,
                                                                  request,
                                                                  response =>
                                                                      {
                                                                          if (response.__isset.playerCars)
                                                                              profile.PlayerCars.Update(response.PlayerCars);

                                                                          if (response.__isset.error)
                                                                              onFailure(ToException(response.Error));
                                                                          else
                                                                              onSuccess();
                                                                      },
                                                                  onFailure);
        }

        /// <summary>
        /// The race calls forward the caller's requests and typed responses unchanged. Checking the
        /// response's error field is left to the caller.
        /// </summary>
        public virtual void SendRacePrepare(RacePrepareRequest request, Action<RacePrepareResponse> onSuccess, Action<Exception> onFailure)
        {
            InternalSchedule(Operation.RACE_PREPARE,
                             request,
                             onSuccess,
                             onFailure);
        }

        public virtual void SendRaceStart(RaceStartRequest request, Action<RaceStartResponse> onSuccess, Action<Exception> onFailure)
        {
            InternalSchedule(Operation.RACE_START,
                             request,
                             onSuccess,
                             onFailure);
        }

        public virtual void SendRaceEnd(RaceEndRequest request, Action<RaceEndResponse> onSuccess, Action<Exception> onFailure)
        {
            InternalSchedule(Operation.RACE_END,
                             request,
                             onSuccess,
                             onFailure);
        }

        /// <summary>
        /// Checks the email through the validator queue before sending. A null or empty email
        /// passes; a check that fails or throws reports UPDATE_PROFILE_EMAIL_INVALID without
        /// contacting the server. The request goes out only when Update later completes the check.
        /// </summary>
        public virtual void UpdateProfile(UpdateProfileRequest request, Action<UpdateProfileResponse> onSuccess, Action<Exception> onFailure)
        {
            Validate(() => string.IsNullOrEmpty(request.Email) || Util.ValidateEmail(request.Email), result =>
                {
                    if(result)
                    {
                        InternalSchedule(Operation.UPDATE_PROFILE,
                            request,
                            (UpdateProfileResponse  response) =>
                                {
                                    if(response.__isset.error)
                                        onFailure(ToException(response.Error));
                                    else
                                        onSuccess(response);
                                },
                            onFailure);
                    }
                    else
                    {
                        onFailure(ToException(ResponseError.UPDATE_PROFILE_EMAIL_INVALID));
                    }
                });
        }

        /// <summary>
        /// Copies the mail's fields into the request and returns the whole response on success.
        /// </summary>
        public virtual void SendMail(Mail mail, bool keepInSentBox, Action<SendMailResponse> onSuccess, Action<Exception> onFailure)
        {
            var request = new SendMailRequest
                              {
                                  Type = mail.Type,
                                  Body = mail.Body,
                                  Header = mail.Header,
                                  Recipients = mail.Recipients,
                                  KeepInSentBox = keepInSentBox
                              };

            InternalSchedule(Operation.SEND_MAIL,
                             request,
                             (SendMailResponse response) =>
                                 {
                                     if(response.__isset.error)
                                         onFailure(ToException(response.Error));
                                     else
                                         onSuccess(response);
                                 },
                             onFailure);
        }
        
        /// <summary>
        /// Only the server's sync-needed flag reaches the caller.
        /// </summary>
        public virtual void CheckMail(MailBoxType mailBoxType, int existingMailsCount, long lastMailId, Action<bool> onSuccess, Action<Exception> onFailure)
        {
            var request = new CheckMailRequest
                              {
                                  MailBoxType = mailBoxType,
                                  ExistingMailsCount = existingMailsCount,
                                  LastMailId = lastMailId
                              };

            InternalSchedule(Operation.CHECK_MAIL,
                             request,
                             (CheckMailResponse response) =>
                                 {
                                     if(response.__isset.error)
                                         onFailure(ToException(response.Error));
                                     else
                                         onSuccess(response.SyncNeeded);
                                 },
                             onFailure);
        }
        
        /// <summary>
        /// Null lists are left unset rather than sent empty.
        /// </summary>
        public virtual void SyncMail(MailBoxType mailBoxType, List<long> existingMails, List<long> deletedMails, Action<SyncMailResponse> onSuccess, Action<Exception> onFailure)
        {
            var request = new SyncMailRequest
                              {
                                  MailBoxType = mailBoxType,
                              };

            if(existingMails != null)
            {
                request.ExistingMails = existingMails;
            }

            if(deletedMails != null)
            {
                request.DeletedMails = deletedMails;
            }
            
            InternalSchedule(Operation.SYNC_MAIL,
                             request,
                             (SyncMailResponse response) =>
                                 {
                                     if(response.__isset.error)
                                         onFailure(ToException(response.Error));
                                     else
                                         onSuccess(response);
                                 },
                             onFailure);
        }
        
        /// <summary>
        /// Distance and class-tier are always set; the event id and car id are set only when they
        /// have a value.
        /// </summary>
        public virtual void GetLeaderboard(int? eventID, Distance distance, CarClassTierKey classAndTier, int? carId,
            Action<LeaderboardResponse> onSuccess, Action<Exception> onFailure)
        {
            var request = new LeaderboardRequest
                              {
                              };

            if(eventID != null)
            {
                request.EventId = eventID.Value;
            }
            
            request.Distance = distance;

            request.CarClassTierKey = classAndTier;

            if(carId != null)
            {
                request.CarId = carId.Value;
            }

            InternalSchedule(Operation.LEADERBOARD,
                             request,
                             (LeaderboardResponse response) =>
                                 {
                                     if(response.__isset.error)
                                         onFailure(ToException(response.Error));
                                     else
                                         onSuccess(response);
                                 },
                             onFailure);
        }

        /// <summary>
        /// A missing list of processed order ids becomes an empty sequence, so onSuccess never
        /// receives null. The returned profile is applied before the error check.
        /// </summary>
        public virtual void Purchase(List<GooglePurchase> purchases, Action<IEnumerable<string>> onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new PurchaseRequest
                              {
                                  ProfileVersion = profile.Version,
                                  GooglePurchases = purchases
                              };

            InternalSchedule(Operation.PURCHASE,
                             request,
                             (PurchaseResponse response) =>
                                 {
                                     if(response.__isset.profile)
                                         profile.Update(response.Profile, false);
                                     
                                     if(response.__isset.error)
                                         onFailure(ToException(response.Error));
                                     else
                                         onSuccess(response.ProcessedGooglePurchaseOrderIds ?? System.Linq.Enumerable.Empty<string>());
                                 },
                             onFailure);
        }

        /// <summary>
        /// Same flow for StoreKitTransaction entries; a missing identifier list is likewise
        /// replaced by an empty sequence.
        /// </summary>
        public virtual void Purchase(List<StoreKitTransaction> transactions, Action<IEnumerable<string>> onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new PurchaseRequest
                              {
                                  ProfileVersion = profile.Version,
                                  StoreKitTransactions = transactions
                              };

            InternalSchedule(Operation.PURCHASE,
                             request,
                             (PurchaseResponse response) =>
                                 {
                                     if(response.__isset.profile)
                                         profile.Update(response.Profile, false);
                                     
                                     if(response.__isset.error)
                                         onFailure(ToException(response.Error));
                                     else
                                         onSuccess(response.ProcessedStoreKitTransactionIdentifiers ?? System.Linq.Enumerable.Empty<string>());
                                 },
                             onFailure);
        }

        /// <summary>
        /// Only the stats part of a successful response is passed on.
        /// </summary>
        public virtual void GetClanStats(int eventId, Action<ClanRaceStats> onSuccess, Action<Exception> onFailure)
        {
            var request = new ClanStatsRequest
            {
                EventId = eventId,
            };

            InternalSchedule(Operation.GET_CURRENT_CLAN_STATS,
                             request,
                             (ClanStatsResponse response) =>
                             {
                                 if (response.__isset.error)
                                     onFailure(ToException(response.Error));
                                 else
                                     onSuccess(response.Stats);
                             },
                             onFailure);
        }

        /// <summary>
        /// Calls Schedule directly, skipping InternalSchedule's session check and re-login, so this
        /// code needs no saved credentials. The error field is not checked; only EmailSent is
        /// reported.
        /// </summary>
        public virtual void PasswordReset(string usernameOrEmail, Action<bool> onSuccess, Action<Exception> onFailure)
        {
            var request = new PasswordRecoveryRequest
                              {
                                  UsernameOrEmail = usernameOrEmail
                              };

            Schedule<PasswordRecoveryRequest, PasswordRecoveryResponse>(Operation.PASSWORD_RECOVERY,
                                                                        request,
                                                                        (response) => onSuccess(response.EmailSent),
                                                                        onFailure);
        }

        /// <summary>
        /// Pending items are sent only when the list is non-null. The returned profile is applied
        /// before the error is examined.
        /// </summary>
        public virtual void PurchaseSlots(int quantity, Price price, List<int> pendingItems, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new InventoryPurchaseSlotRequest
                              {
                                  ProfileVersion = profile.Version,
                                  SlotsQuantity = quantity,
                                  PurchasePrice = price
                              };

            if(pendingItems != null)
            {
                request.PendingItems = pendingItems;
            }

            InternalSchedule<InventoryPurchaseSlotRequest, InventoryPurchaseSlotResponse>(
                Operation.INVENTORY_PURCHASE_SLOT,
                request,
                (response) =>
                    {
                        if(response.__isset.profile)
                        {
                            profile.Update(response.Profile, false);
                        }

                        if(response.__isset.error)
                        {
                            onFailure(ToException(response.Error));
                        }
                        else
                        {
                            onSuccess();
                        }
                    },
                onFailure);

        }

        /// <summary>
        /// Sends the items and the sale price with the profile version. Only the returned profile
        /// is applied.
        /// </summary>
        public virtual void SellItems(List<InventoryItem> items, Price price, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new InventorySaleRequest
                              {
                                  ProfileVersion = profile.Version,
                                  Items = items,
                                  SalePrice = price
                              };


            InternalSchedule<InventorySaleRequest, InventorySaleResponse>(
                Operation.INVENTORY_SALE,
                request,
                (response) =>
                    {
                        if(response.__isset.profile)
                        {
                            profile.Update(response.Profile, false);
                        }

                        if(response.__isset.error)
                        {
                            onFailure(ToException(response.Error));
                        }
                        else
                        {
                            onSuccess();
                        }
                    },
                onFailure);
        }

        /// <summary>
        /// Sends the crew speciality to wake along with the profile version. Only profile data from
        /// the response is applied.
        /// </summary>
        public virtual void VideoOffer(CrewSpeciality crewToAwake, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new VideoOfferRequest
                              {
                                  ProfileVersion = profile.Version,
                                  CrewToAwake = crewToAwake
                              };

            InternalSchedule<VideoOfferRequest, VideoOfferResponse>(
                Operation.VIDEO_OFFER,
                request,
                (response) =>
                    {
                        if(response.__isset.profile)
                        {
                            profile.Update(response.Profile, false);
                        }

                        if(response.__isset.error)
                        {
                            onFailure(ToException(response.Error));
                        }
                        else
                        {
                            onSuccess();
                        }
                    },
                onFailure);
        }

        /// <summary>
        /// Applies profile, car collection and event sync details in that order, all before the
        /// error check. The sync details are applied to the car passed in.
        /// </summary>
        public virtual void Transition(PlayerCars.PlayerCar playerCar, Price transitionPrice, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new TransitionRequest
                              {
                                  ProfileVersion = profile.Version,
                                  PlayerCarVersion = profile.PlayerCars.Version,
                                  PlayerCarId = playerCar.Id,
                                  TransitionPrice = transitionPrice
                              };

            InternalSchedule<TransitionRequest, TransitionResponse>(
                Operation.PLAYER_CAR_TRANSITION,
                request,
                (response) =>
                    {
                        if (response.__isset.profile)
                            profile.Update(response.Profile, false);
                        if (response.__isset.playerCars)
                            profile.PlayerCars.Update(response.PlayerCars);
                        if (response.__isset.syncDetails)
                            GameEventManager.SyncEvents(profile, playerCar, response.SyncDetails);

                        if (response.__isset.error)
                            onFailure(ToException(response.Error));
                        else
                            onSuccess();
                    },
                onFailure);
        }

        /// <summary>
        /// Sends the price with the profile version and applies only the returned profile.
        /// </summary>
        public virtual void CrewUseDriver(Price price, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new CrewRacerRequest
                              {
                                  Price = price,
                                  ProfileVersion = profile.Version
                              };

            InternalSchedule<CrewRacerRequest, CrewRacerResponse>(
                Operation.RACER_CREW_USE,
                request,
                (response) =>
                    {
                        if(response.__isset.profile)
                            profile.Update(response.Profile, false);
                        if(response.__isset.error)
                            onFailure(ToException(response.Error));
                        else
                            onSuccess();
                    },
                onFailure);
        }

        /// <summary>
        /// The price-list item id is sent only when it has a value.
        /// </summary>
        public virtual void CrewUseManager(Price price, int? itemPriceID, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new CrewManagerRequest
                              {
                                  Price = price,
                                  ProfileVersion = profile.Version
                              };

            if(itemPriceID.HasValue)
                request.ItemPricelistId = itemPriceID.Value;

            InternalSchedule<CrewManagerRequest, CrewManagerResponse>(
                Operation.MANAGER_CREW_BUY_POINTS,
                request,
                (response) =>
                    {
                        if(response.__isset.profile)
                            profile.Update(response.Profile, false);
                        if(response.__isset.error)
                            onFailure(ToException(response.Error));
                        else
                            onSuccess();
                    },
                onFailure);
        }

        /// <summary>
        /// Sends the car's event sync version with the event type to create. Returned sync details
        /// are applied to the given car before the error check.
        /// </summary>
        public virtual void CrewUsePromoter(PlayerCars.PlayerCar playerCar, Price price, EventType creatingEventType, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new CrewPromoterRequest
                              {
                                  Price = price,
                                  ProfileVersion = profile.Version,
                                  CreateEventType = creatingEventType,
                                  PlayerCarId = playerCar.Id,
                                  ChallengeEventSyncVersion = playerCar.ChallengeEventSyncVersion
                              };

            InternalSchedule<CrewPromoterRequest, CrewPromoterResponse>(
                Operation.PROMOTER_CREW_REQUEST,
                request,
                (response) =>
                   {
                       if(response.__isset.profile)
                           profile.Update(response.Profile, false);
                       if(response.__isset.syncDetails)
                           GameEventManager.SyncEvents(profile, playerCar, response.SyncDetails);

                       if(response.__isset.error)
                           onFailure(ToException(response.Error));
                       else
                           onSuccess();
                   },
                onFailure);
        }

        /// <summary>
        /// Sends both the profile and car collection versions, and applies both returned parts
        /// before checking the error.
        /// </summary>
        public virtual void RepairEngine(PlayerCars.PlayerCar playerCar, Price price, Action onSuccess, Action<Exception> onFailure)
        {
            var profile = settings_.Profile;
            var request = new EngineRepairRequest
                              {
                                  ProfileVersion = profile.Version,
                                  PlayerCarId = playerCar.Id,
                                  PlayerCarVersion = profile.PlayerCars.Version,
                                  Price = price,
                              };

            InternalSchedule<EngineRepairRequest, EngineRepairResponse>(
                Operation.ENGINE_REPAIR,
                request,
                (response) =>
                   {
                       if(response.__isset.profile)
                           profile.Update(response.Profile, false);

                       if(response.__isset.playerCars)
                           profile.PlayerCars.Update(response.PlayerCars);

                       if(response.__isset.error)
                           onFailure(ToException(response.Error));
                       else
                           onSuccess();
                   },
                onFailure);
        }
    }
}
