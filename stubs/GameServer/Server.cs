// Stand-in for the game's server: the listener on 127.0.0.1, one thread per connection; and for the bundles' download host:
// an HTTP listener on 127.0.0.1, listed in the config's endpoints, answering each listed bundle's file with its size in blank bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    using EVTELIX.Network.Thrift.Model;

    public class Server
    {
        readonly TcpListener listener_;
        readonly List<TcpClient> connections_ = new List<TcpClient>();
        readonly Handlers handlers_;
        readonly HttpListener files_ = new HttpListener();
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
        public string BundlesUrl { get; private set; }

        public void Start()
        {
            listener_.Start();
            Port = ((IPEndPoint)listener_.LocalEndpoint).Port;
            running_ = true;
            new Thread(Accept) { IsBackground = true, Name = "GameServer" }.Start();
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            BundlesUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/bundles/";
            free.Stop();
            files_.Prefixes.Add(BundlesUrl);
            files_.Start();
            lock (State) State.Config.ResourceDownload.Endpoints.Add(new ResourceDownloadEndpoint { Url = BundlesUrl, Priority = 1 });
            new Thread(ServeFiles) { IsBackground = true, Name = "GameServer bundles" }.Start();
        }

        public void Stop()
        {
            running_ = false;
            listener_.Stop();
            files_.Close();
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

        // GET /bundles/NAME-TIMESTAMP-<hash><platform>.bytes: the listed bundle's Size in blank bytes; anything else 404.
        void ServeFiles()
        {
            while (running_)
            {
                HttpListenerContext c;
                try
                {
                    c = files_.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return;
                }
                var file = c.Request.Url.AbsolutePath.Substring("/bundles/".Length);
                Bundle bundle;
                lock (State) bundle = State.Bundles.FirstOrDefault(b => file.StartsWith(b.Name + "-" + b.Timestamp + "-"));
                try
                {
                    if (bundle == null) c.Response.StatusCode = 404;
                    else c.Response.OutputStream.Write(new byte[bundle.Size], 0, bundle.Size);
                    c.Response.Close();
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
                {
                    // the client went away
                }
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
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port + ", bundles on " + server.BundlesUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
