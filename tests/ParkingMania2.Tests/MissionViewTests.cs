using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.Settings;
using ParkingMania2.UGUI.Widgets.Control.Throttle;
using ParkingMania2.UGUI.Widgets.Control.Wheel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ParkingMania2.Tests
{
    // A new player is sent into the first campaign mission: the car stands at the mission's start with the camera on
    // it, the HUD's controls drive it and switch its camera, the HUD's city game view holds a view per mission of the city, and the in-game pause dialog stops the
    // mission's clock while it is shown and shows the progress of the player's job.
    public class MissionViewTests
    {
        static MissionViewTests()
        {
            GameStart.NewDataFolder("missionview");
            GameStart.IntoMission();
        }

        [Fact]
        public void CarStandsAtTheMissionStartWithTheCameraOnIt()
        {
            var mission = GameStart.RunningCampaignMission();
            var car = WorldContainer.Instance.CurrentPlayerVehicle;

            Assert.Equal(mission.StartPosition.ToVector3(), car.transform.position);
            Assert.Equal(mission.StartRotation, car.transform.eulerAngles.y, 2);
            PlayerLoop.RunFrames(30);
            Assert.InRange(Vector3.Distance(CameraMovement.Instance.transform.position, car.transform.position), 1f, 30f);
        }

        // The HUD's camera type button switches to the free-move camera, which stands back from the car.
        [Fact]
        public void CameraTypeButtonSwitchesToAFreeMoveCameraStandingBackFromTheCar()
        {
            var car = WorldContainer.Instance.CurrentPlayerVehicle;
            Assert.True(Host.Program.Click("_cameraTypeButton"));
            PlayerLoop.RunFrames(30);
            Assert.Equal(EnumCameraType.FreeMove, PlayerManager.Settings.CameraSettings.CameraType);
            var offset = CameraMovement.Instance.transform.position - car.transform.position;
            offset.y = 0;
            Assert.InRange(offset.magnitude, 5f, 30f);
        }

        // The HUD's controls as the default settings choose them (wheel slider, automatic throttle) drive the car.
        [Fact]
        public void HudWheelAndThrottleDriveTheCar()
        {
            var hud = ViewFactory.GetView<IEntity, IHUDWindowView>(PlayerManager.Instance.Player).ToAbstractView();
            var physics = WorldContainer.Instance.CurrentPlayerVehicle.VehiclePhysics;
            var wheel = hud.GetComponentInChildren<WheelSliderWidget>().GetComponentInChildren<Slider>();
            var throttle = hud.GetComponentInChildren<ThrottleAutoWidget>().GetComponentInChildren<Slider>();

            wheel.value = 1f;
            Assert.Equal(1f, physics.GetSteer());
            wheel.value = 0f;
            Assert.Equal(-1f, physics.GetSteer());
            throttle.value = 1f;
            Assert.Equal(1f, physics.GetAcceleration());
            throttle.value = 0.33f;
            Assert.Equal(0f, physics.GetAcceleration());
            wheel.value = 0.5f;
        }

        [Fact]
        public void CityGameViewHoldsTheRunningCampaignMissionsView()
        {
            var mission = GameStart.RunningCampaignMission();
            Assert.NotNull(mission);

            var hud = ViewFactory.GetView<IEntity, IHUDWindowView>(PlayerManager.Instance.Player).ToAbstractView();
            var cityGame = hud.GetComponentsInChildren<CityGameView>(true).Single();
            var view = cityGame.GetComponentsInChildren<CampaignMissionView>(true).Single(v => v.Id == mission.Id);
            Assert.True(view.IsInitialized);
        }

        [Fact]
        public void PauseDialogStopsTheClockAndShowsTheJobsMoneyProgress()
        {
            var mission = GameStart.RunningCampaignMission();
            var player = PlayerManager.Instance.Player;
            // The job target the map's earn button sets when money for the next vehicle is short.
            player.SetJobMoneyCounter(new DailyMissionItemCounter(VehicleKind.Universal, ItemType.Money, 500));

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            float paused = mission.PassedTime;
            player.Inventory.Add(ItemType.Money, 120);
            PlayerLoop.RunFrames(300);
            Assert.Equal(paused, mission.PassedTime);

            var dialog = ViewFactory.GetView<IEntity, IInGamePauseDialogView>(player);
            var progress = dialog.ToAbstractView().GetComponentsInChildren<DailyMissionItemCounterProgressView>(true).Single();
            var labels = progress.GetComponentsInChildren<TextMeshProUGUI>(true);
            Assert.Equal("120", labels.Single(l => l.name == "_currentCountLabel").text);
            Assert.Equal("500", labels.Single(l => l.name == "_requiredCountLabel").text);

            GameStart.Click(dialog, "_closeButton", 60);
            Assert.True(mission.PassedTime > paused);
        }
    }
}
