/*
 * Top panel of the player screen. It holds four IViewNotificationButton buttons (back, bank,
 * garage, settings), a plain IViewButton for advertisement and a quit event, plus slots for
 * vehicle, experience, money and crystal views. Advertisement state arrives as an available count
 * and a maximum count, a remaining time, and an ICommandData for whether an advertisement can be
 * shown.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

// ReSharper disable once CheckNamespace

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IPlayerTopPanelView : IAndroidBackButtonProcessView, IView
		{
				event Action ApplicationQuitButtonClicked;

				IViewNotificationButton BackButton { get; }

				IViewNotificationButton BankButton { get; }

				IViewNotificationButton GarageButton { get; }

				IViewNotificationButton SettingsButton { get; }

				IViewButton AdvertisementButton { get; }

				void SetVehicleSaleInfoTopPanelView(IVehicleSaleInfoTopPanelView view);

				void SetPlayerExperienceBarView(IPlayerExperienceBarView view);

				void SetPlayerMoneyBarView(IPlayerMoneyBarView view);
				
				void SetPlayerCrystalBarView(IPlayerCrystalBarView view);
				
				void SetAdvertisementAvailableCount(int count);
				
				void SetAdvertisementMaxAvailableCount(int count);
				
				void SetAdvertisementRemainTime(float time);

				void SetCanShowAdvertisement(ICommandData commandData);
		}
}
