/*
 * Dialog that offers to wait or to speed up a mission; SetCanSpeedup passes the speed-up
 * ICommandData to the view.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface ISpeedupMissionDialogView : IAbstractDialogView, IAndroidBackButtonProcessView
    {
        event Action WaitButtonClicked;

        event Action SpeedupButtonClicked;

        void SetCanSpeedup(ICommandData commandData);
    }
}
