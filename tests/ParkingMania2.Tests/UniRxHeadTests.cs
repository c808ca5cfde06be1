/*
 * Checks ObservableWWWHead.Head against an HttpListener on a free local port. The first request
 * must arrive as HEAD and return the response headers. A URL on a second free port, where nothing
 * listens, must reach OnError. It must do so both through a plain subscription and through a
 * five-second timeout run as a coroutine. RunFramesUntil pumps frames until the callbacks have
 * run, with a ten-second wall-clock limit.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UniRx;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The game's HEAD check (ObservableWWWHead.Head, used by UGUIRoot's ping and SROptions) against a server on this machine.
    public class UniRxHeadTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick an unused port. Stopping the listener frees it
        /// again for the test to use.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Pumps frames until `done` returns true or ten seconds pass. The 5 ms sleep gives
        /// background network work time between frames.
        /// </summary>
        static void RunFramesUntil(Func<bool> done)
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < until) { PlayerLoop.RunFrame(); Thread.Sleep(5); }
        }

        [Fact]
        public void HeadGetsTheHeadersOfALocalUrl_AndARefusedUrlReachesOnError()
        {
            var port = FreePort();
            using var server = new HttpListener();
            server.Prefixes.Add($"http://localhost:{port}/");
            server.Start();
            string method = null;
            // Handles a single request only: it records the method, sets a header and closes the
            // response.
            server.BeginGetContext(ar =>
            {
                var context = server.EndGetContext(ar);
                method = context.Request.HttpMethod;
                context.Response.Headers["Last-Modified"] = "Wed, 06 May 2020 07:08:09 GMT";
                context.Response.Close();
            }, null);

            Dictionary<string, string> headers = null;
            Exception error = null;
            var completed = false;
            // ObserveOnMainThread delivers the results during the frames RunFramesUntil pumps.
            ObservableWWWHead.Head($"http://localhost:{port}/primary_config").ObserveOnMainThread()
                .Subscribe(h => headers = h, e => error = e, () => completed = true);
            RunFramesUntil(() => completed || error != null);
            Assert.Null(error);
            Assert.Equal("HEAD", method);
            Assert.Equal("Wed, 06 May 2020 07:08:09 GMT", headers["Last-Modified"]);

            // A second free port has no listener, so the connection is refused.
            var refused = $"http://localhost:{FreePort()}/primary_config";
            headers = null;
            error = null;
            var connected = false;
            Exception pingError = null;
            ObservableWWWHead.Head(refused).Subscribe(h => headers = h, e => error = e);
            // UGUIRoot's shape: a 5 s timeout on the wall clock, awaited as a coroutine.
            var ping = ObservableWWWHead.Head(refused).Timeout(TimeSpan.FromSeconds(5), Scheduler.MainThreadDateTimeUtc);
            var coroutine = ping.StartAsCoroutine(h => connected = true, e => pingError = e);
            // Waits until both the plain subscription and the coroutine have received their
            // errors.
            RunFramesUntil(() => error != null && pingError != null);
            Assert.Null(headers);
            Assert.NotNull(error);
            Assert.False(connected);
            Assert.NotNull(pingError);
        }
    }
}
