// Small replacement for UniRx, written from the game's calls: web requests as observables (GET through the engine's WWW, other methods through HttpClient).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        /// <summary>The headers of an answer.</summary>
        internal sealed class Response
        {
            public readonly WebHeaderCollection Headers = new WebHeaderCollection();
        }

        static readonly HttpClient _client = new HttpClient();

        /// <summary>GET: the body as text, on the main thread.</summary>
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Rx.Select(GetWWW(url, headers, progress), www => www.text);

        /// <summary>
        /// GET when subscribed: a WWW polled at every Update, reporting its progress when it changes; the
        /// finished WWW, or its error as a WebException, on the main thread.
        /// </summary>
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Rx.Create<WWW>(observer =>
            {
                var www = new WWW(url, null, headers);
                var reported = -1f;
                return MainThreadDispatcher.EveryFrame(() =>
                {
                    if (progress != null && www.progress != reported) progress.Report(reported = www.progress);
                    if (!www.isDone) return true;
                    if (!string.IsNullOrEmpty(www.error)) observer.OnError(new WebException(url + ": " + www.error));
                    else
                    {
                        observer.OnNext(www);
                        observer.OnCompleted();
                    }
                    return false;
                });
            });

        /// <summary>
        /// Sends a request with the given method when subscribed and emits the answer's headers once, from
        /// the thread that received them; a failure (refused, unknown host, an error status, a missing file)
        /// is an OnError. Disposing the subscription cancels the request. A file (file:// or a link relative
        /// to the Resources folder) answers with its length and time of last change.
        /// </summary>
        internal static IObservable<Response> Send(string url, string method) =>
            Rx.Create<Response>(async (observer, cancel) =>
            {
                observer.OnNext(await Receive(url, method, cancel));
                observer.OnCompleted();
            });

        static async Task<Response> Receive(string url, string method, CancellationToken cancel)
        {
            var uri = Resources.Link(url);
            var response = new Response();
            if (uri.IsFile)
            {
                var file = new FileInfo(uri.LocalPath);
                response.Headers["Content-Length"] = file.Length.ToString();
                response.Headers["Last-Modified"] = file.LastWriteTimeUtc.ToString("R");
                return response;
            }
            using var request = new HttpRequestMessage(new HttpMethod(method), uri);
            using var answer = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel);
            answer.EnsureSuccessStatusCode();
            foreach (var header in answer.Headers) response.Headers[header.Key] = string.Join(", ", header.Value);
            foreach (var header in answer.Content.Headers) response.Headers[header.Key] = string.Join(", ", header.Value);
            return response;
        }
    }
}
