/*
 * Builds a free-ride mission from a MissionInfo by finding the matching mission slot across all
 * city states and letting that slot generate it. Both static random sources, used by expression
 * parsing and slot generation, are reseeded from the mission id, user id and completion count, so
 * equal inputs give the same mission, and are then restored. Pack period and mission count come
 * from the city's global variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Algorithms.Strings;

namespace ParkingMania2.Economy.Missions
{
	public class MissionPackGenerator
	{
		// Period of generating free mission pack
		public static float Period
		{
			get { return PlayerManager.Instance.Player.City.GlobalVariables.FreeridePackPeriod; }
		}

		// Mission count of mission pack
		public static int MissionCount
		{
			get { return PlayerManager.Instance.Player.City.GlobalVariables.FreeridePackMissionCount; }
		}

		#region Collection of Generateable Missions

		private static Dictionary<VehicleKind, Dictionary<FreerideMissionType, float>> _availableTypes = new Dictionary
			<VehicleKind, Dictionary<FreerideMissionType, float>>()
		{

			{VehicleKind.LightWeight, new Dictionary<FreerideMissionType, float>
			{
				{FreerideMissionType.Pizza, 1},
				{FreerideMissionType.Taxi, 2},
			}},
			{VehicleKind.Pickup, new Dictionary<FreerideMissionType, float>
			{
				{FreerideMissionType.Garbage, 1},
				{FreerideMissionType.Pickup, 2},
			}},
		};

		#endregion

		public static IMission GenerateMission(MissionInfo missionInfo, int completeCount = 0)
		{
			// The current generators are kept so the finally block can put them back even when
			// generation throws.
			var savedRandom = ExpressionParser._random;
			var savedRandomSlot = AbstractMissionSlot._random;
			try
			{
				var player = PlayerManager.Instance.Player;
				// Equal id, user and count give the same seed within a run, while a higher
				// completeCount changes it, so each repeat yields a different mission.
				var seed = missionInfo.MissionId.GetHashCode() ^ player.UserId.GetHashCode() ^ completeCount;
				ExpressionParser._random = new Random(seed);
				AbstractMissionSlot._random = new Random(seed);

				// First throws when no slot id matches, with case ignored, and the catch below
				// turns that into a null result.
				var slot = player.City.States.Values.SelectMany(s => s.MissionSlots)
					.First(s => string.Equals(missionInfo.ProcedureSlotId, s.Id, StringComparison.InvariantCultureIgnoreCase));

				// Only a Store suitcase carries an award; any other type passes null to the slot.
				var suitcaseAward = missionInfo.SuitcaseType != SuitcaseType.Store ? null :
					new StoreSuitcasePurchaseAward(AwardType.MissionPackAward, MissionPack.DefaultFreerideStoreSuitcaseAwardId);

				var mission = slot == null ? null: slot.GenerateMission(suitcaseAward, completeCount) as AbstractFreerideMission;
				if (mission != null)
				{
					mission.ConfigMissionInfo = missionInfo;
					mission.StartConditionExpression = missionInfo.StartCondition;

					mission.SetId(missionInfo.MissionId);
					// An infinite limit keeps a generated pack mission from expiring.
					mission.ExpireTimeLimit = float.PositiveInfinity;
					mission.CompleteCount = completeCount;
				}
				return mission;
			}
			catch
			{
				return null;
			}
			finally
			{
				ExpressionParser._random = savedRandom;
				AbstractMissionSlot._random = savedRandomSlot;
			}
		}
	}
}
