/*
 * Runs a suitcase dialog whose cards are shown face down, shuffled and then revealed. Button
 * clicks only fire animator triggers through AnimatorStateSaver, and the Do* hooks set each card's
 * face, count and order. SetCardViews stores the card count, and that count picks which numbered
 * Select and WaitHide animator states the view tracks. When command results arrive,
 * SetCanApplyCards turns already-applied cards face up with their real count and job-card flag,
 * and keeps the rest face down.
 */
namespace ParkingMania2.Economy.Visualization.Views.Suitcases
{
    using System.Linq;
    using MissionLogic.Campaign.Commands;
    using Presenters;
    using Presenters.Suitcases;
    using Cards;
    using Economy.Cards;
    using Economy.Award;
    using Config;
    using Economy;
    using Economy.Items;
    using Economy.Missions.Daily;
    using UnityEngine;

    using UnityEngine.UI;

    using MVPFramework.View;

    using Engine;

    public class ShuffleSuitcaseDialogView : AbstractSuitcaseDialogView, IShuffleSuitcaseDialogView
    {
        #region Fields

        [SerializeField]
        private Button _shuffleButton;

        [SerializeField]
        private Button _openSuitcaseButton;

        /// <summary>
        /// Number of card views last passed to SetCardViews. It feeds the "CardCount" animator
        /// integer and the state names, so three cards give "Select3" and "WaitHide3".
        /// </summary>
        private int _cardCount;

        #endregion

        #region Methods

        protected override IEntityPresenter CreatePresenter()
        {
            return new ShuffleSuitcaseDialogDialogPresenter(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Listeners are added here and removed in OnDisable, so repeated enable and disable
            // cycles never stack duplicate handlers.
            _shuffleButton.onClick.AddListener(OnShuffleButtonClicked);
            _openSuitcaseButton.onClick.AddListener(OnOpenSuitcaseButtonClicked);
        }

        protected override void OnDisable()
        {
            _shuffleButton.onClick.RemoveListener(OnShuffleButtonClicked);
            _openSuitcaseButton.onClick.RemoveListener(OnOpenSuitcaseButtonClicked);

            base.OnDisable();
        }

        public override void SetCardViews(System.Collections.Generic.IEnumerable<IAbstractCardView> views)
        {
            // An array is reused as is; other sequences are copied once, so the count and the
            // views handed to the base class come from the same enumeration.
            var viewsArray = views as IAbstractCardView[] ?? views.ToArray();
            _cardCount = viewsArray.Length;

            AnimatorStateSaver.SetInteger("CardCount", _cardCount);
            // Must run after _cardCount changes, or the stored state ids would still name the
            // previous count's states.
            UpdateAnimatorHashes();

            base.SetCardViews(viewsArray);
        }

        public override void SetCanApplyCards(System.Collections.Generic.Dictionary<IAbstractCardView, ICommandData> commandDatas)
        {
            base.SetCanApplyCards(commandDatas);

            // The base call always runs, but card faces change only while the dialog is in its
            // select or wait-hide state.
            if (!IsInSelect && !IsInWaitHide)
            {
                return;
            }

            foreach (var pair in _canApplyCardsCommandData)
            {
                var view = pair.Key;
                var data = pair.Value;

                if (data.CommandStatus == CommandStatus.CardAlreadyApplied)
                {
                    // The id is looked up as both an ItemQuantity and an AbstractCard. If both
                    // exist, the card model's count and flag win because they are set last.
                    var modelOld = EntityContainer.Instance.GetModelById<ItemQuantity>(view.Id);
                    if (modelOld != null)
                    {
                        view.SetCardCount(modelOld.Quantity);
                        view.SetIsJobCard(GetIsJobCard(modelOld));
                    }

                    var modelNew = EntityContainer.Instance.GetModelById<AbstractCard>(view.Id);
                    if (modelNew != null)
                    {
                        view.SetCardCount(modelNew.Count);
                        view.SetIsJobCard(GetIsJobCard(modelNew));
                    }

                    view.SetCardViewState(CardViewState.ForwardSide);
                }
                else
                {
                    // Cards whose command status is anything other than already applied stay face
                    // down.
                    view.SetCardViewState(CardViewState.BackwardSide);
                }
            }
        }

        protected override void UpdateAnimatorHashes()
        {
            // With _cardCount of 4, these hash "Select4" and "WaitHide4".
            _selectStateId = Animator.StringToHash(string.Format("Select{0}", _cardCount));
            _waitHideStateId = Animator.StringToHash(string.Format("WaitHide{0}", _cardCount));
        }

        protected virtual void OpenSuitcase()
        {
            AnimatorStateSaver.SetTrigger("OpenSuitcase");
        }

        protected virtual void ShuffleCards()
        {
            AnimatorStateSaver.SetTrigger("Shuffle");
        }

        /// <summary>
        /// Checks run in order and the first applicable counter decides. An ItemsCard matches by
        /// item type under an item counter. A card matches under a card counter, or else against
        /// the store suitcase's specific card. A plain ItemQuantity matches by item type.
        /// Everything else returns false.
        /// </summary>
        protected virtual bool GetIsJobCard(IEntity model)
        {
            // Cards.

            ItemsCard itemsCard = model as ItemsCard;
            if (itemsCard != null)
            {
                DailyMissionItemCounter itemCounter = PlayerManager.Instance.Player.JobMoneyCounter as DailyMissionItemCounter;
                if (itemCounter != null)
                {
                    return itemCounter.RequiredItemType == itemsCard.ItemQuantity.ItemType;
                }
            }

            AbstractCard card = model as AbstractCard;
            if (card != null)
            {
                DailyCardCounter cardCounter = PlayerManager.Instance.Player.JobMoneyCounter as DailyCardCounter;
                if (cardCounter != null)
                {
                    return cardCounter.Card.CanMerge(card);
                }

                SuitcaseInfo suitcaseInfo = ConfigHelper.LastSuccessConfig.SuitcaseInfos[SuitcaseType.Store];
                ICard suitcaseCard = suitcaseInfo.SpecificCardToGenerate;
                if (suitcaseCard != null)
                {
                    return suitcaseCard.CanMerge(card);
                }
            }

            // Items

            ItemQuantity items = model as ItemQuantity;
            if (items != null)
            {
                DailyMissionItemCounter itemCounter = PlayerManager.Instance.Player.JobMoneyCounter as DailyMissionItemCounter;
                if (itemCounter != null)
                {
                    return itemCounter.RequiredItemType == items.ItemType;
                }
            }

            return false;
        }

        protected override void DoOpenSuitcaseStart()
        {
            base.DoOpenSuitcaseStart();

            // Clears every card face at the start of opening, so no side shows until results or a
            // shuffle set one.
            foreach (AbstractCardView cardView in _cardViews)
            {
                cardView.SetCardViewState(CardViewState.None);
            }
        }

        protected virtual void DoShuffle()
        {
            // Shuffle array of cards widgets.
            _cardViews = _cardViews.OrderBy(x => Random.value).ToArray();

            // Reselect the card widgets.
            UpdateCardWidgets();
        }

        protected virtual void DoShuffleStart()
        {
            GameEngine.Instance.SoundManager.PlaySound("CardShow2", 1);

            foreach (AbstractCardView cardView in _cardViews)
            {
                // Set default value that will be updated via command result.
                cardView.SetCardCount(1);
                cardView.SetIsJobCard(false);
            }
        }

        protected virtual void DoShuffleComplete()
        {
            foreach (AbstractCardView cardView in _cardViews)
            {
                // Once the shuffle finishes, every card lies face down until SetCanApplyCards
                // reveals the applied ones.
                cardView.SetCardViewState(CardViewState.BackwardSide);
            }
        }

        /// <summary>
        /// Both button handlers only set animator triggers; the card work happens in the Do* hooks.
        /// </summary>
        protected virtual void OnShuffleButtonClicked()
        {
            ShuffleCards();
        }

        protected virtual void OnOpenSuitcaseButtonClicked()
        {
            OpenSuitcase();
        }

        #endregion
    }
}
