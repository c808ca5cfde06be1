using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Helper;
using TMPro;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The HUD in the city: its city game view holds a view per mission of the city, whose
    // presenters play the mission at the parking place views; its mission info shows the running
    // mission's time.
    public class CityGameTests
    {
        static CityGameTests()
        {
            GameStart.NewDataFolder("city");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        [Fact]
        public void EarnedTaxiJobIsShownAndFinishedAtItsDestination()
        {
            // The map's earn button starts the job mission in the city.
            GameStart.OpenMap();
            var city = PlayerManager.Instance.Player.City;
            IMissionPack pack = city.GetMissionPacks().First();
            city.SetSelectedMissionPack(pack);
            PlayerLoop.RunFrames(2);
            var menu = ViewFactory.GetView<IEntity, IMissionPackMissionsMenuView>(pack).ToAbstractView();
            menu.GetComponentsInChildren<SimpleButton>(true).First(b => b.name == "_earnButton").Button.onClick.Invoke();
            var job = Assert.IsType<TaxiMission>(city.JobMissionContainer.Mission);
            for (int i = 0; i < 3000 && !job.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);
            Assert.True(job.IsActive);

            var hud = ViewFactory.GetView<IEntity, IHUDWindowView>(PlayerManager.Instance.Player).ToAbstractView();
            var cityGame = hud.GetComponentsInChildren<CityGameView>(true).Single();
            Assert.Equal(new[] { job.Id }, cityGame.GetComponentsInChildren<TaxiMissionView>(true).Select(v => v.Id));
            var destination = ViewFactory.GetView<IEntity, IParkingPlaceView>(job.Destination).ToAbstractView();
            Assert.True(destination.IsViewActive);
            Assert.Equal(job.Destination.Position.ToVector3(), destination.transform.position);

            var timer = hud.GetComponentsInChildren<MissionInfoTimerView>(true).Single(v => v.Id == job.Id);
            Assert.Equal(TextFormatter.Instance.FormatTimeHhMmSs(job.RemainTime), timer.GetComponentInChildren<TextMeshProUGUI>(true).text);

            // The player's vehicle standing parked at the destination finishes the trip.
            Transform vehicle = WorldContainer.Instance.CurrentPlayerVehicle.transform;
            vehicle.position = job.Destination.Position.ToVector3();
            vehicle.rotation = Quaternion.Euler(0f, job.Destination.Angle, 0f);
            PlayerLoop.RunFrames(120);
            Assert.Equal(ParkingMania2.Economy.Missions.MissionState.Finished, job.MissionState);
        }
    }
}
