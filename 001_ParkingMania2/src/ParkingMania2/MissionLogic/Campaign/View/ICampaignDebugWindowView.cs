/*
 * Debug window that lists campaign mission menu views grouped under string keys, with one sequence
 * per key.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Windows;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface ICampaignDebugWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        void SetMissionViews(Dictionary<string, IEnumerable<ICampaignMissionMenuView>> groups);
    }
}
