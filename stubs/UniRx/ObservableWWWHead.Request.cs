// Small replacement for UniRx, written from the game's calls: the request that the game's ObservableWWWHead.Head sends.
using System;

namespace UniRx
{
    public static partial class ObservableWWWHead
    {
        /// <summary>Sends the request when subscribed; the response's Headers hold the answer's headers.</summary>
        static IObservable<ObservableWWW.Response> Request(string url, string method) => ObservableWWW.Send(url, method);
    }
}
