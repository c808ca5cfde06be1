using System.Linq;
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic;
using ParkingMania2.MissionLogic.Actions;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Conditions;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.MissionLogic.Objects;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // A new player's first campaign mission runs its template from the level logic (Prefabs/LevelLogic, a blank
    // placeholder here, so the test authors the template as content): the car parked in its bay finishes the mission.
    public class GameplayTests
    {
        static GameplayTests()
        {
            GameStart.NewDataFolder("gameplay");
            // The level logic's mission park, authored as the level designer does: a prefab whose children are the mission
            // templates, named by mission id. mission_1 holds the player car's slot and a parking bay ahead of the car's
            // start; its Content takes the player's car into the slot, waits until it is parked in the bay, then runs a MissionEnd.
            var park = Resources.Load<GameObject>("Prefabs/MissionPark");
            var template = new GameObject("mission_1");
            template.transform.SetParent(park.transform, false);
            template.AddComponent<Mission>();
            var parts = new[] { "PlayerVehicle", "Parking", "Content" }.Select(name => new GameObject(name)).ToArray();
            foreach (var part in parts)
                part.transform.SetParent(template.transform, false);
            GameObject slot = parts[0], bay = parts[1];
            slot.AddComponent<VehicleVisualizer>();
            bay.AddComponent<ParkingVisualizer>().ParkingPrefab = Resources.Load<ParkingObject>("Prefabs/Parking").gameObject;
            bay.transform.SetPositionAndRotation(new Vector3(500, 0, 20), Quaternion.Euler(0, 90, 0));
            var fsm = parts[2].AddComponent<PlayMakerFSM>().Fsm;
            fsm.AddState("Start").AddTransition("FINISHED", "Park").AddAction(new SetPlayerVehicle()).VehicleVisualizer = Target(slot);
            var parked = fsm.AddState("Park").AddTransition("PARKED", "End").AddAction(new IsVehicleParked());
            parked.VehicleVisualizer = Target(slot);
            parked.ParkingVisualizers = new[] { Target(bay) };
            parked.ParkingDelay.Value = 1f;
            parked.ParkedEvent = new FsmEvent("PARKED");
            fsm.AddState("End").AddAction(new MissionEnd());
            Resources.Load<LevelLogic>(GameEngine.LocalLevelLogicPath).MissionParkPrefabs.Add(park);
            GameStart.Boot();
        }

        private static FsmOwnerDefault Target(GameObject go)
        {
            return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
        }

        [Fact]
        public void CarParkedInTheBayFinishesTheMissionWithItsAwardAndThePackAdvances()
        {
            var player = PlayerManager.Instance.Player;
            var first = (BaseCampaignMission) player.Campaign.Missions.First();
            for (int i = 0; i < 3000 && GameStart.RunningCampaignMission() == null; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(60);
            // The car waits at its start, short of the bay, until the player drives it in and stops there.
            Assert.Equal(0, first.CompleteCount);
            WorldContainer.Instance.CurrentPlayerVehicle.transform.SetPositionAndRotation(new Vector3(500, 0, 20), Quaternion.Euler(0, 90, 0));
            for (int i = 0; i < 3000 && first.CompleteCount == 0; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(30);

            Assert.Equal(1, first.CompleteCount);
            // A perfect parking: the shipped parking reward, and as much again as its bonus.
            var parking = (ItemsAward) player.Awards.Single(a => a.AwardType == AwardType.MissionReward);
            Assert.Equal(10, parking.Items.Single(i => i.ItemType == ItemType.Experience).Quantity);
            Assert.Equal(3, player.Awards.Count(a => a.AwardType == AwardType.MissionAward));
            Assert.Null(GameEngine.Instance.LevelLogic.CurrentMission);
            var pack = player.City.GetMissionPacks().Single(p => p.Missions.Contains(first));
            Assert.Equal("mission_2", pack.FirstAvailableMission().Id);
            Assert.True(pack.FirstAvailableMission().CanStart().IsOk());
        }
    }
}
