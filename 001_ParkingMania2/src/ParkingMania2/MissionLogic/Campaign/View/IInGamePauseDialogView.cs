/*
 * Pause dialog shown during a mission: it reports close, restart, quit and settings presses as
 * events and receives the job mission progress view.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IInGamePauseDialogView : IAbstractDialogView, IAndroidBackButtonProcessView
    {
        event Action CloseButtonClicked;

        event Action RestartButtonClicked;

        event Action QuitButtonClicked;

        event Action SettingsButtonClicked;

        void SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view);
    }
}
