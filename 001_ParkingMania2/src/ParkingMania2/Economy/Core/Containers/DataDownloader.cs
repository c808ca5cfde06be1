/*
 * Brings a local container up to date from a remote one. Update first fetches both modification
 * dates together, with a 10 second timeout. Only when the remote date is later does it download
 * the body, with a 1200 second timeout. The Apply callback then decides whether the new date, data
 * and, for raw-binary containers, bytes are copied into the local container. State reports
 * Downloading, then exactly one of SuccessfullyDownloaded, AlreadyUpToDate or Fail. Both
 * subscriptions are kept in _disposables so Dispose can cancel them.
 */
namespace ParkingMania2.Economy.Core.Containers
{
    using System;
    using System.Collections.Generic;
    using UniRx;

    public class DataDownloader<T> : IDisposable
    {
	    /// <summary>
	    /// Uses an Apply callback that always returns true, so every download is accepted.
	    /// </summary>
	    public DataDownloader(IDataContainer<T> localContainer, RemoteDataContainer<T> remoteContainer) : this(localContainer, remoteContainer, downloader => true)
	    {
	    }

	    public List<IDisposable> _disposables = new List<IDisposable>();

        public RemoteDataContainer<T> RemoteContainer;

        public IDataContainer<T> LocalContainer;

        public ReactiveProperty<DownloaderState> State = new ReactiveProperty<DownloaderState>();

        /// <summary>
        /// Gate called after a download: returning false leaves the local container untouched and
        /// sets State to Fail.
        /// </summary>
        public Func<DataDownloader<T>, bool> Apply;

        public DataDownloader(IDataContainer<T> localContainer, RemoteDataContainer<T> remoteContainer, Func<DataDownloader<T>, bool> apply)
        {
            LocalContainer = localContainer;
            RemoteContainer = remoteContainer;
            Apply = apply;
        }

        public float HeaderTimeout {
            get { return 10; }
        }

        public float BodyTimeout {
            get { return 1200; }
        }

        public void Update(IProgress<float> progress = null)
        {
            State.Value = DownloaderState.Downloading;

	        // WhenAll yields results in source order, so dates[0] is the remote date and dates[1]
	        // the local one.
	        var task = Observable.WhenAll(RemoteContainer.GetModifyDateAsync(), LocalContainer.GetModifyDateAsync()).Timeout(TimeSpan.FromSeconds(HeaderTimeout), Scheduler.MainThreadDateTimeUtc).ObserveOnMainThread();

            task.Subscribe(dates =>
	        {
		        // CompareTo == 1 -> local container is out of date
		        // CompareTo == 0 -> they are equal
		        // CompareTo == -1 -> local container is up to date
		        if (dates[0].CompareTo(dates[1]) > 0)
		        {
			        // Equal dates also take the else branch. If the remote header parse fell back
			        // to DateTime.MinValue, nothing is downloaded.
			        var newTask = RemoteContainer.GetDataAsync(progress).Timeout(TimeSpan.FromSeconds(BodyTimeout), Scheduler.MainThreadDateTimeUtc)
				        .ObserveOnMainThread();

			        newTask.Subscribe(data =>
			        {
				        if (Apply(this))
				        {
					        LocalContainer.ModifyDate = RemoteContainer.ModifyDate;
					        LocalContainer.Data = data;

					        // The bytes are copied only when both sides expose raw bytes, so a
					        // later FileDataContainer.Save can write the downloaded bytes as they
					        // are.
					        if (RemoteContainer is IRawBinaryDataContainer && LocalContainer is IRawBinaryDataContainer)
						        (LocalContainer as IRawBinaryDataContainer).BinaryData = (RemoteContainer as IRawBinaryDataContainer).BinaryData;

					        State.Value = DownloaderState.SuccessfullyDownloaded;
					        TorralioLogger.Log($"DataDownloader[{RemoteContainer.URL}] {DownloaderState.SuccessfullyDownloaded}");
				        }
				        else
				        {
					        State.Value = DownloaderState.Fail;
				        }
			        }, ex => State.Value = DownloaderState.Fail).AddTo(_disposables);
		        }
		        else
		        {
			        // Reports completion, so a progress bar still finishes when no download was
			        // needed.
			        if (progress != null)
				        progress.Report(1f);

			        State.Value = DownloaderState.AlreadyUpToDate;
			        TorralioLogger.Log($"DataDownloader [{RemoteContainer.URL}] {DownloaderState.AlreadyUpToDate}");
		        }
	        }, ex =>
	        {
		        TorralioLogger.Exception($"DataDownloader [{RemoteContainer.URL}] Exception:", ex);
		        State.Value = DownloaderState.Fail;
	        }).AddTo(_disposables);
        }

        /// <summary>
        /// Cancels any pending header or body request. The list is then cleared, so repeated
        /// Dispose calls are harmless.
        /// </summary>
        public void Dispose()
        {
            _disposables.ForEach(d => d.Dispose());
            _disposables.Clear();
        }
    }

    public static class DownloadUtils
    {
        /// <summary>
        /// Treats AlreadyUpToDate as success, along with an actual download.
        /// </summary>
        public static bool IsSuccessed(DownloaderState state)
        {
            return state == DownloaderState.AlreadyUpToDate || state == DownloaderState.SuccessfullyDownloaded;
        }

        public static bool IsFailed(DownloaderState state)
        {
            return state == DownloaderState.Fail;
        }
    }
}
