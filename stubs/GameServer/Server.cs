// Stand-in for the game's server: the listener on 127.0.0.1, one thread per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        readonly TcpListener listener_;
        readonly List<TcpClient> connections_ = new List<TcpClient>();
        readonly Handlers handlers_;
        volatile bool running_;

        // port 0: any free port; Port tells the bound one after Start.
        public Server(int port)
        {
            listener_ = new TcpListener(IPAddress.Loopback, port);
            handlers_ = new Handlers(State);
        }

        public State State { get; } = new State();
        public int Port { get; private set; }
        public string Host => "127.0.0.1";

        public void Start()
        {
            listener_.Start();
            Port = ((IPEndPoint)listener_.LocalEndpoint).Port;
            running_ = true;
            new Thread(Accept) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Stop()
        {
            running_ = false;
            listener_.Stop();
            lock (connections_)
            {
                foreach (var connection in connections_) connection.Close();
                connections_.Clear();
            }
        }

        void Accept()
        {
            while (running_)
            {
                TcpClient connection;
                try
                {
                    connection = listener_.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                lock (connections_) connections_.Add(connection);
                new Thread(() => Serve(connection)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient connection)
        {
            try
            {
                connection.NoDelay = true;
                new SecureChannel(connection.GetStream(), State).Run(handlers_.Handle);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is EndOfStreamException)
            {
                // the client went away
            }
            catch (Exception e)
            {
                if (running_) Console.Error.WriteLine("GameServer: " + e);
            }
            finally
            {
                connection.Close();
                lock (connections_) connections_.Remove(connection);
            }
        }

        // dotnet run --project stubs/GameServer -- 127.0.0.1:PORT
        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "127.0.0.1:9090";
            var server = new Server(int.Parse(address.Substring(address.LastIndexOf(':') + 1)));
            server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
