/*
 * One mission entry in a menu: it shows the name, the required vehicle and the start and finish
 * flags, and raises Clicked with itself.
 */
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface ICampaignMissionMenuView : IView
    {
        event Action<ICampaignMissionMenuView> Clicked;

        void SetRequiredVehicleName(string name);

        void SetCanStart(bool canStart);

        void SetIsFinished(bool isFinished);

        void SetMissionName(string name);
    }
}
