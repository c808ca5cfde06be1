/*
 * Checks the missions menu the map shows for a mission pack. The test boots into the garage, opens
 * the map (the pause state), and selects the first pack the way its marker does. It then asks
 * ViewFactory for that pack's menu view. It checks that the menu's buttons match the pack's
 * missions in order and that the index label is correct. Finally, pressing an unlocked mission's
 * select button must make that mission the selected one.
 */
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The map the garage opens: the pause window lists a missions menu per mission pack, whose
    // buttons are made through ViewFactory and bound to the pack's missions.
    public class MissionsMenuTests
    {
        /// <summary>
        /// Runs once per class, starting the game in its own data folder and bringing it to the
        /// garage.
        /// </summary>
        static MissionsMenuTests()
        {
            GameStart.NewDataFolder("missions");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        [Fact]
        public void MapShowsAButtonPerMissionAndAClickSelectsIt()
        {
            GameStart.OpenMap();
            PlayerLoop.RunFrames(10);
            Assert.True(FsmHelper.FsmInfo.GamePauseState.IsActive);

            // The pack is chosen as its map marker chooses it; its menu then shows.
            IMissionPack pack = PlayerManager.Instance.Player.City.GetMissionPacks().First();
            PlayerManager.Instance.Player.City.SetSelectedMissionPack(pack);
            PlayerLoop.RunFrames(2);
            var menu = ViewFactory.GetView<IEntity, IMissionPackMissionsMenuView>(pack);
            Assert.True(menu.IsViewActive);
            var buttons = menu.ToAbstractView().GetComponentsInChildren<MissionMissionsMenuButtonView>(true);
            // Assert.Equal on sequences also checks order, so the buttons must follow the pack's
            // mission order one to one.
            Assert.Equal(pack.Missions.Select(m => m.Id), buttons.Select(b => b.Id));
            // Besides the mission buttons, the menu holds exactly one earn button. It is found
            // among inactive children too.
            Assert.Single(menu.ToAbstractView().GetComponentsInChildren<EarnMissionsMenuButtonView>(true));

            // An unlocked mission is picked, so selecting it is allowed.
            var mission = pack.Missions.First(m => !m.IsLocked);
            var button = buttons.Single(b => b.Id == mission.Id);
            var index = button.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == "_missionIndexLabel");
            // The label shows a one-based number: MissionIndex 0 is shown as "1".
            Assert.Equal((((IFreerideMission)mission).MissionIndex + 1).ToString(), index.text);

            // The button's onClick is invoked directly, which runs the same handlers a tap would.
            button.GetComponentsInChildren<NotificationButton>(true).First(b => b.name == "_selectButton").Button.onClick.Invoke();
            PlayerLoop.RunFrames(5);
            Assert.Same(mission, FsmHelper.FsmInfo.SelectedMissionState.Mission);
            Assert.True(mission.IsSelected);
        }
    }
}
