/*
 * Drives a Unity store suitcase dialog that shows the suitcase's own cards plus a set of award
 * cards tied to an advertisement button. It picks one of three description pages from the
 * advertisement and close button states, lays the cards out in a flow grid, and fans the award
 * cards around a bottom pivot. Two dictionaries map each card view to the widget slot it occupies
 * now and the slot it should occupy. When a card's slot moves to the other container, the
 * "GetAwardCards" animator trigger fires and a flying copy is tweened between the two slots.
 * SetSuitcaseType must fill the description keys before any description refresh, and card layout
 * runs only once both the suitcase and award card arrays are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters.Suitcases;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Tweens;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


namespace ParkingMania2.Economy.Visualization.Views.Suitcases
{
    /// <summary>
    /// Represents view of store suitcase dialog.
    /// </summary>
    public class StoreSuitcaseDialogView : AbstractSuitcaseDialogView, IStoreSuitcaseDialogView
    {
        /// <summary>
        /// Prefab for the flying copies that carry a card from its old slot to its new one during a
        /// move.
        /// </summary>
        [SerializeField]
        protected CardWidget _movedCardWidgetPrefab;
        
        /// <summary>
        /// Parent of the flying copies; its parent's lossy scale is the reference for the tween's
        /// start and end scales.
        /// </summary>
        [SerializeField]
        protected Transform _movedCardsRoot;
        
        /// <summary>
        /// Prefab for the slots created under _awardCardsRoot, one per award card.
        /// </summary>
        [SerializeField]
        protected RequirementsCardWidget _awardCardWidgetPrefab;

        [SerializeField]
        protected Transform _awardCardsRoot;

        [SerializeField]
        protected SimpleButton _advertisementButton;

        /// <summary>
        /// Its MaxColumnCount is recalculated from GetColumnCount on every card layout pass.
        /// </summary>
        [SerializeField]
        protected FlowLayoutGroup _cardsFlowLayoutGroup;

        /// <summary>
        /// Receives the number of award cards as the #NUM1# parameter.
        /// </summary>
        [SerializeField]
        protected LocalizedText _bonusDescriptionText;

        /// <summary>
        /// Together these bound the grid: up to _maxColumnCount columns across at most
        /// MAX_ROWS_COUNT rows before the column count starts to grow.
        /// </summary>
        private const int MIN_ROWS_COUNT = 1;
        private const int MAX_ROWS_COUNT = 2;

        [SerializeField]
        protected int _maxColumnCount = 7;

        /// <summary>
        /// Slot each card view is bound to right now; it changes when a move tween completes or
        /// when no move is needed.
        /// </summary>
        private readonly Dictionary<IAbstractCardView, RequirementsCardWidget> currentRootDictionary = new Dictionary<IAbstractCardView, RequirementsCardWidget>();
        /// <summary>
        /// Slot each card view should end up in, assigned by index on every UpdateCardWidgets pass.
        /// </summary>
        private readonly Dictionary<IAbstractCardView, RequirementsCardWidget> desiredRootDictionary = new Dictionary<IAbstractCardView, RequirementsCardWidget>();
        
        protected AbstractCardView[] _awardCardViews;
        
        /// <summary>
        /// Localization keys by page: 0 is the get-award text, 1 the general suitcase text, 2 the
        /// close text.
        /// </summary>
        protected string[] _descriptionLabelPages;
        /// <summary>
        /// Animator short name hash of the "GetAwardCards" state, filled in UpdateAnimatorHashes.
        /// </summary>
        protected int _getAwardCardsStateId;

        public StoreSuitcaseDialogView()
        {
        }

        #region IStoreSuitcaseDialogView implementation

        /// <summary>
        /// Exposes the advertisement button to the presenter through the IViewButton interface.
        /// </summary>
        public IViewButton AdvertisementButton
        {
            get { return _advertisementButton; }
        }

        protected virtual bool IsInGetAwardCards
        {
            // Compares only layer 0 of the animator, so a "GetAwardCards" state on another layer
            // does not count.
            get { return AnimatorStateSaver.Animator.GetCurrentAnimatorStateInfo(0).shortNameHash == _getAwardCardsStateId; }
        }

        #endregion


        #region AbstractSuitcaseDialogView implementation

        protected override IEntityPresenter CreatePresenter()
        {
            return new StoreSuitcaseDialogPresenter(this);
        }

        protected override void Awake()
        {
            // Three slots, one for each description page key set in SetSuitcaseType.
            _descriptionLabelPages = new string[3];
            
            base.Awake();
        }

        public override void SetSuitcaseType(AwardType awardType, SuitcaseType suitcaseType)
        {
            base.SetSuitcaseType(awardType, suitcaseType);

            _descriptionLabelPages[0] = SuitcaseKeyBuilder.BuildStoreSuitcaseGetAwardDescriptionKey(awardType, suitcaseType);
            _descriptionLabelPages[1] = SuitcaseKeyBuilder.BuildSuitcaseDescriptionKey(awardType, suitcaseType);
            _descriptionLabelPages[2] = SuitcaseKeyBuilder.BuildStoreSuitcaseCloseDescriptionKey(awardType, suitcaseType);

            UpdateDescriptionText();
        }

        /// <summary>
        /// The close button's validity decides between pages 1 and 2, so the description is
        /// refreshed after it changes.
        /// </summary>
        public override void SetCanClose(ICommandData commandData)
        {
            base.SetCanClose(commandData);
            
            UpdateDescriptionText();
        }

        public override void SetCanApplyCards(Dictionary<IAbstractCardView, ICommandData> commandDatas)
        {
            base.SetCanApplyCards(commandDatas);
            
            // Card faces are refreshed only while the animator is in the select, wait-hide or
            // get-award state; in other states the command data is stored by the base call but not
            // shown.
            if (!IsInSelect && !IsInWaitHide && !IsInGetAwardCards)
            {
                return;
            }
            
            foreach (KeyValuePair<IAbstractCardView, ICommandData> kvPair in _canApplyCardsCommandData)
            {
                IAbstractCardView cardView = kvPair.Key;
                ICommandData commandData = kvPair.Value;

                // Applied cards show their owned amount face up; when both an ItemQuantity and an
                // AbstractCard model exist for the id, the card's Count is set last and wins.
                if (commandData.CommandStatus == CommandStatus.CardAlreadyApplied)
                {
                    var itemQuantity = EntityContainer.Instance.GetModelById<ItemQuantity>(cardView.Id);
                    if (itemQuantity != null)
                    {
                        cardView.SetCardCount(itemQuantity.Quantity);
                    }

                    var card = EntityContainer.Instance.GetModelById<AbstractCard>(cardView.Id);
                    if (card != null)
                    {
                        cardView.SetCardCount(card.Count);
                    }
                    
                    cardView.SetCardViewState(CardViewState.ForwardSide);
                }
                else
                {
                    // Unapplied cards face down show a count of 1, except award cards, which show
                    // 1 only while the advertisement button is valid and 0 otherwise.
                    if (_awardCardViews == null || !_awardCardViews.Contains(cardView))
                    {
                        cardView.SetCardCount(1);
                    }
                    else
                    {
                        cardView.SetCardCount(_advertisementButton.IsValid ? 1 : 0);
                    }
                    
                    cardView.SetCardViewState(CardViewState.BackwardSide);
                }
            }
        }

        public void SetAwardCardViews(IEnumerable<IAbstractCardView> views)
        {
            // The cast throws if any view is not an AbstractCardView.
            _awardCardViews = views.Cast<AbstractCardView>().ToArray();
            
            // The bonus text is re-localized so the award count, for example 3, appears in place
            // of #NUM1#.
            _bonusDescriptionText.AddParameter("#NUM1#", _awardCardViews.Length);
            _bonusDescriptionText.Localize();
            
            UpdateCardWidgets();
        }

        public void SetCanShowAdvertisementCommandData(ICommandData commandData)
        {
            // Prepared and valid state both follow the command result, and the same result is
            // mirrored into the animator bool.
            _advertisementButton.IsPrepare = _advertisementButton.IsValid = commandData.IsOk();
            
            AnimatorStateSaver.SetBool("AdvertisementButtonValid", commandData.IsOk());

            // Award card counts follow the new button validity: 1 when valid, 0 when not.
            foreach (AbstractCardView cardView in _awardCardViews)
            {
                cardView.SetCardCount(_advertisementButton.IsValid ? 1 : 0);
            }

            // Button validity feeds the description page choice.
            UpdateDescriptionText();
        }

        public void SetAdvertisementButtonActive(bool active)
        {
            // The animator bool is read back in UpdateDescriptionText, so the description is
            // refreshed right after setting it.
            AnimatorStateSaver.SetBool("AdvertisementButtonActive", active);

            UpdateDescriptionText();
        }

        protected override void DoOpenSuitcaseStart()
        {
            base.DoOpenSuitcaseStart();
            
            // At the opening, every suitcase card is turned face down with a count of 1.
            foreach (AbstractCardView cardView in _cardViews)
            {
                cardView.SetCardCount(1);
                cardView.SetCardViewState(CardViewState.BackwardSide);
            }

            // Award cards also start face down, with a count that depends on whether the
            // advertisement is available.
            foreach (AbstractCardView cardView in _awardCardViews)
            {
                cardView.SetCardCount(_advertisementButton.IsValid ? 1 : 0);
                cardView.SetCardViewState(CardViewState.BackwardSide);
            }
        }

        protected virtual void DoGetAwardCardsStart()
        {
        }

        #endregion

        /// <summary>
        /// Updates the content of the description label.
        /// </summary>
        protected void UpdateDescriptionText()
        {
            bool getAwardButtonActive = AnimatorStateSaver.GetBool("AdvertisementButtonActive");
            bool getAwardButtonVisible = _advertisementButton.IsValid;
            bool closeButtonVisible = _closeButton.IsValid;
            
            // Page 0 needs the advertisement button both active and valid; otherwise a valid close
            // button selects page 2, else page 1. Example: active but invalid advertisement with a
            // valid close button gives 2.
            int selectedPageIndex = getAwardButtonActive && getAwardButtonVisible ? 0 : (closeButtonVisible ? 2 : 1);
            // The selected page's text is repeated as a fourth page after the three fixed ones.
            string sourceString = string.Format("{0}<page>{1}<page>{2}<page>{3}", 
                _descriptionLabelPages[0], 
                _descriptionLabelPages[1], 
                _descriptionLabelPages[2], 
                _descriptionLabelPages[selectedPageIndex]);
        
            var changeTextPageWidget = _descriptionLabel.GetComponent<ChangeTextPageWidget>();
            if (changeTextPageWidget != null)
            {
                // When the page actually changes, the new text is applied only in the widget's
                // ChangePage callback; when it is unchanged, the text is applied at once.
                if (changeTextPageWidget.GetSelectedPage() != selectedPageIndex)
                {
                    changeTextPageWidget.ChangePage(selectedPageIndex, () =>
                                                    _descriptionLabel.SourceString = sourceString);
                }
                else
                {
                    _descriptionLabel.SourceString = sourceString;
                }
            }
            else
            {
                // pageToDisplay counts from 1, hence the +1 on the zero-based index.
                _descriptionLabel.TextComponent.pageToDisplay = selectedPageIndex + 1;
                _descriptionLabel.SourceString = sourceString;
            }
        }

        protected override void UpdateAnimatorHashes()
        {
            base.UpdateAnimatorHashes();
            
            // Cached so IsInGetAwardCards compares hashes instead of hashing the state name on
            // each check.
            _getAwardCardsStateId = Animator.StringToHash("GetAwardCards");
        }

        /// <summary>
        /// Gets the card view current root.
        /// </summary>
        /// <param name="cardView">Card view.</param>
        protected RequirementsCardWidget GetCardViewCurrentRoot(IAbstractCardView cardView)
        {
            // Returns null when the card view has no current slot yet.
            RequirementsCardWidget currentRoot;
            currentRootDictionary.TryGetValue(cardView, out currentRoot);
            return currentRoot;
        }

        /// <summary>
        /// Gets the card view desired root.
        /// </summary>
        /// <param name="cardView">Card view.</param>
        protected RequirementsCardWidget GetCardViewDesiredRoot(IAbstractCardView cardView)
        {
            RequirementsCardWidget desiredRoot;
            desiredRootDictionary.TryGetValue(cardView, out desiredRoot);
            return desiredRoot;
        }

        /// <summary>
        /// Sets the card view current root.
        /// </summary>
        /// <param name="cardView">Card view.</param>
        /// <param name="currentRoot">Current root.</param>
        protected void SetCardViewCurrentRoot(IAbstractCardView cardView, RequirementsCardWidget currentRoot)
        {
            // Records the slot and binds the card to it in one step, so the dictionary and the
            // widget stay in agreement.
            currentRootDictionary[cardView] = currentRoot;
            
            SetCardView(currentRoot, cardView);
        }

        /// <summary>
        /// Sets the card view desired root.
        /// </summary>
        /// <param name="cardView">Card view.</param>
        /// <param name="desiredRoot">Desired root.</param>
        protected void SetCardViewDesiredRoot(IAbstractCardView cardView, RequirementsCardWidget desiredRoot)
        {
            // Only records the target; the card stays in its current slot until a move completes
            // or UpdateCardWidgets binds it.
            desiredRootDictionary[cardView] = desiredRoot;
        }

        /// <summary>
        /// Sets the card view.
        /// </summary>
        /// <param name="currentRoot">Current root.</param>
        /// <param name="cardView">Card view.</param>
        protected void SetCardView(RequirementsCardWidget currentRoot, IAbstractCardView cardView)
        {
            // Cards without an entry, or any call before command data exists, pass null to the
            // slot.
            ICommandData commandData = _canApplyCardsCommandData == null || !_canApplyCardsCommandData.ContainsKey(cardView) 
                ? null : _canApplyCardsCommandData[cardView];
            
            currentRoot.SetCardView(cardView);
            currentRoot.SetCanApply(commandData);
        }

        protected int GetColumnCount(int cardCount)
        {
            int columnCount = _maxColumnCount;
            // Columns grow beyond _maxColumnCount only when the cards would not fit in two rows.
            // With a maximum of 7: 20 cards exceed 14, so the count becomes ceil(20/2) = 10.
            if (cardCount > columnCount * MAX_ROWS_COUNT)
            {
                columnCount = Math.Max(Mathf.CeilToInt(cardCount / (float)MAX_ROWS_COUNT), 1);
            }

            // The conditional yields MIN_ROWS_COUNT in both branches, so this is the needed row
            // count with a floor of 1.
            int rowCountForColumn = Math.Max(Mathf.CeilToInt((float)cardCount / columnCount), cardCount <= MAX_ROWS_COUNT ? MIN_ROWS_COUNT : MIN_ROWS_COUNT);
            // Cards are spread evenly over those rows. For example, 10 cards with 7 columns need 2
            // rows, giving ceil(10/2) = 5 columns. Zero or negative counts return the column limit
            // unchanged.
            return cardCount <= 0 ? columnCount : Mathf.CeilToInt((float)cardCount / rowCountForColumn);
        }

        protected override void UpdateCardWidgets()
        {
            // Layout needs both card sets; until SetAwardCardViews has run, this returns without
            // touching any slot.
            if (_cardViews == null || _awardCardViews == null)
            {
                return;
            }

            // Suitcase card i goes to slot i under _cardsRoot, and award card i to slot i under
            // _awardCardsRoot; missing slots are created.
            for (int i = 0; i < _cardViews.Length; i++)
            {
                AbstractCardView view = _cardViews[i];
                RequirementsCardWidget root = GetOrCreateCardWidget(_cardsRoot, i, _cardWidgetPrefab);

                SetCardViewDesiredRoot(view, root);
            }

            for (int i = 0; i < _awardCardViews.Length; i++)
            {
                AbstractCardView view = _awardCardViews[i];
                RequirementsCardWidget root = GetOrCreateCardWidget(_awardCardsRoot, i, _awardCardWidgetPrefab);

                SetCardViewDesiredRoot(view, root);
            }

            AbstractCardView[] allCardViews = _cardViews.Concat(_awardCardViews).ToArray();
            foreach (AbstractCardView view in allCardViews)
            {
                RequirementsCardWidget currentRoot = GetCardViewCurrentRoot(view);
                RequirementsCardWidget desiredRoot = GetCardViewDesiredRoot(view);
                // A card whose current and desired slots sit under different parents must fly
                // between containers, so the animation trigger fires and binding waits for the
                // tween. Cards with no current slot yet are bound directly.
                if (currentRoot != null && desiredRoot != null && currentRoot.transform.parent != desiredRoot.transform.parent)
                {
                    AnimatorStateSaver.SetTrigger("GetAwardCards");
                }
                else
                {
                    SetCardViewCurrentRoot(view, desiredRoot);
                }
            }

            // Slots referenced by neither dictionary are hidden, such as leftovers from a larger
            // earlier card set.
            UpdateAllCardWidgetsActive();
            UpdateCardWidgetsTooltipActive();

            int cardCount = _cardViews.Count() + _awardCardViews.Count();

            // The flow grid's column limit comes from the combined card count.
            _cardsFlowLayoutGroup.MaxColumnCount = GetColumnCount(cardCount);
            
            UpdateAwardCardWidgetsComposition();
            
            // Existing flying tweens are pushed to normalized time 1 before this pass sets new
            // start and end points.
            var scaleYoyoMoveTweens = _movedCardsRoot.GetComponentsInChildren<ScaleYoyoMoveTween>();
            foreach (ScaleYoyoMoveTween tween in scaleYoyoMoveTweens)
            {
                tween.enabled = true;
                tween.NormalizedTime = 1;
            }

            int movedCardId = 0;
            
            // Layouts are rebuilt so slot positions are current before the tweens read their
            // transforms.
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)_cardsRoot);
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)_awardCardsRoot);
            
            // Shrinks the grid to 0.8 when the cards span more than one row. Example: 10 cards
            // with 5 columns use 0.8; 3 cards with 3 columns keep 1.
            _cardsFlowLayoutGroup.transform.localScale = Vector3.one * (cardCount <= _cardsFlowLayoutGroup.MaxColumnCount ? 1 : 0.8f);

            foreach (AbstractCardView view in allCardViews)
            {
                RequirementsCardWidget currentRoot = GetCardViewCurrentRoot(view);
                RequirementsCardWidget desiredRoot = GetCardViewDesiredRoot(view);

                if (currentRoot != null && desiredRoot != null && currentRoot.transform.parent != desiredRoot.transform.parent)
                {
                    // A local copy gives each tween callback its own card view.
                    AbstractCardView v = view;
                    // Each moving card gets its own flying widget, indexed from 0 within this
                    // pass.
                    CardWidget movedRoot = GetOrCreateCardWidget(_movedCardsRoot, movedCardId++, _movedCardWidgetPrefab);
                    var scaleYoyoMoveTween = movedRoot.GetComponent<ScaleYoyoMoveTween>();
                    scaleYoyoMoveTween.SetStartPosition(currentRoot.transform);
                    scaleYoyoMoveTween.SetEndPosition(desiredRoot.transform);
                    // The scales are expressed relative to the flying widget's parent, so the copy
                    // matches the card's apparent size in the source and target containers.
                    scaleYoyoMoveTween.SetStartScale(
                        new Vector3(currentRoot.transform.parent.lossyScale.x / movedRoot.transform.parent.lossyScale.x,
                            currentRoot.transform.parent.lossyScale.y / movedRoot.transform.parent.lossyScale.y,
                            currentRoot.transform.parent.lossyScale.z / movedRoot.transform.parent.lossyScale.z));

                    scaleYoyoMoveTween.SetEndScale(
                        new Vector3(desiredRoot.transform.parent.lossyScale.x / movedRoot.transform.parent.lossyScale.x,
                            desiredRoot.transform.parent.lossyScale.y / movedRoot.transform.parent.lossyScale.y,
                            desiredRoot.transform.parent.lossyScale.z / movedRoot.transform.parent.lossyScale.z));
                    
                    scaleYoyoMoveTween.SetOnStart(() =>
                    {
                        // The card is moved onto the flying widget; the source slot starts full
                        // size and the target slot at zero, and the layout elements are enabled so
                        // the grids follow the changing scales.
                        movedRoot.SetCardView(v);
                        
                        v.transform.localRotation = Quaternion.identity;
                        movedRoot.transform.rotation = currentRoot.transform.rotation;

                        currentRoot.transform.localScale = Vector3.one;
                        desiredRoot.transform.localScale = Vector3.zero;

                        currentRoot.GetComponent<ScaleRectLayoutElement>().enabled = true;
                        desiredRoot.GetComponent<ScaleRectLayoutElement>().enabled = true;
                    });
                    scaleYoyoMoveTween.SetOnUpdate(normalizedValue =>
                    {
                        normalizedValue = Mathf.Clamp01(normalizedValue);
                        
                        // As the tween runs, the source slot shrinks while the target slot grows
                        // by the same amount.
                        currentRoot.transform.localScale = Vector3.one - normalizedValue * Vector3.one;
                        desiredRoot.transform.localScale = Vector3.zero + normalizedValue * Vector3.one;
                        
                        // Multiplying by 20 makes the rotation reach the target's angle by about
                        // 5% of the tween, because Lerp clamps its factor to 1.
                        movedRoot.transform.rotation = Quaternion.Lerp(currentRoot.transform.rotation, desiredRoot.transform.rotation, normalizedValue * 20);
                    });
                    scaleYoyoMoveTween.SetOnComplete(() =>
                    {
                        // Binds the card to its new slot, fixes the final scales, and turns off
                        // the scale-driven layout.
                        SetCardViewCurrentRoot(v, desiredRoot);
                        UpdateCardWidgetsTooltipActive();
                        
                        currentRoot.transform.localScale = Vector3.zero;
                        desiredRoot.transform.localScale = Vector3.one;

                        currentRoot.GetComponent<ScaleRectLayoutElement>().enabled = false;
                        desiredRoot.GetComponent<ScaleRectLayoutElement>().enabled = false;

                        movedRoot.transform.rotation = desiredRoot.transform.rotation;
                        
                        // The trigger is reset only if no other card is still pending a move.
                        ResetGetAwardCardsTrigger();
                    });
                }
            }
            
            // All flying tweens are rewound to their start so the newly configured moves play from
            // the beginning.
            foreach (ScaleYoyoMoveTween tween in _movedCardsRoot.GetComponentsInChildren<ScaleYoyoMoveTween>())
            {
                tween.enabled = true;
                tween.NormalizedTime = 0;
            }
            
            // The rebuild is repeated after the tween setup.
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)_cardsRoot);
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)_awardCardsRoot);
        }

        protected void ResetGetAwardCardsTrigger()
        {
            // Returns as soon as any card still needs to change container, leaving the trigger set
            // for it.
            AbstractCardView[] allCardViews = _cardViews.Concat(_awardCardViews).ToArray();
            foreach (AbstractCardView view in allCardViews)
            {
                RequirementsCardWidget currentRoot = GetCardViewCurrentRoot(view);
                RequirementsCardWidget desiredRoot = GetCardViewDesiredRoot(view);
                if (currentRoot != null && desiredRoot != null && currentRoot.transform.parent != desiredRoot.transform.parent)
                {
                    return;
                }
            }

            AnimatorStateSaver.ResetTrigger("GetAwardCards");
        }
        
        protected void UpdateAllCardWidgetsActive()
        {
            IEnumerable<RequirementsCardWidget> childCardWidgets = _cardsRoot.Cast<Transform>()
                .Concat(_awardCardsRoot.Cast<Transform>())
                .Select(t => t.GetComponent<RequirementsCardWidget>())
                .Where(w => w != null);

            foreach (var cardWidget in childCardWidgets)
            {
                // A slot stays visible while it is either a card's current slot or its target, so
                // both ends of a move remain shown during the tween.
                cardWidget.gameObject.SetActive(currentRootDictionary.Values.Contains(cardWidget) || desiredRootDictionary.Values.Contains(cardWidget));
            }
        }
        
        protected void UpdateCardWidgetsTooltipActive()
        {
            // Tooltips are considered only for slots under _cardsRoot, not for award slots.
            var tapTooltipCardWidgets = _cardsRoot.Cast<Transform>()
                .Select(t => t.GetComponent<TapTooltipRequirementsCardWidget>())
                .Where(w => w != null)
                .ToArray();
            
            TapTooltipRequirementsCardWidget tooltipActiveWidget = null;
            
            if (_canApplyCardsCommandData != null)
            {
                // The tooltip is shown on the last suitcase slot only while no card has been
                // applied; with null command data, no tooltip is shown. An empty set of command
                // data passes the check.
                if (_canApplyCardsCommandData.Values.All(c => c.CommandStatus != CommandStatus.CardAlreadyApplied))
                {
                    tooltipActiveWidget = tapTooltipCardWidgets.LastOrDefault();
                }
            }

            foreach (TapTooltipRequirementsCardWidget cardWidget in tapTooltipCardWidgets)
            {
                cardWidget.SetTooltipActive(cardWidget == tooltipActiveWidget);
            }
        }

        protected void UpdateAwardCardWidgetsComposition()
        {
            // Only active award slots take part in the fan, so hidden leftover slots do not shift
            // the layout.
            var awardCardsWidgets = _awardCardsRoot.Cast<Transform>()
                .Select(t => t.GetComponent<RequirementsCardWidget>())
                .Where(w => w != null && w.gameObject.activeSelf)
                .ToArray();

            Rect rect = ((RectTransform) _awardCardsRoot).rect;
            // The pivot is the bottom center of the award root, converted to world space because
            // RotateAround works in world coordinates.
            Vector2 rotationCenter = Rect.NormalizedToPoint(rect, new Vector2(0.5f, 0f));
            rotationCenter = _awardCardsRoot.TransformPoint(rotationCenter);

            foreach (RequirementsCardWidget cardWidget in awardCardsWidgets)
            {
                // Position and rotation are reset first, because RotateAround changes both and
                // repeated passes would otherwise accumulate.
                cardWidget.RectTransform.anchoredPosition = Vector2.zero;
                cardWidget.transform.localRotation = Quaternion.identity;
            }

            switch (awardCardsWidgets.Length)
            {
                case 0:
                case 1:
                    break;
                case 2:
                case 3:
                    // With two or three cards, the first two tilt 10 degrees apart on each side
                    // and a third stays upright.
                    awardCardsWidgets[0].transform.RotateAround(rotationCenter, Vector3.forward, 10);
                    awardCardsWidgets[1].transform.RotateAround(rotationCenter, Vector3.forward, -10);
                    break;
                default:
                    // With four or more cards, the outer pair tilts ±30 degrees and the inner pair
                    // ±10 degrees, and every card from the fifth on is raised 25 units.
                    awardCardsWidgets[0].transform.RotateAround(rotationCenter, Vector3.forward, 30);
                    awardCardsWidgets[1].transform.RotateAround(rotationCenter, Vector3.forward, -30);
                    awardCardsWidgets[2].transform.RotateAround(rotationCenter, Vector3.forward, 10);
                    awardCardsWidgets[3].transform.RotateAround(rotationCenter, Vector3.forward, -10);
                    
                    for (int i = 4; i < awardCardsWidgets.Length; i++)
                    {
                        awardCardsWidgets[i].RectTransform.anchoredPosition = Vector2.up * 25;
                    }
                    break;
            }
        }

        protected static T GetOrCreateCardWidget<T>(Transform root, int index, T prefab) where T : Component
        {
            int childCount = root.childCount;
            // Creates just enough prefab copies for the child at index to exist. For example,
            // index 4 with 2 children creates 3 copies.
            int desiredChildCount = index + 1;

            if (desiredChildCount > childCount)
            {
                for (int i = 0; i < desiredChildCount - childCount; i++)
                {
                    T cardWidgetGameObject = UnityEngine.Object.Instantiate(prefab);
                    root.AddChild(cardWidgetGameObject.transform, false);
                }
            }

            // Existing children are reused, so slot index i is the root's i-th child; a child
            // without a T component returns null.
            return root.GetChild(index).GetComponent<T>();
        }
    }
}
