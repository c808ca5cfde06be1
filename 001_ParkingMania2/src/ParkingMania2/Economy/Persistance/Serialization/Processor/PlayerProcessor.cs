/*
 * Stamps a Player just before saving with the current UTC time, the authenticated social local
 * user name and save version 5, and after loading empties the player's Suitcases so none survive a
 * reload.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;
using System;

namespace ParkingMania2.Economy.Persistance.Serialization.Processor
{
	internal class PlayerProcessor : fsObjectProcessor
	{
		public override bool CanProcess(Type type)
		{
			return typeof(Player).IsAssignableFrom(type);
		}

		public override void OnBeforeSerialize(Type storageType, ref object instance)
		{
			if (instance is Player)
			{
				((Player)instance).LastSaveTime = DateTime.UtcNow;
				((Player)instance).SocialLocalUserName = AmazonMobileAnalytics.AuthenticatedSocialLocalUserName;
				((Player)instance).SaveVersion = 5;
			}
		}

		public override void OnAfterDeserialize(Type storageType, ref object instance)
		{
			if (instance is Player)
			{
				IPlayer player = (IPlayer)instance;
				player.Suitcases.Clear();
			}
		}
	}
}
