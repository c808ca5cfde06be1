using System;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.MVPFramework.View
{
    /// <summary>
    /// Base of tooltip dialogs: the tooltip body is placed at its target's screen position, and
    /// the close button raises CloseButtonClicked.
    /// </summary>
    public abstract class AbstractTooltipDialogView : AbstractDialogView, IAbstractTooltipDialogView
    {
        [SerializeField]
        private TooltipWidget _tooltipWidget;

        [SerializeField]
        private SimpleButton _closeButton;

        public event Action CloseButtonClicked;

        protected override void OnEnable()
        {
            base.OnEnable();
            _closeButton.ButtonClicked += OnCloseButtonClicked;
        }

        protected override void OnDisable()
        {
            _closeButton.ButtonClicked -= OnCloseButtonClicked;
            base.OnDisable();
        }

        public void SetTarget(ITooltipTarget target)
        {
            _tooltipWidget.UpdatePosition(target.ScreenPosition.ToVector3());
        }

        private void OnCloseButtonClicked()
        {
            CloseButtonClicked?.Invoke();
        }
    }
}
