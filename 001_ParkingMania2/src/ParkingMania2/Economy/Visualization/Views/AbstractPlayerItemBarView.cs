/*
 * Item bar views that show the player's quantity of an item through a QuantityParameterWidget. The
 * base class only forwards quantities and item-added effects to the widget, while the HUD subclass
 * also fades the bar in and out by tweening its canvas group alpha. A non-immediate quantity
 * change is queued and the bar fades in, and Update applies queued changes only once the fade-in
 * has finished. When the widget then finishes changing value, a seven-second timer hides the bar
 * again unless more changes are pending. An immediate change sets the value at once and hides the
 * bar instantly, dropping queued changes.
 */
using DG.Tweening;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Widgets;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    public abstract class AbstractPlayerHudItemBarView<T>
        : AbstractPlayerItemBarView<T>
        , IAbstractPlayerHudItemBarView
        where T : QuantityParameterWidget
    {
        /// <summary>
        /// These hold the shared fade tween, the queue of deferred widget updates and the pending
        /// auto-hide timer; the tween and queue are created in SetId and the timer holder in Awake,
        /// so Update and the show/hide methods need both to have run.
        /// </summary>
        protected Tweener _showHideBarTweener;
        protected Queue<Action> _actionBuffer;
        protected SerialDisposable _hideBarDisposable;


        protected AbstractPlayerHudItemBarView()
        {
        }


        public override void SetId(string id, bool isInstantiated = true)
        {
            // Lazy creation lets SetId run more than once without replacing the queue or the
            // tweener.
            if (_actionBuffer == null)
            {
                _actionBuffer = new Queue<Action>();
            }

            if (_showHideBarTweener == null)
            {
                // Tweens alpha from 0 to 1 over 0.5 seconds, is kept alive for reuse, updates
                // independently of Time.timeScale and stays paused until ShowBar or HideBar drives
                // it. Reaching the start, through Rewind or by playing backwards, empties the
                // queue, so values queued before a hide are dropped.
                _showHideBarTweener = DOTween.To(
                    () => _quantityParameterWidget.CanvasGroup.alpha,
                    x => _quantityParameterWidget.CanvasGroup.alpha = x,
                    1f, 0.5f)
                    .ChangeStartValue(0f)
                    .SetAutoKill(false)
                    .SetUpdate(true)
                    .Pause()
                    .OnRewind(() => _actionBuffer.Clear());
            }

            base.SetId(id, isInstantiated);
        }

        protected override void Awake()
        {
            _hideBarDisposable = new SerialDisposable();

            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _quantityParameterWidget.ChangeCurrentValueComplete += OnChangeCurrentValueComplete;
        }

        protected override void OnDisable()
        {
            _quantityParameterWidget.ChangeCurrentValueComplete -= OnChangeCurrentValueComplete;

            if (_hideBarDisposable != null)
            {
                // Disposing the scheduled hide keeps it from firing while the view is disabled.
                _hideBarDisposable.Disposable = null;
            }

            base.OnDisable();
        }

        protected virtual void Update()
        {
            // Queued updates wait until the bar is fully shown; the whole queue is then drained in
            // one frame, in the order the updates were queued.
            if (_showHideBarTweener.IsComplete())
            {
                while (_actionBuffer.Count > 0)
                {
                    Action action = _actionBuffer.Dequeue();
                 
                    if (action != null)
                    {
                        action();
                    }
                }
            }
        }

        protected override void OnDestroy()
        {
            if (_hideBarDisposable != null)
            {
                _hideBarDisposable.Dispose();
                _hideBarDisposable = null;
            }

            if (_showHideBarTweener != null)
            {
                _showHideBarTweener.Kill();
                _showHideBarTweener = null;
            }

            base.OnDestroy();
        }

        public override void SetItemQuantity(long quantity, bool immediate)
        {
            if (immediate)
            {
                // HideBar(true) rewinds the tween, which also clears the queue, so earlier
                // deferred updates are discarded in favour of this value.
                _quantityParameterWidget.SetContent(quantity, quantity);
                
                HideBar(true);
            }
            else
            {
                // The lambda captures this call's quantity and runs from Update once the fade-in
                // completes.
                _actionBuffer.Enqueue(() => 
                {
                    _quantityParameterWidget.SetContent(quantity);
                });

                ShowBar(false);
            }
        }

        public void ShowBar(bool immediate)
        {
            // Assigning null to the SerialDisposable disposes any scheduled auto-hide, so an
            // explicit show or hide is not undone by an old timer.
            _hideBarDisposable.Disposable = null;

            if (immediate)
            {
                // Complete jumps straight to full opacity, which lets Update drain the queue on
                // its next run.
                _showHideBarTweener.Complete();
            }
            else
            {
                _showHideBarTweener.PlayForward();
            }
        }

        public void HideBar(bool immediate)
        {
            _hideBarDisposable.Disposable = null;

            if (immediate)
            {
                _showHideBarTweener.Rewind();
            }
            else
            {
                _showHideBarTweener.PlayBackwards();
            }
        }

        protected virtual void DoTweenComplete()
        {
            // Assigning a new schedule disposes the previous one, so only the latest completion's
            // seven-second timer counts; when it fires, the bar hides only if nothing is queued
            // and the widget has finished changing value.
            _hideBarDisposable.Disposable = Scheduler.MainThreadRenderedFrameTimeBased.Schedule(TimeSpan.FromSeconds(7), () =>
            {
                if (_actionBuffer.Count == 0 && _quantityParameterWidget.IsComplete)
                {
                    HideBar(false);
                }
            });
        }

        protected virtual void OnChangeCurrentValueComplete()
        {
            DoTweenComplete();
        }

    }

    public abstract class AbstractPlayerItemBarView<T>
        : AbstractView
        , IAbstractPlayerItemBarView
        where T : QuantityParameterWidget
    {
        [SerializeField]
        protected T _quantityParameterWidget;


        protected AbstractPlayerItemBarView()
        {
        }


        public override void DestroyView(bool andDisable = false)
        {
            // The argument is ignored; the view is always destroyed with andDisable set to true.
            base.DestroyView(true);
        }

        /// <summary>
        /// An immediate change passes the quantity as both arguments of SetContent; otherwise only
        /// the new quantity is given.
        /// </summary>
        public virtual void SetItemQuantity(long quantity, bool immediate)
        {
            if (immediate)
            {
                _quantityParameterWidget.SetContent(quantity, quantity);
            }
            else
            {
                _quantityParameterWidget.SetContent(quantity);
            }
        }

        public virtual void DoItemAdded()
        {
            _quantityParameterWidget.DoItemAdded();
        }

    }
}
