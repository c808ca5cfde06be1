/*
 * Hands presenter-supplied purchase views to four group widgets inside a scroll snap, and scrolls
 * to the group that matches a requested store state. The view creates its own presenter. It raises
 * CardPurchasesShowed only when the cards widget switches to shown, and it pushes award views to
 * the shared award message widget. Focus requests are chained: each SetViewState wraps the
 * previous focus enumerator and drains it first, then optionally snaps the scroll position before
 * lerping to the target. Disabling the object stops and drops that chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Store;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public class StoreWindowView : AbstractWindowView, IStoreWindowView
    {
        [SerializeField]
        protected ScrollSnap _storeScrollSnap;
        [SerializeField]
        protected CardsStoreGroupWidget _cardsStoreGroupWidget;
        [SerializeField]
        protected StoreGroupWidget _suitcasesStoreGroupWidget;
        [SerializeField]
        protected StoreGroupWidget _moneyStoreGroupWidget;
        [SerializeField]
        protected StoreGroupWidget _itemsIAPStoreGroupWidget;

        public event Action CardPurchasesShowed;

        private IEnumerator _focusEnumerator;
        private Coroutine _currentFocusCoroutine;

        protected override IEntityPresenter CreatePresenter()
        {
            return new StoreWindowPresenter(this);
        }

        protected override void Awake()
        {
            base.Awake();

            // Subscribed in Awake and removed in OnDestroy, so the handler stays attached while
            // the window is disabled.
            _cardsStoreGroupWidget.IsShowedChanged += OnCardsStoreGroupIsShowedChanged;
        }

        protected override void OnDisable()
        {
            // Stopping the coroutine and clearing the enumerator makes the next SetViewState start
            // a fresh chain instead of draining a stale one.
            if (_currentFocusCoroutine != null)
            {
                StopCoroutine(_currentFocusCoroutine);
                _currentFocusCoroutine = null;
            }
            _focusEnumerator = null;

            base.OnDisable();

        }

        protected override void OnDestroy()
        {
            _cardsStoreGroupWidget.IsShowedChanged -= OnCardsStoreGroupIsShowedChanged;

            base.OnDestroy();
        }

        public void SetGenerationCardPurchasesTimeRemain(float time)
        {
            _cardsStoreGroupWidget.SetGenerationCardsTimeRemain(time);
        }

        public void SetSuitcasePurchaseViews(IEnumerable<ISuitcasePurchaseStoreView> views)
        {
            _suitcasesStoreGroupWidget.SetGamePurchaseStoreViews(views.Cast<IAbstractGamePurchaseStoreView>());
        }

        public void SetMoneyPurchaseViews(IEnumerable<IMoneyPurchaseStoreView> views)
        {
            _moneyStoreGroupWidget.SetGamePurchaseStoreViews(views.Cast<IAbstractGamePurchaseStoreView>());
        }

        public void SetCardPurchaseViews(IEnumerable<ICardPurchaseStoreView> views)
        {
            // Reuses the array when the caller passed one, so the sequence is enumerated at most
            // once even though its length is needed below.
            ICardPurchaseStoreView[] viewsArray = views as ICardPurchaseStoreView[] ?? views.ToArray();

            _cardsStoreGroupWidget.SetGamePurchaseStoreViews(viewsArray);
            // Five or fewer cards pick the Small layout, and six or more pick Big.
            _cardsStoreGroupWidget.SetWidgetState((viewsArray.Length <= 5) ? 
                CardsStoreGroupWidgetState.Small : CardsStoreGroupWidgetState.Big);
        }

        public void SetItemsIAPGamePurchaseViews(IEnumerable<IItemsIAPPurchaseStoreView> views)
        {
            _itemsIAPStoreGroupWidget.SetGamePurchaseStoreViews(views.Cast<IAbstractGamePurchaseStoreView>());
        }

        public void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views)
        {
            foreach (IAbstractAwardVisualizerView view in views)
            {
                UGUIRoot.Instance.MessageManager.AwardMessageWidget.AddMessage(view);
            }
        }

        public void SetViewState(StoreViewState state, bool immediate)
        {
            // The new enumerator captures the old one and steps through it first. Each remaining
            // step of the old one becomes a single end-of-frame wait, not the instruction the old
            // one yielded.
            _focusEnumerator = IEFocusStoreGroup(state, immediate, _focusEnumerator);

            if (_currentFocusCoroutine != null)
            {
                // Stopping the running coroutine does not lose its work, because its enumerator
                // continues inside the new one.
                StopCoroutine(_currentFocusCoroutine);
            }

            _currentFocusCoroutine = StartCoroutine(_focusEnumerator);
        }

        public void SetCardPurchasesIsShowed(bool isShowed)
        {
            _cardsStoreGroupWidget.IsShowed = isShowed;
        }

        private IEnumerator IEFocusStoreGroup(StoreViewState state, bool immediate, IEnumerator focusEnumerator)
        {
            if (focusEnumerator != null)
            {
                while (focusEnumerator.MoveNext())
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            if (immediate)
            {
                // Rebuilding first makes the content and viewport sizes read below reflect the
                // current widget layout.
                LayoutRebuilder.ForceRebuildLayoutImmediate(_storeScrollSnap.ScrollRect.content);

                if (state == StoreViewState.Cards)
                {
                    Rect viewportRect = _storeScrollSnap.ScrollRect.viewport.rect;
                    Rect contentRect = _storeScrollSnap.ScrollRect.content.rect;

                    // The difference is the scrollable overflow, and 225 units of it become a
                    // normalized offset. For example, content height 1900 against viewport 1000
                    // gives 225/900 = 0.25, so the vertical position becomes 0.75. When content
                    // does not exceed the viewport, the offset is 0, which avoids dividing by zero
                    // or a negative size.
                    Vector2 difference = contentRect.size - viewportRect.size;

                    float xnp = (contentRect.size.x > viewportRect.size.x) ? 
                        225f / difference.x : 0f;
                    float ynp = (contentRect.size.y > viewportRect.size.y) ? 
                        225f / difference.y : 0f;

                    if (_storeScrollSnap.ScrollRect.horizontal)
                    {
                        // The horizontal position is set to the negative offset, while the
                        // vertical one counts down from the top at 1.
                        _storeScrollSnap.ScrollRect.horizontalNormalizedPosition = -xnp;
                    }

                    if (_storeScrollSnap.ScrollRect.vertical)
                    {
                        _storeScrollSnap.ScrollRect.verticalNormalizedPosition = 1f - ynp;
                    }
                }
                else
                {
                    // All non-card states jump to the top-left, with vertical at 1 and horizontal
                    // at 0, before the lerp.
                    if (_storeScrollSnap.ScrollRect.vertical)
                    {
                        _storeScrollSnap.ScrollRect.verticalNormalizedPosition = 1f;
                    }

                    if (_storeScrollSnap.ScrollRect.horizontal)
                    {
                        _storeScrollSnap.ScrollRect.horizontalNormalizedPosition = 0f;
                    }
                }

                // After the snap, the lerp waits for two frame ends and a WaitForRealTime(0.1f)
                // pause before it starts.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return UGUITools.WaitForRealTime(0.1f);
            }

            // Non-immediate requests reach this line directly after draining the previous chain,
            // so they run only the lerp.
            _storeScrollSnap.FocusTarget(GetTargetByState(state), ScrollSnapFocusType.Lerp);
        }

        private Transform GetTargetByState(StoreViewState state)
        {
            switch (state)
            {
                case StoreViewState.Cards:
                    return _cardsStoreGroupWidget.transform;
                case StoreViewState.Suitcase:
                    return _suitcasesStoreGroupWidget.transform;
                case StoreViewState.Money:
                    return _moneyStoreGroupWidget.transform;
                case StoreViewState.IAP:
                    return _itemsIAPStoreGroupWidget.transform;
                default:
                    // Any state outside the four listed throws here, which ends the focus
                    // coroutine.
                    throw new ArgumentOutOfRangeException();
            }
        }


        private void OnCardsStoreGroupIsShowedChanged(bool isShowed)
        {
            if (!isShowed)
            {
                return;
            }

            // Only the change to shown raises the event, and the null check covers the case with
            // no subscribers.
            if (CardPurchasesShowed != null)
            {
                CardPurchasesShowed();
            }
        }
    }
}
