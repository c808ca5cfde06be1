using System;
using UniRx;
using UnityEngine.Advertisements;

namespace ParkingMania2.Engine
{
    /// <summary>
    /// Video ads through the ad service: whether an ad is ready (checked every frame, with an event
    /// when that changes), showing one, and when one was last shown. A show ends with the result the
    /// service reports.
    /// </summary>
    public class AdvertisementsManager
    {
        private static AdvertisementsManager _instance;

        private bool _isReady;

        /// <summary>
        /// Created on first access.
        /// </summary>
        public static AdvertisementsManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new AdvertisementsManager();
                return _instance;
            }
        }

        private AdvertisementsManager()
        {
            // The session start counts as the last show, so no ad plays right at the start.
            LastShowTime = DateTime.UtcNow;
            _isReady = CheckIsReady();
            Observable.EveryUpdate().Subscribe(_ => UpdateIsReady());
        }

        public event Action<bool> IsReadyChanged;

        public bool IsReady
        {
            get { return _isReady; }
        }

        /// <summary>
        /// UTC time the last ad started.
        /// </summary>
        public DateTime? LastShowTime { get; private set; }

        public bool IsShowing()
        {
            return Advertisement.isShowing;
        }

        /// <summary>
        /// Emits how the ad ended, then completes. A skippable ad is an interstitial (the service's
        /// "video" placement); otherwise it is a rewarded video.
        /// </summary>
        public IObservable<AdsShowResult> ShowVideoAds(bool skippable = false)
        {
            var result = new AsyncSubject<AdsShowResult>();
            Advertisement.Show(skippable ? "video" : "rewardedVideo", new ShowOptions
            {
                resultCallback = r =>
                {
                    if (r != ShowResult.Failed)
                        LastShowTime = DateTime.UtcNow;
                    result.OnNext(r == ShowResult.Finished ? AdsShowResult.Finished : r == ShowResult.Skipped ? AdsShowResult.Skipped : AdsShowResult.Failed);
                    result.OnCompleted();
                }
            });
            return result;
        }

        private static bool CheckIsReady()
        {
            return Advertisement.isInitialized && Advertisement.IsReady();
        }

        private void UpdateIsReady()
        {
            var isReady = CheckIsReady();
            if (isReady == _isReady)
                return;
            _isReady = isReady;
            if (IsReadyChanged != null)
                IsReadyChanged(isReady);
        }
    }
}
