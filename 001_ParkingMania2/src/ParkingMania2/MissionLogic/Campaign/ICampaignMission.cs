/*
 * Extends a freeride mission with campaign data: mission info and type, a start position with a
 * rotation, linked world objects that can be added one at a time, and a CoinTaken dictionary from
 * string to double. Changes are announced through IChangable<EventArgs>.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Geometry.Primitives;
using System;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign
{
    public interface ICampaignMission : IFreerideMission, IChangable<EventArgs>
    {
        void AddCampaignWorldObjectLink(CampaignWorldObjectLink link);

        MissionInfo MissionInfo { get; }

        CampaignMissionType CampaignMissionType { get; }

        Vector3g StartPosition { get; }

        float StartRotation { get; }

        List<CampaignWorldObjectLink> WorldObjects { get; set; }

        Dictionary<string, double> CoinTaken { get; set; }
    }
}
