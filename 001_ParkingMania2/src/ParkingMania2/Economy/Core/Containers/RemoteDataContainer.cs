/*
 * Fetches a resource over HTTP with UniRx's WWW wrappers. A HEAD request supplies the modification
 * date, and a GET supplies the body, whose raw bytes go into BinaryData before the subclass's
 * FromWWW parses them. Both calls also update the inherited ModifyDate, Data and loaded flags,
 * which DataDownloader reads afterwards.
 */
namespace ParkingMania2.Economy.Core.Containers 
{
    using System;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// Represents the content and http information of the web resource
    /// which located by URL.
    /// </summary>
    public abstract class RemoteDataContainer<T> : DataContainer<T>
    {
        public RemoteDataContainer(string url)
        {
            URL = url;
        }

        /// <summary>
        /// Gets or sets the raw binary data.
        /// </summary>
        /// <value>The data.</value>
        public byte[] BinaryData { get; set; }

        /// <summary>
        /// Gets or sets the web URL.
        /// </summary>
        public string URL { get; set; }

        public override IObservable<DateTime> GetModifyDateAsync()
        {
            // https://github.com/neuecc/UniRx/blob/master/Sample/CsharpAnyClassAwait/Sample08_Helpers_FireAndForget.cs
            return UniRx.ObservableWWWHead.Head(URL).Select(headers => {
                ModifyDateLoaded = true;
                try {
	                TorralioLogger.Log("RemoteDataContainer modify date " + headers["Last-Modified"]);
                    // A missing or unparseable Last-Modified header is logged and yields
                    // DateTime.MinValue. The remote then never counts as newer, so no download
                    // happens.
                    ModifyDate = DateTime.Parse(headers["Last-Modified"]);
                } catch (Exception e) {
	                TorralioLogger.Exception("Exception when parse ModifyDate at RemoteDataContainer [" + URL + "]", e);
                    ModifyDate = DateTime.MinValue;
                }

                return ModifyDate;
            });
        }

        public override IObservable<T> GetDataAsync()
        {
            return this.GetDataAsync(null);
        }


        public override IObservable<T> GetDataAsync(IProgress<float> progress)
        {
            // The progress reporter is passed through to the request. BinaryData is set before
            // FromWWW, so the parser can read or replace it.
            return UniRx.ObservableWWW.GetWWW(URL, null, progress).Select(www => {
                DataLoaded = true;
	            TorralioLogger.Log("RemoteDataContainer data loaded ");

	            BinaryData = www.bytes;
                var data = this.FromWWW(www);
                Data = data;
                return data;
            });
        }

        public abstract T FromWWW(WWW www);
    }
}
