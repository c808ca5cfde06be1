/*
 * Shows the loading window with its progress bar reset and, when the ad manager is ready and the
 * player's configured interstitial-ad expression is true, plays a video ad while a tip is shown.
 * The expression is parsed from player data each time it is read, with a context holding seconds
 * since the last ad and seconds since the model was created. The outcome is logged either way.
 */
using System;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using UniRx;
using UnityEngine;
using Debug = ParkingMania2.Algorithms.Debugging.Logging.Debug;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    public class LoadingWindowPresenter : AbstractWindowPresenter<ILoadingWindowView>
    {
        protected ParserContext _parserContext = new ParserContext();
        
        public LoadingWindowPresenter(ILoadingWindowView view) : base(view)
        {
        }

        public IExpression<bool> ShowCondition
        {
            get
            {
                // The context is refilled before every parse, so each read of ShowCondition uses
                // times taken at that moment.
                FillContext();
                return ExpressionParser.ParseCustom<bool>(_model.PlayerDataInfo.InterstitialAdExpression, _parserContext);
            }
        }
        
        protected void FillContext()
        {
            _parserContext.AddConstant("time_since_last_show", (float) (DateTime.UtcNow - AdvertisementsManager.Instance.LastShowTime.Value).TotalSeconds);
            // When CreationTime is null the current time is used, giving about 0 seconds; a model
            // created 90 seconds ago gives 90.
            _parserContext.AddConstant("time_since_creation", (float) (DateTime.UtcNow - (_model.CreationTime ?? DateTime.UtcNow)).TotalSeconds);
        }

        /// <summary>
        /// Метод, вызывающийся при изменении активности Presenter'а
        /// </summary>
        protected override void OnIsActiveChanged(bool isActive)
        {
            if (isActive)
            {
                _view.SetLoadingProgress(0f);
                bool isShowed = false;
                // IsReady is checked first, so the expression is neither parsed nor evaluated when
                // no ad can play. Each ShowCondition read refills the context and parses again.
                if (AdvertisementsManager.Instance.IsReady && ShowCondition != null && ShowCondition.Evaluate())
                {
                    isShowed = true;
                    _view.UpdateTip(true);
                    // The tip turns on before the ad starts and turns off only when the ad
                    // sequence completes; emitted results are ignored.
                    AdvertisementsManager.Instance.ShowVideoAds(true)
                        .Subscribe(result => { }, () => { _view.UpdateTip(false); });
                }

                TorralioLogger.Info($"time_since_last_show {(DateTime.UtcNow - AdvertisementsManager.Instance.LastShowTime.Value).TotalSeconds}, time_since_creation {(DateTime.UtcNow - (_model.CreationTime ?? DateTime.UtcNow)).TotalSeconds}, iAdExpression {_model.PlayerDataInfo.InterstitialAdExpression}, isShowed {isShowed}");
            }
            base.OnIsActiveChanged(isActive);
        }
    }
}
