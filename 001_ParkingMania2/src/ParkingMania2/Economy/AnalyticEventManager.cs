/*
 * Turns player, garage, store, mission, card and settings events into analytic events sent through
 * Analytics.SendToAllPlatformEvent, and often also plays a sound and saves player state through
 * WorldContainer. Initialize stores the player and attaches every handler. For each vehicle and
 * component it keeps the exact lambda in a dictionary so that Uninitialize can detach those same
 * delegates later. Settings handlers move from the old to the new GameSettings whenever
 * PlayerManager raises SettingsLoaded, and the three per-vehicle handlers follow the garage's
 * selected vehicle. Inventory changes share one PlayerInventoryChanged event shape, with negative
 * quantities for spending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Settings;
using ParkingMania2.Engine;
using ParkingMania2.Engine.IAP;
using ParkingMania2.GameAnalytics;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ParkingMania2.Economy
{
	/// <summary>
	/// Holds no analytics state of its own beyond its subscriptions; every handler builds an event
	/// from the live player data at the moment the event fires.
	/// </summary>
	public class AnalyticEventManager
	{
		/// <summary>
		/// Set by Initialize and cleared by Uninitialize. Mission handlers read the garage through
		/// it, so they only work while it is set.
		/// </summary>
		private Player _player;

		/// <summary>
		/// Maps each component to the lambda subscribed to its LevelChanged. A freshly written
		/// lambda would be a different delegate instance, so removing one would not detach the
		/// original; the stored instance is needed.
		/// </summary>
		private Dictionary<VehicleComponent, Action<int>> _subscriptionVehicleUpgradeCategoryLevelChanged;
		/// <summary>
		/// Same role as the component map, but for each vehicle's own Upgradable.LevelChanged
		/// lambda.
		/// </summary>
		private Dictionary<VehicleSaleInfo, Action<int>> _subscriptionVehicleLevelChanged;

		/// <summary>
		/// Pair each call with Uninitialize. A second call without it adds every handler again and
		/// replaces both dictionaries, losing the earlier lambdas.
		/// </summary>
		public void Initialize(Player player)
		{
			_player = player;

			_subscriptionVehicleUpgradeCategoryLevelChanged = new Dictionary<VehicleComponent, Action<int>>();
			_subscriptionVehicleLevelChanged = new Dictionary<VehicleSaleInfo, Action<int>>();

			foreach (VehicleSaleInfo saleInfo in _player.Garage.VehiclesSaleInfos)
			{
				saleInfo.Purchased += OnVehiclePurchased;

				// The lambda captures this local, so each vehicle's handler reports its own
				// vehicle rather than whichever one the loop reached last.
				VehicleSaleInfo vehicle = saleInfo;
				// The delegate is stored before it is subscribed, so the same instance can later
				// be found and removed.
				_subscriptionVehicleLevelChanged[saleInfo] = v => OnVehicleUpgradableLevelChanged(vehicle, v);
				saleInfo.Upgradable.LevelChanged += _subscriptionVehicleLevelChanged[saleInfo];

				foreach (VehicleUpgradeCategory category in saleInfo.UpgrageCategories)
				{
					foreach (VehicleUpgrade upgrade in category.Upgrades)
					{
						// Method-group handlers need no stored delegate, because a new delegate
						// for the same method and target compares equal when removed.
						upgrade.EnabledChanged += UpgradeEnabledChanged;
						upgrade.SelectedColorIndexChanged += UpgradeOnSelectedColorIndexChanged;
					}
				}
				
				foreach (VehicleComponent category in saleInfo.Components)
				{
					// Captured per component for the same reason as the vehicle local above.
					VehicleComponent component = category;
					_subscriptionVehicleUpgradeCategoryLevelChanged[category] = v => OnUpgradableLevelChanged(component, v);
					category.Upgradable.LevelChanged += _subscriptionVehicleUpgradeCategoryLevelChanged[category];
				}
			}

			// These are static events, so they outlive this instance; Uninitialize detaches each
			// of them.
			AbstractMission.SpeedupCommandApplied += OnCampaignMissionSpeedup;

			Suitcase.OnCardPurchased += OnSuitcaseCardPurchased;
			ItemsCard.CardApplied += OnItemsCardApplied;
			ConversionCommand.ConversionCommandApplied += OnConversionCommandOnConversionCommandApplied;

			_player.City.MissionStarted += CityOnMissionStarted;
			_player.City.MissionFinished += CityOnMissionFinished;
			_player.Garage.VehicleInfoSelectionChanged += OnGarageVehicleInfoSelectionChanged;
			_player.LevelChanged += PlayerOnLevelChanged;
			_player.GameStore.PurchaseCompleted += OnGameStorePurchaseCompleted;
			_player.GameStore.PurchaseIAPFailed += OnGameStorePurchaseIAPFailed;
			_player.PlayerDataInfo.RateGameDialogIgnored += OnRateGameDialogIgnored;

			// SettingsLoaded covers settings that are loaded or replaced later. The block below
			// attaches to settings that already exist, since no load event will fire for them.
			PlayerManager.SettingsLoaded += OnSettingsLoaded;

			if (PlayerManager.Settings != null)
			{
				PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngleChanged += OnControlVehicleSettingsWheelRotateMaxAngleChanged;
				PlayerManager.Settings.ControlVehicleSettings.ThrottleControlTypeChanged += OnControlVehicleSettingsThrottleControlTypeChanged;
				PlayerManager.Settings.ControlVehicleSettings.WheelControlTypeChanged += OnControlVehicleSettingsWheelControlTypeChanged;
				PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabledChanged += OnControlVehicleSettingsAccelerometerEnabledChanged;
				PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged += OnControlVehicleSettingsFlipControlEnabledChanged;
				PlayerManager.Settings.CameraSettings.CameraModeChanged += OnCameraSettingsCameraModeChanged;
				PlayerManager.Settings.CameraSettings.CameraTypeChanged += OnCameraSettingsCameraTypeChanged;
				PlayerManager.Settings.SoundEnabledChanged += OnSettingsSoundEnabledChanged;
				PlayerManager.Settings.MusicEnabledChanged += OnSettingsMusicEnabledChanged;
				PlayerManager.Settings.GraphicsQualityChanged += OnSettingsGraphicsQualityChanged;
			}

			// Only the currently selected vehicle gets the broken, restore and repair handlers;
			// OnGarageVehicleInfoSelectionChanged moves them on each selection change.
			SubscribeToVehicle(_player.Garage.SelectedVehicleInfo);
		}

		/// <summary>
		/// A null vehicle means nothing is selected, so there is nothing to attach.
		/// </summary>
		private void SubscribeToVehicle(VehicleSaleInfo vehicle)
		{
			if (vehicle == null)
				return;

			vehicle.VehicleBrokenChange += OnSelectedVehicleInfoBrokenChange;
			vehicle.VehicleRestoreCardApplied += OnVehicleRestoreCardApplied;
			vehicle.VehicleRepaired += OnVehicleRepaired;
		}

		private void UnubscribeFromVehicle(VehicleSaleInfo vehicle)
		{
			if (vehicle == null)
				return;

			vehicle.VehicleBrokenChange -= OnSelectedVehicleInfoBrokenChange;
			vehicle.VehicleRestoreCardApplied -= OnVehicleRestoreCardApplied;
			vehicle.VehicleRepaired -= OnVehicleRepaired;
		}

		/// <summary>
		/// The player argument is not read; everything is detached from the stored _player. The
		/// null check makes calls before Initialize, or repeated calls, do nothing.
		/// </summary>
		public void Uninitialize(Player player)
		{
			if (_player == null)
				return;
			
			Suitcase.OnCardPurchased -= OnSuitcaseCardPurchased;
			ItemsCard.CardApplied -= OnItemsCardApplied;
			ConversionCommand.ConversionCommandApplied -= OnConversionCommandOnConversionCommandApplied;

			_player.LevelChanged -= PlayerOnLevelChanged;
			_player.City.MissionStarted -= CityOnMissionStarted;
			_player.City.MissionFinished -= CityOnMissionFinished;
			_player.Garage.VehicleInfoSelectionChanged -= OnGarageVehicleInfoSelectionChanged;
			_player.GameStore.PurchaseCompleted -= OnGameStorePurchaseCompleted;
			_player.GameStore.PurchaseIAPFailed -= OnGameStorePurchaseIAPFailed;
			_player.PlayerDataInfo.RateGameDialogIgnored -= OnRateGameDialogIgnored;


			PlayerManager.SettingsLoaded -= OnSettingsLoaded;

			if (PlayerManager.Settings != null)
			{
				PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngleChanged -= OnControlVehicleSettingsWheelRotateMaxAngleChanged;
				PlayerManager.Settings.ControlVehicleSettings.ThrottleControlTypeChanged -= OnControlVehicleSettingsThrottleControlTypeChanged;
				PlayerManager.Settings.ControlVehicleSettings.WheelControlTypeChanged -= OnControlVehicleSettingsWheelControlTypeChanged;
				PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabledChanged -= OnControlVehicleSettingsAccelerometerEnabledChanged;
				PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged -= OnControlVehicleSettingsFlipControlEnabledChanged;
				PlayerManager.Settings.CameraSettings.CameraModeChanged -= OnCameraSettingsCameraModeChanged;
				PlayerManager.Settings.CameraSettings.CameraTypeChanged -= OnCameraSettingsCameraTypeChanged;
				PlayerManager.Settings.SoundEnabledChanged -= OnSettingsSoundEnabledChanged;
				PlayerManager.Settings.MusicEnabledChanged -= OnSettingsMusicEnabledChanged;
				PlayerManager.Settings.GraphicsQualityChanged -= OnSettingsGraphicsQualityChanged;
			}

			foreach (VehicleSaleInfo saleInfo in _player.Garage.VehiclesSaleInfos)
			{
				saleInfo.Purchased -= OnVehiclePurchased;

				// The ContainsKey checks skip any vehicle or component without a stored delegate,
				// instead of letting the indexer throw KeyNotFoundException.
				if (_subscriptionVehicleLevelChanged.ContainsKey(saleInfo))
					saleInfo.Upgradable.LevelChanged -= _subscriptionVehicleLevelChanged[saleInfo];

				foreach (VehicleUpgradeCategory category in saleInfo.UpgrageCategories)
				{
					foreach (VehicleUpgrade upgrade in category.Upgrades)
					{
						upgrade.EnabledChanged -= UpgradeEnabledChanged;
						upgrade.SelectedColorIndexChanged -= UpgradeOnSelectedColorIndexChanged;
					}
				}

				foreach (VehicleComponent category in saleInfo.Components)
				{
					if (_subscriptionVehicleUpgradeCategoryLevelChanged.ContainsKey(category))
						category.Upgradable.LevelChanged -= _subscriptionVehicleUpgradeCategoryLevelChanged[category];
				}
			}

			AbstractMission.SpeedupCommandApplied -= OnCampaignMissionSpeedup;

			// Vehicles selected earlier were already detached when the selection changed, so only
			// the current one remains attached.
			UnubscribeFromVehicle(_player.Garage.SelectedVehicleInfo);

			// Clearing these makes a second Uninitialize return at the _player check.
			_subscriptionVehicleUpgradeCategoryLevelChanged = null;
			_subscriptionVehicleLevelChanged = null;
			_player = null;
		}

		/// <summary>
		/// On the first load oldSettings can be null, and newSettings can also be null; each side
		/// is handled only when present, so handlers never sit on two settings objects at once.
		/// </summary>
		private void OnSettingsLoaded(GameSettings newSettings, GameSettings oldSettings)
		{
			if (oldSettings != null)
			{
				oldSettings.ControlVehicleSettings.WheelRotateMaxAngleChanged -= OnControlVehicleSettingsWheelRotateMaxAngleChanged;
				oldSettings.ControlVehicleSettings.ThrottleControlTypeChanged -= OnControlVehicleSettingsThrottleControlTypeChanged;
				oldSettings.ControlVehicleSettings.WheelControlTypeChanged -= OnControlVehicleSettingsWheelControlTypeChanged;
				oldSettings.ControlVehicleSettings.AccelerometerEnabledChanged -= OnControlVehicleSettingsAccelerometerEnabledChanged;
				oldSettings.ControlVehicleSettings.FlipControlEnabledChanged -= OnControlVehicleSettingsFlipControlEnabledChanged;
				oldSettings.CameraSettings.CameraModeChanged -= OnCameraSettingsCameraModeChanged;
				oldSettings.CameraSettings.CameraTypeChanged -= OnCameraSettingsCameraTypeChanged;
				oldSettings.SoundEnabledChanged -= OnSettingsSoundEnabledChanged;
				oldSettings.MusicEnabledChanged -= OnSettingsMusicEnabledChanged;
				oldSettings.GraphicsQualityChanged -= OnSettingsGraphicsQualityChanged;
			}

			if (newSettings != null)
			{
				newSettings.ControlVehicleSettings.WheelRotateMaxAngleChanged += OnControlVehicleSettingsWheelRotateMaxAngleChanged;
				newSettings.ControlVehicleSettings.ThrottleControlTypeChanged += OnControlVehicleSettingsThrottleControlTypeChanged;
				newSettings.ControlVehicleSettings.WheelControlTypeChanged += OnControlVehicleSettingsWheelControlTypeChanged;
				newSettings.ControlVehicleSettings.AccelerometerEnabledChanged += OnControlVehicleSettingsAccelerometerEnabledChanged;
				newSettings.ControlVehicleSettings.FlipControlEnabledChanged += OnControlVehicleSettingsFlipControlEnabledChanged;
				newSettings.CameraSettings.CameraModeChanged += OnCameraSettingsCameraModeChanged;
				newSettings.CameraSettings.CameraTypeChanged += OnCameraSettingsCameraTypeChanged;
				newSettings.SoundEnabledChanged += OnSettingsSoundEnabledChanged;
				newSettings.MusicEnabledChanged += OnSettingsMusicEnabledChanged;
				newSettings.GraphicsQualityChanged += OnSettingsGraphicsQualityChanged;
			}
		}

		/// <summary>
		/// The save is skipped at level 1 and runs for every level above it, e.g. 2 and up.
		/// </summary>
		private void PlayerOnLevelChanged(long level)
		{
			if (level > 1L)
				WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// LevelUp plays only when the new level is past the index from GetFirstLevelZeroFreeIndex:
		/// with index 0, level 1 plays and level 0 stays silent. The event carries component and
		/// owning-vehicle data. PlayerLevel is sent as a string, e.g. "Level5". State is then
		/// saved.
		/// </summary>
		private void OnUpgradableLevelChanged(VehicleComponent category, int level)
		{
			if (level > category.Upgradable.GetFirstLevelZeroFreeIndex())
				GameEngine.Instance.SoundManager.PlaySound("LevelUp", 1f);

			SendEvent(new AnalyticEvent("VehicleCategoryUpgraded")
				.AddParameter("VehicleId", category.Vehicle.Id)
				.AddParameter("VehicleLuxury", category.Vehicle.Luxury)
				.AddParameter("VehicleHealth", category.Vehicle.Health)
				.AddParameter("VehicleLevel", category.Vehicle.Upgradable.CurrentLevelIndex)
				.AddParameter("ComponentType", category.ComponentType.ToString())
				.AddParameter("UpgradeLevel", level)
				.AddParameter("PlayerLevel", "Level" + PlayerManager.Instance.Player.GetLevel())
				.AddParameter("PlayerMoney", PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Money))
				.AddParameter("PlayerCrystal", PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Crystal)));
			WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// Mirrors the component handler, but VehicleLevel is the level passed in rather than
		/// CurrentLevelIndex read afterwards.
		/// </summary>
		private void OnVehicleUpgradableLevelChanged(VehicleSaleInfo vehicle, int level)
		{
			if (level > vehicle.Upgradable.GetFirstLevelZeroFreeIndex())
				GameEngine.Instance.SoundManager.PlaySound("LevelUp", 1f);

			SendEvent(new AnalyticEvent("VehicleUpgraded")
				.AddParameter("VehicleId", vehicle.Id)
				.AddParameter("VehicleLuxury", vehicle.Luxury)
				.AddParameter("VehicleHealth", vehicle.Health)
				.AddParameter("VehicleLevel", level)
				.AddParameter("PlayerLevel", "Level" + PlayerManager.Instance.Player.GetLevel())
				.AddParameter("PlayerMoney", PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Money))
				.AddParameter("PlayerCrystal", PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Crystal)));
			WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// Senders that are not a VehicleSaleInfo are ignored. Unlike upgrades, a purchase sends
		/// the event without saving state.
		/// </summary>
		private void OnVehiclePurchased(object sender, EventArgs e)
		{
			VehicleSaleInfo vehicle = sender as VehicleSaleInfo;

			if (vehicle == null)
				return;

			SendEvent(new AnalyticEvent("VehiclePurchased")
				.AddParameter("VehicleId", vehicle.Id)
				.AddParameter("PlayerLevel", "Level" + PlayerManager.Instance.Player.GetLevel())
				.AddParameter("PlayerMoney", PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Money))
				.AddParameter("PlayerCrystal", PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Crystal)));
		}

		/// <summary>
		/// Handlers are rewired before the null check, so they still move when one side is null.
		/// The first selection, or clearing it, plays no sound and sends no event.
		/// </summary>
		private void OnGarageVehicleInfoSelectionChanged(VehicleSaleInfo current, VehicleSaleInfo before)
		{
			UnubscribeFromVehicle(before);
			SubscribeToVehicle(current);

			if (before == null || current == null)
				return;

			GameEngine.Instance.SoundManager.PlaySound("Beep", 1f);

			SendEvent(new AnalyticEvent("PlayerChangedVehicle")
				.AddParameter("VehicleId", current.Id)
				.AddParameter("VehicleLuxury", current.Luxury)
				.AddParameter("VehicleHealth", current.Health)
				.AddParameter("VehicleLevel", current.Upgradable.CurrentLevelIndex)
				.AddParameter("BeforeVehicleId", before.Id)
				.AddParameter("BeforeVehicleLuxury", before.Luxury)
				.AddParameter("BeforeVehicleHealth", before.Health)
				.AddParameter("BeforeVehicleLevel", before.Upgradable.CurrentLevelIndex));
		}

		/// <summary>
		/// Expects a selected vehicle, because SelectedVehicleInfo is dereferenced with no null
		/// check. IsCampaign is true when the mission implements ICampaignMission. State is saved
		/// after the event.
		/// </summary>
		private void CityOnMissionFinished(IMission mission, bool completed)
		{
			SendEvent(new AnalyticEvent("MissionFinished")
				.AddParameter("Id", mission.Id)
				.AddParameter("PassedTime", mission.PassedTime)
				.AddParameter("CompleteCount", mission.CompleteCount)
				.AddParameter("AttemptCount", mission.AttemptCount)
				.AddParameter("PlayerLevel", "Level" + PlayerManager.Instance.Player.GetLevel())
				.AddParameter("VehicleId", _player.Garage.SelectedVehicleInfo.Id)
				.AddParameter("VehicleLuxury", _player.Garage.SelectedVehicleInfo.Luxury)
				.AddParameter("VehicleHealth", _player.Garage.SelectedVehicleInfo.Health)
				.AddParameter("VehicleLevel", _player.Garage.SelectedVehicleInfo.Upgradable.CurrentLevelIndex)
				.AddParameter("IsCampaign", mission is ICampaignMission)
				.AddParameter("Completed", completed)
				.AddParameter("ColorIndex", mission.MissionIndex)
				.AddParameter("Window", mission.MissionTag));
			WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// Same shape as MissionFinished but without PassedTime and Completed, and without a save.
		/// </summary>
		private void CityOnMissionStarted(IMission mission)
		{
			SendEvent(new AnalyticEvent("MissionStarted")
				.AddParameter("Id", mission.Id)
				.AddParameter("CompleteCount", mission.CompleteCount)
				.AddParameter("AttemptCount", mission.AttemptCount)
				.AddParameter("PlayerLevel", "Level" + PlayerManager.Instance.Player.GetLevel())
				.AddParameter("VehicleId", _player.Garage.SelectedVehicleInfo.Id)
				.AddParameter("VehicleLuxury", _player.Garage.SelectedVehicleInfo.Luxury)
				.AddParameter("VehicleHealth", _player.Garage.SelectedVehicleInfo.Health)
				.AddParameter("VehicleLevel", _player.Garage.SelectedVehicleInfo.Upgradable.CurrentLevelIndex)
				.AddParameter("IsCampaign", mission is ICampaignMission)
				.AddParameter("ColorIndex", mission.MissionIndex)
				.AddParameter("Window", mission.MissionTag));
		}

		#region Settings - Changes

		/// <summary>
		/// The settings handlers are protected virtual, so a subclass can override how each change
		/// is reported. Each puts the new value into Id, e.g. "Quality:2".
		/// </summary>
		protected virtual void OnSettingsGraphicsQualityChanged(int i)
		{
			SendEvent(new AnalyticEvent("GraphicsQualityChanged")
				.AddParameter("Id", "Quality:" + i));
		}

		/// <summary>
		/// A bool concatenates as "True" or "False", so this sends "Music:True" or "Music:False".
		/// </summary>
		protected virtual void OnSettingsMusicEnabledChanged(bool b)
		{
			SendEvent(new AnalyticEvent("MusicEnabledChanged")
				.AddParameter("Id", "Music:" + b));
		}

		protected virtual void OnSettingsSoundEnabledChanged(bool b)
		{
			SendEvent(new AnalyticEvent("SoundEnabledChanged")
				.AddParameter("Id", "Sound:" + b));
		}

		protected virtual void OnControlVehicleSettingsWheelRotateMaxAngleChanged(int i)
		{
			SendEvent(new AnalyticEvent("WheelRotateMaxAngleChanged")
				.AddParameter("Id", "Rotate:" + i));
		}

		protected virtual void OnControlVehicleSettingsThrottleControlTypeChanged(EnumControlTypeControlThrottle
																							enumControlTypeControlThrottle)
		{
			SendEvent(new AnalyticEvent("ThrottleControlTypeChanged")
				.AddParameter("Id", enumControlTypeControlThrottle.ToString()));
		}

		protected virtual void OnControlVehicleSettingsWheelControlTypeChanged(EnumControlTypeControlWheel enumControlTypeControlWheel)
		{
			SendEvent(new AnalyticEvent("WheelControlTypeChanged")
				.AddParameter("Id", enumControlTypeControlWheel.ToString()));
		}

		protected virtual void OnControlVehicleSettingsAccelerometerEnabledChanged(bool accelerometerEnabled)
		{
			SendEvent(new AnalyticEvent("AccelerometerEnabledChanged")
				.AddParameter("Id", "Acc:" + accelerometerEnabled));
		}

		protected virtual void OnControlVehicleSettingsFlipControlEnabledChanged(bool flipControlEnabled)
		{
			SendEvent(new AnalyticEvent("FlipControlEnabledChanged")
				.AddParameter("Id", "Flip:" + flipControlEnabled));
		}

		protected virtual void OnCameraSettingsCameraTypeChanged(EnumCameraType cameraType)
		{
			SendEvent(new AnalyticEvent("CameraTypeChanged")
				.AddParameter("Id", cameraType.ToString()));
		}

		/// <summary>
		/// The bool is sent as TopView, e.g. "TopView:True".
		/// </summary>
		protected virtual void OnCameraSettingsCameraModeChanged(bool cameraMode)
		{
			SendEvent(new AnalyticEvent("CameraModeChanged")
				.AddParameter("Id", "TopView:" + cameraMode));
		}

		#endregion

		#region Vehicle

		/// <summary>
		/// The crash sound plays only when the car is now broken, but state is saved on every
		/// change, including becoming unbroken.
		/// </summary>
		private void OnSelectedVehicleInfoBrokenChange(object sender, EventArgs e)
		{
			var car = sender as VehicleSaleInfo;
			if (car != null && car.IsBroken)
				GameEngine.Instance.SoundManager.PlaySound("FullCrash", 1f);
			WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// The float payload is not read; the handler only plays a sound and saves.
		/// </summary>
		private void OnVehicleRestoreCardApplied(object sender, SingleEventArgs<float> e)
		{
			GameEngine.Instance.SoundManager.PlaySound("Repair", 1f);
			WorldContainer.Instance.SavePlayerState(true);
		}

		#endregion

		#region Purchase - Changes

		/// <summary>
		/// Store items bought for real money take the first branch, and any other purchase sends a
		/// plain PurchaseCompleted with its Name. The GamePurchaseForItems check after it runs
		/// either way, and state is saved last.
		/// </summary>
		private void OnGameStorePurchaseCompleted(IGamePurchase purchase)
		{
			var itemsIAPPurchase = purchase as ItemsIAPGamePurchase;

			if (itemsIAPPurchase != null)
			{
				// If IAPManager is missing or the product id is unknown, RealMoneySpent and the
				// payment event are skipped, but the crystal inventory event below is still sent.
				Product product = IAPManager.Instance == null ? null : IAPManager.Instance.GetProductById(purchase.Id);

				if (product != null)
				{
					GameEngine.Instance.SoundManager.PlaySound("RealMoney", 1f);

					PlayerManager.Instance.Player.RealMoneySpent += product.metadata.localizedPrice;

					// The event name uses the id's last dot-separated segment, e.g. "pack.small"
					// gives "iap_purchase_small". The price, currency, transaction and receipt
					// come from the store product.
					SendEvent(new PaymentEvent(
						"iap_purchase_" + purchase.Id.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Last(),
						product.metadata.isoCurrencyCode,
						product.metadata.localizedPrice,
						Application.platform.ToString(),
						purchase.Id,
						product.transactionID,
						product.receipt,
						product.metadata.localizedPriceString));
				}

				// This cast assumes ItemsIAPGamePurchase derives from IAPGamePurchase; otherwise
				// it throws InvalidCastException. The incoming count is always reported as
				// Crystal.
				var iapGamePurchase = (IAPGamePurchase)purchase;

				SendEvent(CreateItemsChangesEvent(
					"IAPPurchaseCompleted",
					ItemType.Crystal,
					iapGamePurchase.IncomingItemCount()));
			}
			else
			{
				var analyticEvent = new AnalyticEvent("PurchaseCompleted")
					.AddParameter("ProductId", purchase.Name);

				SendEvent(analyticEvent);
			}

			// Money is left out on both sides and spending is negated. E.g. paying 50 Crystal for
			// 1000 Money sends one event with Crystal -50.
			var gamePurchaseForItems = purchase as GamePurchaseForItems;

			if (gamePurchaseForItems != null)
			{
				if (gamePurchaseForItems.SpendingItemType != ItemType.Money)
					SendEvent(CreateItemsChangesEvent("PurchaseCompleted", gamePurchaseForItems.SpendingItemType, -gamePurchaseForItems.SpeindingItemCount()));
				if (gamePurchaseForItems.IncomingItemType != ItemType.Money)
					SendEvent(CreateItemsChangesEvent("PurchaseCompleted", gamePurchaseForItems.IncomingItemType, gamePurchaseForItems.IncomingItemCount()));
			}

			WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// The failure event name follows the same last-segment rule. Currency, price (converted to
		/// double) and result are added only when the product is found. No state is saved.
		/// </summary>
		private void OnGameStorePurchaseIAPFailed(IGamePurchase purchase, PurchaseResult result)
		{
			AnalyticEvent analyticEvent;
			if (purchase is ItemsIAPGamePurchase)
			{
				analyticEvent = new AnalyticEvent("failed_iap_purchase_" + purchase.Id.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Last())
					.AddParameter("ProductId", purchase.Id);

				Product product = IAPManager.Instance == null ? null : IAPManager.Instance.GetProductById(purchase.Id);
				if (product != null)
				{
					analyticEvent.AddParameter("Currency", product.metadata.isoCurrencyCode);
					analyticEvent.AddParameter("Price", Convert.ToDouble(product.metadata.localizedPrice));
					analyticEvent.AddParameter("IapFailedResult", result.ToString());
				}
			}
			else
			{
				analyticEvent = new AnalyticEvent("PurchaseFailed")
					.AddParameter("ProductId", purchase.Name);
			}

			SendEvent(analyticEvent);
		}

		#endregion

		/// <summary>
		/// The only reaction is a save, so that the ignored dialog is recorded in player state.
		/// </summary>
		private void OnRateGameDialogIgnored()
		{
			WorldContainer.Instance.SavePlayerState(true);
		}

		/// <summary>
		/// Only enabling is reported; disabling sends nothing. The sound plays only while the
		/// garage categories view state is active: Skin plays Spray and other types play Mount.
		/// </summary>
		private void UpgradeEnabledChanged(object sender, SingleEventArgs<bool> enabled)
		{
			var upgrade = sender as VehicleUpgrade;
			if (enabled.Data && upgrade != null)
			{
				if (FsmHelper.FsmInfo.GarageCategoriesViewState.IsActive)
				{
					if (upgrade.UpgradeType == UpgradeType.Skin)
						GameEngine.Instance.SoundManager.PlaySound("Spray", 1f);
					else
						GameEngine.Instance.SoundManager.PlaySound("Mount", 1f);
				}

				SendEvent(new AnalyticEvent("UpgradeInstalled")
					.AddParameter("VehicleId", upgrade.CarId)
					.AddParameter("UpgradeId", upgrade.UpgradeId)
					.AddParameter("UpgradeType", upgrade.UpgradeType.ToString()));
				WorldContainer.Instance.SavePlayerState(true);
			}
		}

		/// <summary>
		/// The spray sound is limited to skins in the garage view, but the SkinColorChanged event
		/// is sent for any upgrade type that raises this.
		/// </summary>
		private void UpgradeOnSelectedColorIndexChanged(VehicleUpgrade vehicleUpgrade, int colorIndex)
		{
			VehicleUpgrade upgrade = vehicleUpgrade;
			if (upgrade != null)
			{
				if (upgrade.UpgradeType == UpgradeType.Skin && FsmHelper.FsmInfo.GarageCategoriesViewState.IsActive)
					GameEngine.Instance.SoundManager.PlaySound("Spray", 1f);

				SendEvent(new AnalyticEvent("SkinColorChanged")
					.AddParameter("VehicleId", upgrade.CarId)
					.AddParameter("UpgradeId", upgrade.UpgradeId)
					.AddParameter("ColorIndex", colorIndex));
				WorldContainer.Instance.SavePlayerState(true);
			}
		}

		/// <summary>
		/// The gem cost is logged as a negative Crystal change, e.g. 20 gems gives -20, tagged with
		/// the vehicle id. No state is saved here.
		/// </summary>
		private void OnVehicleRepaired(VehicleSaleInfo vehicle, long costInGems)
		{
			SendEvent(CreateItemsChangesEvent("VehicleRepaired", ItemType.Crystal, -costInGems)
					  .AddParameter("VehicleId", vehicle.Id));
		}

		/// <summary>
		/// Logs the speedup cost as a negative quantity of its own item type, tagged with the
		/// mission id.
		/// </summary>
		private void OnCampaignMissionSpeedup(string missionId, ItemQuantity cost)
		{
			SendEvent(CreateItemsChangesEvent("MissionSpeedup", cost.ItemType, -cost.Quantity)
					  .AddParameter("Mission", missionId));
		}

		private void OnSuitcaseCardPurchased(Suitcase suitcase, ItemQuantity cost)
		{
			SendEvent(CreateItemsChangesEvent("SuitcaseCardPurchased", cost.ItemType, -cost.Quantity));
		}

		/// <summary>
		/// The card's items are logged as a positive change, unlike the suitcase cost above, which
		/// is logged as spending.
		/// </summary>
		private void OnItemsCardApplied(ItemsCard card, ItemQuantity itemQuantity)
		{
			SendEvent(CreateItemsChangesEvent("ItemsCardApplied", itemQuantity.ItemType, itemQuantity.Quantity));
		}

		/// <summary>
		/// Money is excluded on both sides, income is positive and spending is negative. E.g.
		/// gaining 500 Money for 5 Crystal sends only Crystal -5.
		/// </summary>
		private void OnConversionCommandOnConversionCommandApplied(ItemQuantity incomeItemQuantity, ItemQuantity spendingItemQuantity)
		{
			if (incomeItemQuantity.ItemType != ItemType.Money)
				SendEvent(CreateItemsChangesEvent("ConversionCommandApplied", incomeItemQuantity.ItemType, incomeItemQuantity.Quantity));

			if (spendingItemQuantity.ItemType != ItemType.Money)
				SendEvent(CreateItemsChangesEvent("ConversionCommandApplied", spendingItemQuantity.ItemType, -spendingItemQuantity.Quantity));
		}

		/// <summary>
		/// Every inventory change shares the event name PlayerInventoryChanged; eventId goes into
		/// the Id parameter to tell the sources apart. It is public static, so code outside this
		/// class can build the same shape.
		/// </summary>
		public static AnalyticEvent CreateItemsChangesEvent(string eventId, ItemType itemType, long quantity) =>
			new AnalyticEvent("PlayerInventoryChanged")
				.AddParameter("Id", eventId)
				.AddParameter("ItemType", itemType.ToString())
				.AddParameter("Quantity", quantity);

		/// <summary>
		/// Every event in this class leaves through this one call to
		/// Analytics.SendToAllPlatformEvent.
		/// </summary>
		protected void SendEvent(AnalyticEvent analyticEvent)
		{
			Analytics.SendToAllPlatformEvent(analyticEvent);
		}
	}
}
