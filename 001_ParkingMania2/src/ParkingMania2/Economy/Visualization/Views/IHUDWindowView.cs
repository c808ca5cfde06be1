/*
 * Declares the in-game HUD window. It raises events for the settings button and empty-space taps,
 * and receives driving-control settings through setters: flip, accelerometer and its sensitivity,
 * maximum wheel angle, and wheel and throttle control types. It is assembled from child views
 * handed in through Set*View calls: experience, money and crystal bars, vehicle views, city game
 * and mission info views, and award visualizers. It also hands out tooltip tutorial targets.
 */
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Economy.MVPFramework.View;
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.Settings;

// ReSharper disable once CheckNamespace

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IHUDWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
		{
				event Action SettingsButtonClicked;

				event Action EmptySpaceButtonClicked;

				IViewButton SettingsButton { get; }

				void SetFlipControlEnabled(bool flipControlEnabled);

				void SetAccelerometrEnabled(bool accelerometrEnabled);

				void SetAccelerometerSensitivity(float accelerometerSensitivity);

				void SetWheelRotateMaxAngle(int wheelRotateMaxAngle);

				void SetWheelControlType(EnumControlTypeControlWheel wheelControlType);

				void SetThrottleControlType(EnumControlTypeControlThrottle throttleControlType);

				/// <summary>
				/// Whether controls are enabled and whether they are visible are set through two
				/// separate calls.
				/// </summary>
				void SetControlsEnable(bool enable);

				void SetControlsVisible(bool visible);

				void SetPlayerExperienceBarView(IPlayerHudExperienceBarView view);

				void SetPlayerMoneyBarView(IPlayerHudMoneyBarView view);
				
				void SetPlayerCrystalBarView(IPlayerHudCrystalBarView view);

				void SetVehicleObjectGameView(IVehicleObjectGameView view);

				void SetVehicleSaleInfoHudView(IVehicleSaleInfoHudView view);

				void SetCityGameView(ICityGameView view);

				void SetCityMissionInfoView(ICityMissionInfoView view);

				void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views);

				/// <summary>
				/// Wheel and throttle controls each return a sequence of targets, while the minimap
				/// returns a single one.
				/// </summary>
				IEnumerable<ITooltipTutorialTarget> GetWheelControlTooltipTutorialTargets();

				IEnumerable<ITooltipTutorialTarget> GetThrottleControlTooltipTutorialTargets();

				ITooltipTutorialTarget GetMiniMapTooltipTutorialTarget();
		}
}
