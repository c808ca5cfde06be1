/*
 * Base for suitcase dialogs whose animator-driven window moves between a Select state and a
 * WaitHide state. The presenter supplies the title and description keys, the card views and
 * per-card command data. Each card view is paired with a RequirementsCardWidget under the cards
 * root, which is grown from a prefab on demand. The close button raises CloseButtonClicked, and
 * SetCanClose both enables the button and chooses which animator trigger is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Engine;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;

using UnityEngine;
using UnityEngine.Events;

namespace ParkingMania2.Economy.Visualization.Views.Suitcases {
	[RequireComponent(typeof(AnimatorDialogWindow))]
	public abstract class AbstractSuitcaseDialogView : AbstractDialogView, IAbstractSuitcaseDialogView {
		#region Fields

		[SerializeField]
		protected LocalizedText _titleLabel;

		[SerializeField]
		protected LocalizedText _descriptionLabel;

		[SerializeField]
		protected Transform _cardsRoot;

		[SerializeField]
		protected RequirementsCardWidget _cardWidgetPrefab;

		[SerializeField]
		protected SimpleButton _closeButton;

		private Action closeButtonClicked;

		/// <summary>
		/// Card views in display order; index i is shown by the i-th child of _cardsRoot.
		/// </summary>
		protected AbstractCardView[] _cardViews;
		/// <summary>
		/// Command data per card view; cards without an entry get null in their widget.
		/// </summary>
		protected Dictionary<IAbstractCardView, ICommandData> _canApplyCardsCommandData;
		/// <summary>
		/// Short name hashes of the Select and WaitHide states, compared only against the layer 0
		/// animator state.
		/// </summary>
		protected int _selectStateId;
		protected int _waitHideStateId;

		#endregion

		#region Events

		public event Action CloseButtonClicked {
			add { closeButtonClicked += value; }
			remove { closeButtonClicked -= value; }
		}

		#endregion

		#region Properties

		protected AnimatorDialogWindow AnimatorDialogWindow {
			get { return DialogWindow as AnimatorDialogWindow; }
		}

		protected AnimatorStateSaver AnimatorStateSaver {
			get { return AnimatorDialogWindow.AnimatorStateSaver; }
		}

		protected virtual bool IsInSelect {
			get { return AnimatorStateSaver.Animator.GetCurrentAnimatorStateInfo(0).shortNameHash == _selectStateId; }
		}

		protected virtual bool IsInWaitHide {
			get {
				return AnimatorStateSaver.Animator.GetCurrentAnimatorStateInfo(0).shortNameHash == _waitHideStateId;
			}
		}

		#endregion

		#region AbstractSelectionView implementation

		public virtual void OnAndroidBackButtonClick() {
			// Back acts as a close click only while the close button is active and enabled.
			if (_closeButton.isActiveAndEnabled) {
				OnCloseButtonClicked();
			}
		}

		#endregion

		#region Unity event methods

		protected override void Awake() {
			// The hashes are computed before base.Awake runs, so they are set before the base
			// Awake code executes.
			UpdateAnimatorHashes();
			base.Awake();
		}

		protected override void OnEnable() {
			base.OnEnable();

			// The listener is added on enable and removed on disable, so re-enabling the dialog
			// never stacks duplicate handlers.
			_closeButton.Button.onClick.AddListener(OnCloseButtonClicked);
		}

		protected override void OnDisable() {
			_closeButton.Button.onClick.RemoveListener(OnCloseButtonClicked);

			base.OnDisable();
		}

		#endregion

		#region ISuitcaseDialogView implementation

		public void SetSuitcaseKind(Award.SuitcaseKind suitcaseType) {
		}

		public virtual void SetSuitcaseType(Award.AwardType awardType, Award.SuitcaseType suitcaseType) {
			_titleLabel.SourceString = SuitcaseKeyBuilder.BuildSuitcaseTitleKey(awardType, suitcaseType);
			_descriptionLabel.SourceString = SuitcaseKeyBuilder.BuildSuitcaseDescriptionKey(awardType, suitcaseType);
		}

		public virtual void SetCanClose(ICommandData commandData) {
			// An OK result queues WaitHide and clears Select, and any other result does the
			// reverse. Clearing the opposite trigger keeps a stale one from firing later, since
			// Unity triggers stay set until they are consumed.
			if (commandData.IsOk()) {
				AnimatorStateSaver.SetTrigger("WaitHide");
				AnimatorStateSaver.ResetTrigger("Select");
			} else {
				AnimatorStateSaver.SetTrigger("Select");
				AnimatorStateSaver.ResetTrigger("WaitHide");
			}

			_closeButton.IsValid = commandData.IsOk();
		}

		public virtual void SetCardViews(IEnumerable<IAbstractCardView> views) {
			_cardViews = views.Cast<AbstractCardView>().ToArray();

			UpdateCardWidgets();
		}

		public virtual void SetCanApplyCards(Dictionary<IAbstractCardView, ICommandData> commandDatas) {
			_canApplyCardsCommandData = commandDatas;

			UpdateCardWidgets();
		}

		#endregion

		#region Methods

		protected virtual void DoOpenSuitcaseStart() {
			GameEngine.Instance.SoundManager.PlaySound("CardShow", 1);
		}

		protected virtual void UpdateAnimatorHashes() {
			_selectStateId = Animator.StringToHash("Select");
			_waitHideStateId = Animator.StringToHash("WaitHide");
		}

		protected void UpdateCardNames() {
			foreach (Transform rootTransform in _cardsRoot) {
				// Names follow the sibling index; for example, the third child becomes Card2.
				rootTransform.gameObject.name = string.Format("Card{0}", rootTransform.GetSiblingIndex());
			}
		}

		protected virtual void UpdateCardWidgets() {
			// Widgets are only ever added, never destroyed. With 5 cards and 3 children, 2 widgets
			// are instantiated and then all 5 are filled. With 2 cards and 4 children, children 2
			// and 3 are deactivated and kept for reuse.
			int cardsCount = _cardViews != null ? _cardViews.Length : 0;
			int rootChildCount = _cardsRoot.childCount;

			// Add more cards if needed
			if (rootChildCount < cardsCount) {
				for (int i = 0; i < cardsCount - rootChildCount; i++) {
					var widget = Instantiate<RequirementsCardWidget>(_cardWidgetPrefab);
					_cardsRoot.AddChild(widget.transform, false);
				}

				UpdateCardNames();
				// The new children are renamed before AnimatorStateSaver.Rebind is called, so the
				// rebind sees the final hierarchy.
				AnimatorStateSaver.Rebind();

				rootChildCount = cardsCount;
			}

			// Update card widgets
			for (int index = 0; index < rootChildCount; index++) {
				var cardWidget = _cardsRoot.GetChild(index).GetComponent<RequirementsCardWidget>();

				if (index < cardsCount) {
					var cardView = _cardViews[index];
					// Null when no command data has been set yet or when this card has no entry.
					var commandData = _canApplyCardsCommandData != null &&
							_canApplyCardsCommandData.ContainsKey(cardView)
						? _canApplyCardsCommandData[cardView]
						: null;
					cardWidget.SetCardView(cardView);
					cardWidget.SetCanApply(commandData);
					cardWidget.gameObject.SetActive(true);
				} else {
					cardWidget.gameObject.SetActive(false);
				}
			}
		}

		#endregion

		#region UI event methods

		protected virtual void OnCloseButtonClicked() {
			if (closeButtonClicked != null) {
				closeButtonClicked();
			}
		}

		#endregion

		#region IAbstractSuitcaseDialogView implementation

		public override void ShowDialog() {
			DialogWindow.ShowDialog();
		}

		#endregion
	}
}
