/*
 * After FullSerializer rebuilds a Campaign, removes every null entry from its Missions list so
 * code iterating missions sees only real ones; a null Missions list is left as it is.
 */
using FullSerializer;
using ParkingMania2.Economy.Missions;
using ParkingMania2.MissionLogic.Campaign;
using System;

namespace ParkingMania2.Economy.Persistance.Serialization.Processor
{
	internal class CampaignProcessor : fsObjectProcessor
	{
		public override bool CanProcess(Type type)
		{
			return typeof(Campaign).IsAssignableFrom(type);
		}

		public override void OnAfterDeserialize(Type storageType, ref object instance)
		{
			if (instance is Campaign)
			{
				Campaign campaign = (Campaign)instance;
				if (campaign.Missions != null)
				{
					campaign.Missions.RemoveAll((IMission mission) => mission == null);
				}
			}
		}
	}
}
