using System;
using UniRx;
using UnityEngine.Advertisements;

namespace ParkingMania2.Engine
{
    /// <summary>
    /// Video ads through the ad service: whether an ad is ready (checked every frame, with an event
    /// when that changes), showing one, and when one was last shown. The ad service of this build
    /// reports readiness only and has no ad to play, so a show reports Failed, which every caller
    /// treats as "no ad, no reward", and no ad is ever showing.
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
            return false;
        }

        /// <summary>
        /// Emits how the ad ended, then completes. A skippable ad is an interstitial; otherwise it
        /// is a rewarded video.
        /// </summary>
        public IObservable<AdsShowResult> ShowVideoAds(bool skippable = false)
        {
            TorralioLogger.Info("AdvertisementsManager: no " + (skippable ? "interstitial" : "rewarded") + " ad to show");
            return Observable.Start(() => AdsShowResult.Failed, Scheduler.MainThread);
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
