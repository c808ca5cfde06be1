/*
 * Loading screen view: each time it is enabled it shows a randomly chosen localized tip, the
 * presenter can switch that tip to an ad show/hide message, and the progress bar is drawn through
 * the image's fill amount.
 */
using UnityEngine;
using System;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.LocalizationSystem;
using UnityEngine.UI;
using ParkingMania2.LocalizationSystem.Components;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public class LoadingWindowView : AbstractWindowView, ILoadingWindowView
    {
        #region Fields

        [SerializeField] private LocalizedText _tipLabel;        
		[SerializeField] private Image _progressBarImage;

        #endregion

        #region Methods

        protected override IEntityPresenter CreatePresenter()
        {
            return new LoadingWindowPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Passing null picks a random tip, so each time the window is shown it can display a
            // different one.
            UpdateTip(null);
        }

        public void UpdateTip(bool? adShowHide)
        {
            if(adShowHide == null)
            {
                int tipCount = LoadingMenuWindowKeyBuilder.GetTipCount();
                // Random.Range with ints excludes its upper bound, so indices run from 0 to
                // tipCount-1; the +1 makes tip keys one-based, e.g. tipCount 5 gives 1 to 5.
                var targetIndex = UnityEngine.Random.Range(0, tipCount) + 1;

                _tipLabel.SourceString = LoadingMenuWindowKeyBuilder.BuildTipKey(targetIndex);
            }
            else
            {
                // A non-null value uses the ad show/hide message instead of a random tip.
                _tipLabel.SourceString = LoadingMenuWindowKeyBuilder.BuildTipKeyShowHideAd(adShowHide.Value);
            }
        }

        public void SetLoadingProgress(float progress)
        {            
			// Unity's Image clamps fillAmount to the 0 to 1 range, so progress is expected as a
			// fraction.
			_progressBarImage.fillAmount = progress;
        }
        
		#endregion
    }
}
