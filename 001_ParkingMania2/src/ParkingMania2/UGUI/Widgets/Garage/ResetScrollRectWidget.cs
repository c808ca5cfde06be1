using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets.Garage
{
    /// <summary>
    /// Brings a scroll rect back to its start (left and top) after the frame's layout, in
    /// LateUpdate, and tells waiters once that has happened.
    /// </summary>
    public class ResetScrollRectWidget : BaseWidget
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        private bool _isResetting;

        public void ResetScroll()
        {
            _scrollRect.velocity = Vector2.zero;
            _isResetting = true;
        }

        /// <summary>
        /// Calls onComplete on the first frame without a pending reset. Disposing the result
        /// cancels the call.
        /// </summary>
        public IDisposable WaitWhileResetScrollRectComplete(Action onComplete)
        {
            return Observable.EveryUpdate()
                .First(_ => !_isResetting)
                .Subscribe(_ => onComplete());
        }

        protected virtual void LateUpdate()
        {
            if (!_isResetting)
                return;

            _scrollRect.velocity = Vector2.zero;
            _scrollRect.horizontalNormalizedPosition = 0f;
            _scrollRect.verticalNormalizedPosition = 1f;
            _isResetting = false;
        }
    }
}
