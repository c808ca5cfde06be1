/*
 * Presents the repair cards of an ItemStorage and handles using them. Middle and large repair
 * cards are always listed; the small card is listed only while the player holds one, and otherwise
 * an advertisement button offers a free small card. Selecting a card runs CanUseRepair, then
 * either queues a SelectRepairCardControlEvent or routes to an offer dialog or warning through
 * GameEventSystem. Card Selected handlers follow the view cache: each rebuild unsubscribes the old
 * cards, rebuilds, hides destroyed ones and subscribes the current ones. AdvertisementsManager
 * readiness changes rebuild the cache and refresh both advertisement controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Economy.Award;
using ParkingMania2.Engine;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public abstract class AbstractItemStorageRepairCardPresenter: BaseItemStoragePresenter<ItemQuantity, IAbstractRepairItemsCardView>, IAbstractItemStorageRepairCardPresenter
	{
		protected AbstractItemStorageRepairCardPresenter(IAbstractItemStorageRepairCardView view):
			base(view)
		{
		}

		protected override void UpdateViewCache(ItemStorage<ItemQuantity> model)
		{
			// Snapshot taken before the rebuild, since afterwards ViewList holds only current
			// views and the destroyed ones could no longer be found.
			IAbstractRepairItemsCardView[] cards = _itemViewCacheList.ViewList.ToArray();

			foreach (IAbstractRepairItemsCardView card in _itemViewCacheList.ViewList)
			{
				card.Selected -= OnCardViewSelected;
			}

			base.UpdateViewCache(model);

			foreach(IAbstractRepairItemsCardView card in cards.Where(view => view.IsViewDestroyed))
			{
				// Cards the rebuild destroyed are hidden.
				card.SetActive(false);
			}

			foreach (IAbstractRepairItemsCardView card in _itemViewCacheList.ViewList)
			{
				// Current cards are subscribed once again so only live cards reach
				// OnCardViewSelected.
				card.Selected += OnCardViewSelected;
			}
		}

		protected override void SetViewFields(ItemStorage<ItemQuantity> itemStorage)
		{
			base.SetViewFields(itemStorage);
			(_view as IAbstractItemStorageRepairCardView).SetAdvertisementButtonActive(GetAdvertisementButtonActive());
			(_view as IAbstractItemStorageRepairCardView).SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());
		}

		protected override void SubscribeEvents(ItemStorage<ItemQuantity> itemStorage, IBaseItemStorageView<IAbstractRepairItemsCardView> view)
		{
			base.SubscribeEvents(itemStorage, view);

			foreach (IAbstractRepairItemsCardView card in _itemViewCacheList.ViewList)
			{
				// UpdateViewCache has already subscribed the cards it built.
				card.Selected -= OnCardViewSelected;
				card.Selected += OnCardViewSelected;
			}
			// AdvertisementsManager is a singleton, so this handler must be removed in
			// UnsubscribeEvents or the singleton keeps a reference to this presenter.
			AdvertisementsManager.Instance.IsReadyChanged += OnAdvertisementsIsReadyChanged;
			(_view as IAbstractItemStorageRepairCardView).AdvertisementsButtonClicked += OnAdvertisementsButtonClicked;
		}

		protected override void UnsubscribeEvents(ItemStorage<ItemQuantity> itemStorage, IBaseItemStorageView<IAbstractRepairItemsCardView> view)
		{
			foreach (IAbstractRepairItemsCardView card in _itemViewCacheList.ViewList)
			{
				card.Selected -= OnCardViewSelected;
			}
			AdvertisementsManager.Instance.IsReadyChanged -= OnAdvertisementsIsReadyChanged;
			(_view as IAbstractItemStorageRepairCardView).AdvertisementsButtonClicked -= OnAdvertisementsButtonClicked;
			base.UnsubscribeEvents(itemStorage, view);
		}

		protected override IEnumerable<ItemQuantity> GetItems()
		{
			// && binds tighter than ||, so this reads (small and button inactive) or middle or
			// large. Holding 2 small cards makes the button inactive and the small card is listed;
			// holding 0 hides it. The predicate runs lazily, at enumeration.
			return base.GetItems().Where
				(x => x.ItemType == ItemType.RepairSmall && GetAdvertisementButtonActive() == false ||
					x.ItemType == ItemType.RepairMiddle ||
					x.ItemType == ItemType.RepairLarge);
		}
		
		/// <summary>
		/// Returns VehicleIsAlreadyRepair if the selected vehicle is not broken. Otherwise the
		/// status depends only on quantity: none held is NotEnoughRepairCards, a held card is
		/// RequiredOk. needMore is clamped at zero: quantity 0 gives 1, quantity 3 gives 0.
		/// </summary>
		protected ICommandData CanUseRepair(ItemQuantity repairCard)
		{
			// A vehicle that is not broken fails before any quantity check.
			if (!PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.IsBrokenForGui)
			{
				return CommandData.GetData(CommandStatus.VehicleIsAlreadyRepair);
			}

			int neededItemQuantity = 1;

			long needMore = Math.Max(0, neededItemQuantity - repairCard.Quantity);

			return new ItemQuantityCommandData(
				repairCard.Quantity <= 0 ? CommandStatus.NotEnoughRepairCards : CommandStatus.RequiredOk,
				repairCard.ItemType,
				needMore,
				neededItemQuantity);
		}

		private bool GetAdvertisementButtonActive()
		{
			// True when no small repair card has a positive quantity, including an empty storage.
			return _model.GetItems().Any(x => x.ItemType == ItemType.RepairSmall && x.Quantity > 0) == false;
		}

		private ICommandData GetCanShowAdvertisementCommandData()
		{
			// Both results differ only in status; the quantity field carries the RepairSmall
			// item's Capacity from ItemManager.
			if (AdvertisementsManager.Instance.IsReady)
			{
				return new ItemQuantityCommandData(
					CommandStatus.Ok,
					ItemType.HealthPoint,
					0,
					(long)ItemManager.GetItem(ItemType.RepairSmall).Capacity
				);
			}

			return new ItemQuantityCommandData(
				CommandStatus.Error,
				ItemType.HealthPoint,
				0,
				(long)ItemManager.GetItem(ItemType.RepairSmall).Capacity
			);
		}

		protected virtual void OnCardViewSelected(IAbstractCardView abstractCardView)
		{
			// First throws InvalidOperationException if no stored item has the card's Id.
			ItemQuantity repairCard = _model.GetItems().First(x => x.Id == abstractCardView.Id);

			ICommandData commandData = CanUseRepair(repairCard);

			if (commandData.IsOk())
			{
				GameEventSystem.Instance.AddEvent(new SelectRepairCardControlEvent(repairCard));
			}
			else
			{
				switch (commandData.CommandStatus)
				{
					case CommandStatus.NotEnoughItems
					:
					case CommandStatus.NotEnoughRepairCards
					:
						{
							// CanUseRepair builds a lacking card's status as ItemQuantityCommandData,
							// so this cast is not null here.
							ItemQuantityCommandData itemQuantityCommandData = commandData as ItemQuantityCommandData;
							// CanUseRepair puts the card's own ItemType here, so a repair card
							// leads to the buy-cards offer; a type with no case queues nothing.
							switch (itemQuantityCommandData.ItemType)
							{
								case ItemType.Cards:
								case ItemType.RepairSmall:
								case ItemType.RepairMiddle:
								case ItemType.RepairLarge:
								{
									GameEventSystem.Instance.AddEvent(new ShowOfferBuyCardsDialogControlEvent(repairCard));
									break;
								}
								case ItemType.Money:
								{
									GameEventSystem.Instance.AddEvent(new ShowOfferBuyMoneyDialogControlEvent(repairCard));
									break;
								}
								case ItemType.Crystal:
								{
									GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(repairCard));
									break;
								}
							}
							break;
						}
					// For example VehicleIsAlreadyRepair ends here as a warning whose key is built
					// from the command data.
					default
					:
						{
							GameEventSystem.Instance.AddEvent(
								new WarningMessageEvent(GarageKeyBuilder.BuildRepairButtonKey(commandData)));
							break;
						}
				}
			}
		}

		protected virtual void OnAdvertisementsButtonClicked()
		{
			// Проверяем можно ли запускать рекламу.
			ItemQuantity repairItem = new ItemQuantity(ItemType.RepairSmall, 1);
			// A fresh quantity of 1 always passes the quantity check, so this fails only when the
			// selected vehicle is not broken.
			ICommandData commandData = CanUseRepair(repairItem);

			if (commandData.IsOk())
			{
				ICommandData canShowAdvCommandData = GetCanShowAdvertisementCommandData();

				if (canShowAdvCommandData.IsOk())
				{
					// Создаём Award
					ItemsAward itemsAward = new ItemsAward(AwardType.WatchAdForFreeRepairCard, null,
						new List<ItemQuantity> {repairItem}, false);

					itemsAward.Register(EntityContainer.Instance);
					itemsAward.Initialize();

					// Запускаем ивент который всё запустит
					GameEventSystem.Instance.AddEvent(new RewardedAdvertisementControlEvent(itemsAward));
				}
				else
				{
					// Reached when the ad is not ready; the warning key is built from the
					// Error-status data.
					GameEventSystem.Instance.AddEvent(
						new WarningMessageEvent(DialogsKeyBuilder.BuildSpeedUpRepairWatchAdButtonKey(canShowAdvCommandData)));
				}
			}
			else
			{
				// Same warning path as a failed card selection.
				GameEventSystem.Instance.AddEvent(
					new WarningMessageEvent(GarageKeyBuilder.BuildRepairButtonKey(commandData)));
			}
		}

		protected virtual void OnAdvertisementsIsReadyChanged(bool isReady)
		{
			// The cache is rebuilt and views re-set before both advertisement controls are updated
			// from current readiness and small-card quantities.
			SetViewField(() =>
			{
				_itemViewCacheList.UpdateViewsCache();
				_itemViewCacheList.SetViews();
				(_view as IAbstractItemStorageRepairCardView).SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());
				(_view as IAbstractItemStorageRepairCardView).SetAdvertisementButtonActive(GetAdvertisementButtonActive());
			});
		}
	}
}
