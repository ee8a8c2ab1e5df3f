using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.Network
{
    // An HTTP endpoint on 127.0.0.1 serving the given files, or 503 while it is down; it counts the requests.
    public class Endpoint
    {
        public readonly string Url;
        public int Requests;
        public volatile bool Down;
        readonly HttpListener listener = new HttpListener();

        public Endpoint(Dictionary<string, byte[]> files, bool down)
        {
            // Port 0 makes the system choose a free port; it is released again so HttpListener can
            // take the same number for its prefix.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/bundles/";
            free.Stop();
            Down = down;
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var c = listener.GetContext();
                        // Counted before the Down check, so requests refused with 503 or 404 are
                        // counted too.
                        Interlocked.Increment(ref Requests);
                        byte[] body;
                        // The key is the path after "/bundles/". Down is tested first, so a down
                        // endpoint answers 503 even for files it holds.
                        if (Down || !files.TryGetValue(c.Request.Url.AbsolutePath.Substring("/bundles/".Length), out body)) c.Response.StatusCode = Down ? 503 : 404;
                        else c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (System.ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing the listener makes GetContext throw, and the serving thread ends in one of the
        /// empty catches.
        /// </summary>
        public void Stop() { listener.Close(); }
    }
}
