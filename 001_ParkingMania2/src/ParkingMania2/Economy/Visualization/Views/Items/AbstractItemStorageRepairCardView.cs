/*
 * Shows storage items as repair cards. Instead of reparenting the item views, it keeps them in an
 * array and binds each one to a RequirementsCardWidget under the items root. Widgets are created
 * from the prefab when too few exist, and extra widgets are hidden. An advertisement button is
 * wired in OnEnable and unwired in OnDisable, its clicks are raised again as
 * AdvertisementsButtonClicked, and the presenter sets its visibility, readiness and localized
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using Space = ParkingMania2.Geometry.Primitives.Space;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
    public abstract class AbstractItemStorageRepairCardView : BaseItemStorageView<ItemQuantity, IAbstractRepairItemsCardView>, 
        IAbstractItemStorageRepairCardView
    {
        [SerializeField]
        protected RequirementsCardWidget _cardWidgetPrefab;

        [SerializeField]
        protected SimpleButton _advertisementsButton;

        public event Action AdvertisementsButtonClicked;
        /// <summary>
        /// Card views from the latest SetItems call. The field is null until that call, and
        /// UpdateCardWidgets treats null as zero cards.
        /// </summary>
        private IAbstractRepairItemsCardView[] _cardViews;

        protected override void OnEnable()
        {
            base.OnEnable();
            _advertisementsButton.ButtonClicked += OnAdvertisementsButtonClick;
        }

        protected override void OnDisable()
        {
            _advertisementsButton.ButtonClicked -= OnAdvertisementsButtonClick;
            base.OnDisable();
        }

        /// <summary>
        /// Replaces the whole set instead of appending as the base class does, then rebinds the
        /// widgets.
        /// </summary>
        public override void SetItems(IEnumerable<IAbstractRepairItemsCardView> items)
        {
            _cardViews = items.ToArray();
            UpdateCardWidgets();
        }

        public void SetAdvertisementButtonActive(bool active)
        {
            _advertisementsButton.gameObject.SetActive(active);
        }

        /// <summary>
        /// Both button flags follow IsOk. The localized text parameters are filled only when the
        /// data is ItemQuantityCommandData and carries an item type and a total.
        /// </summary>
        public void SetCanShowAdvertisement(ICommandData commandData)
        {
            _advertisementsButton.IsPrepare = commandData.IsOk();
            _advertisementsButton.IsValid = commandData.IsOk();

            {
                var icd = commandData as ItemQuantityCommandData;
                if (icd != null)
                {
                    _advertisementsButton.LocalizedText.AddParameter("#ITEM_TYPE#", icd.ItemType);
                    _advertisementsButton.LocalizedText.AddParameter("#NUM1#", icd.Total);
                    _advertisementsButton.LocalizedText.Localize();
                }
            }
        }

        /// <summary>
        /// Reuses widgets across calls. With 3 cards and 5 existing widgets, none are created,
        /// widgets 0 to 2 get the cards, and widgets 3 and 4 are hidden. With 5 cards and 2
        /// widgets, 3 widgets are instantiated first. The lookup includes inactive widgets, so
        /// hidden ones are found again.
        /// </summary>
        protected virtual void UpdateCardWidgets()
        {
            int cardsCount = _cardViews == null ? 0 : _cardViews.Length;
            int cardWidgetsCount = _itemViewsRoot.GetComponentsInChildren<RequirementsCardWidget>(true).Length;

            if (cardWidgetsCount < cardsCount)
            {
                for (int i = 0; i < cardsCount - cardWidgetsCount; ++i)
                {
                    var cardWidget = UnityEngine.Object.Instantiate(_cardWidgetPrefab);
                    _itemViewsRoot.AddChild(cardWidget.transform);
                }

                cardWidgetsCount = cardsCount;
            }

            var cardWidgets = _itemViewsRoot.GetComponentsInChildren<RequirementsCardWidget>(true);
            for (int i = 0; i < cardWidgetsCount; ++i)
            {
                var cardWidget = cardWidgets[i];
                if (i < cardsCount)
                {
                    var cardView = _cardViews[i];
                    // Each bound widget receives command data with the UnknownError status through
                    // SetCanApply.
                    var data = CommandData.GetData(CommandStatus.UnknownError);
                    cardWidget.SetCardView(cardView);
                    cardWidget.SetCanApply(data);
                    
                    cardWidget.gameObject.SetActive(true);
                }
                else
                {
                    cardWidget.gameObject.SetActive(false);
                }
            }
        }

        private void OnAdvertisementsButtonClick()
        {
            AdvertisementsButtonClicked?.Invoke();
        }
    }
}
