using System;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    // The map the garage opens: the pause window lists a missions menu per mission pack, whose
    // buttons are made through ViewFactory and bound to the pack's missions.
    public class MissionsMenuTests
    {
        static MissionsMenuTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pm2-missions-" + Guid.NewGuid())).FullName);
            // The program's start (Host/Program.cs), then on to the garage with no tutorial pending.
            Host.Program.RegisterScenes();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Host.Program.BootScene);
            for (int i = 0; i < 300 && UGUIRoot.Instance == null; i++)
                PlayerLoop.RunFrame();
            PlayerManager.Instance.Player.SessionNumber = 1;
            foreach (Tutorial tutorial in PlayerManager.Instance.Player.Tutorials.Values)
                tutorial.IsCompleted = true;
            for (int i = 0; i < 5000 && !FsmHelper.FsmInfo.GarageWindowState.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void MapShowsAButtonPerMissionAndAClickSelectsIt()
        {
            GameEventSystem.Instance.AddEvent(new PauseButtonClickEvent());
            for (int i = 0; i < 600 && !FsmHelper.FsmInfo.GamePauseState.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);
            Assert.True(FsmHelper.FsmInfo.GamePauseState.IsActive);

            // The pack is chosen as its map marker chooses it; its menu then shows.
            IMissionPack pack = PlayerManager.Instance.Player.City.GetMissionPacks().First();
            PlayerManager.Instance.Player.City.SetSelectedMissionPack(pack);
            PlayerLoop.RunFrames(2);
            var menu = ViewFactory.GetView<IEntity, IMissionPackMissionsMenuView>(pack);
            Assert.True(menu.IsViewActive);
            var buttons = menu.ToAbstractView().GetComponentsInChildren<MissionMissionsMenuButtonView>(true);
            Assert.Equal(pack.Missions.Select(m => m.Id), buttons.Select(b => b.Id));
            Assert.Single(menu.ToAbstractView().GetComponentsInChildren<EarnMissionsMenuButtonView>(true));

            var mission = pack.Missions.First(m => !m.IsLocked);
            var button = buttons.Single(b => b.Id == mission.Id);
            var index = button.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == "_missionIndexLabel");
            Assert.Equal((((IFreerideMission)mission).MissionIndex + 1).ToString(), index.text);

            button.GetComponentsInChildren<NotificationButton>(true).First(b => b.name == "_selectButton").Button.onClick.Invoke();
            PlayerLoop.RunFrames(5);
            Assert.Same(mission, FsmHelper.FsmInfo.SelectedMissionState.Mission);
            Assert.True(mission.IsSelected);
        }
    }
}
