using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic;
using ParkingMania2.MissionLogic.Actions;
using ParkingMania2.MissionLogic.Campaign;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // A new player's first campaign mission runs its template from the level logic (Prefabs/LevelLogic, a blank
    // placeholder here, so the test authors the template as content): its MissionEnd finishes the mission.
    public class GameplayTests
    {
        static GameplayTests()
        {
            GameStart.NewDataFolder("gameplay");
            // The level logic's mission park, authored as the level designer does: a prefab whose children are the mission
            // templates, named by mission id. Its Content runs a MissionEnd, so mission_1 ends as soon as it has started.
            var park = Resources.Load<GameObject>("Prefabs/MissionPark");
            var template = new GameObject("mission_1");
            template.transform.SetParent(park.transform, false);
            template.AddComponent<Mission>();
            var content = new GameObject("Content");
            content.transform.SetParent(template.transform, false);
            content.AddComponent<PlayMakerFSM>().Fsm.AddState("End").AddAction(new MissionEnd());
            Resources.Load<LevelLogic>(GameEngine.LocalLevelLogicPath).MissionParkPrefabs.Add(park);
            GameStart.Boot();
        }

        [Fact]
        public void TemplatesMissionEndGivesTheAwardAndThePackAdvances()
        {
            var player = PlayerManager.Instance.Player;
            var first = (BaseCampaignMission) player.Campaign.Missions.First();
            for (int i = 0; i < 3000 && first.CompleteCount == 0; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(30);

            Assert.Equal(1, first.CompleteCount);
            Assert.Equal(3, player.Awards.Count(a => a.AwardType == AwardType.MissionAward));
            Assert.Null(GameEngine.Instance.LevelLogic.CurrentMission);
            var pack = player.City.GetMissionPacks().Single(p => p.Missions.Contains(first));
            Assert.Equal("mission_2", pack.FirstAvailableMission().Id);
            Assert.True(pack.FirstAvailableMission().CanStart().IsOk());
        }
    }
}
