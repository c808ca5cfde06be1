/*
 * Suitcase dialog in which cards scroll on an endless roulette. When the infinity scroll reports
 * that a child wrapped around, _cardViews is rotated to match, so the array order keeps tracking
 * the on-screen order. When the roulette stops, the card nearest the scroll widget's position is
 * selected. Card states follow the apply results only while the animator is in Select or WaitHide,
 * and finishing WaitHide raises the same close event as the close button.
 */
using DG.Tweening;

using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Suitcases;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;
using UnityEngine.Events;

namespace ParkingMania2.Economy.Visualization.Views.Suitcases {
	public class RouletteSuitcaseDialogView : AbstractSuitcaseDialogView, IRouletteSuitcaseDialogView {
		#region Fields

		[SerializeField]
		private RouletteScrollWidget _rouletteScrollWidget;

		[SerializeField]
		private InfinityScroll _infinityScroll;

		private RouletteCardWidget[] _rouletteCardWidgets;

		#endregion

		#region AbstractSuitcaseDialogView overrides

		protected override IEntityPresenter CreatePresenter() {
			return new RouletteSuitcaseDialogPresenter(this);
		}

		#endregion

		#region Unity event methods

		protected override void OnEnable() {
			base.OnEnable();

			// The roulette and infinity-scroll handlers are attached on enable and detached on
			// disable, in pairs, around the base handlers.
			_rouletteScrollWidget.MovementStarted.AddListener(OnMovementStarted);
			_rouletteScrollWidget.MovementFinished.AddListener(OnMovementFinished);

			_infinityScroll.MovedChildFromFirstToLast += OnMovedChildFromFirstToLast;
			_infinityScroll.MovedChildFromLastToFirst += OnMovedChildFromLastToFirst;
		}

		protected override void OnDisable() {
			_rouletteScrollWidget.MovementStarted.RemoveListener(OnMovementStarted);
			_rouletteScrollWidget.MovementFinished.RemoveListener(OnMovementFinished);

			_infinityScroll.MovedChildFromFirstToLast -= OnMovedChildFromFirstToLast;
			_infinityScroll.MovedChildFromLastToFirst -= OnMovedChildFromLastToFirst;

			base.OnDisable();
		}

		#endregion

		#region AbstractSuitcaseDialogView overrides

		public override void SetCanApplyCards(System.Collections.Generic.Dictionary<IAbstractCardView, ICommandData> commandDatas) {
			base.SetCanApplyCards(commandDatas);

			// Outside Select and WaitHide, the data is only stored by the base call and the card
			// states are left as they are.
			if (!IsInSelect && !IsInWaitHide) {
				return;
			}

			foreach (var cardViewCommandDataEntry in _canApplyCardsCommandData) {
				IAbstractCardView cardView = cardViewCommandDataEntry.Key;
				var commandData = cardViewCommandDataEntry.Value;

				// A card that is already applied is shown as WheelFortuneSelected; every other
				// status turns the card to its forward side.
				if (commandData.CommandStatus == CommandStatus.CardAlreadyApplied) {
					cardView.SetCardViewState(CardViewState.WheelFortuneSelected);
				} else {
					cardView.SetCardViewState(CardViewState.ForwardSide);
				}
			}
		}

		protected override void DoOpenSuitcaseStart() {
			base.DoOpenSuitcaseStart();

			foreach (var cardView in _cardViews) {
				cardView.SetCardViewState(CardViewState.ForwardSide);
			}
		}

		#endregion

		#region Methods

		protected virtual void DoSelectStart() {
		}

		protected virtual void DoWaitHideComplete() {
			// Finishing WaitHide notifies CloseButtonClicked subscribers just as a close click
			// would.
			OnCloseButtonClicked();
		}

		protected override void UpdateCardWidgets() {
			base.UpdateCardWidgets();

			// After the base has added or refreshed widgets, every roulette card widget under the
			// root is given the scroll viewport, including newly instantiated ones.
			var rouletteCardWidgets = _cardsRoot.GetComponentsInChildren<RouletteCardWidget>();
			foreach (var cardWidget in rouletteCardWidgets) {
				cardWidget.SetViewportRectTransform(_rouletteScrollWidget.viewport);
			}
		}

		#endregion

		#region RouletteScrollWidget event methods

		private void OnMovementFinished() {
			// Try to find nearest card view
			float nearestDistance = float.MaxValue;
			IAbstractCardView nearestCardView = null;

			foreach (var cardView in _cardViews) {
				// Squared distance orders the cards the same way as real distance without needing
				// a square root. The strict less-than keeps the first of equally near cards.
				float distance = (_rouletteScrollWidget.transform.position - cardView.transform.position).sqrMagnitude;
				if (distance < nearestDistance) {
					nearestDistance = distance;
					nearestCardView = cardView;
				}
			}

			// Select card view
			nearestCardView.Select();
		}

		private void OnMovementStarted() {
			GameEngine.Instance.SoundManager.PlaySound("StartRoulette", 1.0f);
		}

		#endregion

		#region InfinityScroll event methods

		private void OnMovedChildFromLastToFirst() {
			// Rotates right by one to match the last child moving to the front; for example,
			// [A,B,C] becomes [C,A,B]. Each element is written into the next slot, and the last
			// one wraps to index 0.
			var previous = _cardViews[0];

			// Swap with all next card widgets
			for (int index = 0; index < _cardViews.Length; index++) {
				int nextIndex = (index + 1) % _cardViews.Length;
				var next = _cardViews[nextIndex];
				_cardViews[nextIndex] = previous;
				previous = next;
			}
		}

		private void OnMovedChildFromFirstToLast() {
			var previous = _cardViews[_cardViews.Length - 1];

			// Swap with all next card widgets
			for (int index = 0; index < _cardViews.Length; index++) {
				// Walks the indices n-2 down to 0, then n-1, rotating left by one to match the
				// first child moving to the end; for example, [A,B,C] becomes [B,C,A].
				int nextIndex = _cardViews.Length - 1 - (index + 1) % _cardViews.Length;
				var next = _cardViews[nextIndex];
				_cardViews[nextIndex] = previous;
				previous = next;
			}
		}

		#endregion
	}
}
