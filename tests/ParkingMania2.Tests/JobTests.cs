using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.View;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // A player plays the sedan's pack to its end from the garage's start button (both campaign missions, then the game's
    // finish dialog to the map); the map opens the missions' suitcases one after the other, then completes the pack,
    // whose missions menu then shows its earn button: it starts the sedan's job, a taxi.
    public class JobTests
    {
        static JobTests()
        {
            GameStart.NewDataFolder("job");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        [Fact]
        public void CompletedPacksEarnButtonStartsTheTaxiJob()
        {
            var player = PlayerManager.Instance.Player;
            var pack = GameStart.CompletePack();
            Assert.Empty(player.Suitcases);
            Assert.True(pack.IsComplete);

            Assert.True(Host.Program.Click("_earnButton"));
            PlayerLoop.RunFrames(300);
            var job = player.City.JobMissionContainer.Mission;
            Assert.IsType<TaxiMission>(job);
            Assert.True(job.IsActive);
        }
    }

    // With the pack complete, the player buys the pickup in the cars window (paying the rest with crystals) and selects
    // it; the pack's earn button then starts a pickup job, whose two items are loaded at its start place. Parked at the
    // destination, the car delivers both, and the job finishes with its award.
    public class PickupJobTests
    {
        static PickupJobTests()
        {
            GameStart.NewDataFolder("pickupjob");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        [Fact]
        public void PickupJobDeliversItsTwoItemsForItsAward()
        {
            var player = PlayerManager.Instance.Player;
            GameStart.CompletePack();
            Assert.True(Host.Program.Click("_garageButton"));
            PlayerLoop.RunFrames(60);
            GameStart.CloseGarageDialogs();
            var pickup = player.Garage.VehiclesSaleInfos.Single(v => v.Id == "pickup");
            Click(ViewFactory.GetView<IEntity, IGarageWindowView>(player), "_carsButton", 30);
            Click(Object.FindObjectsOfType<VehicleSaleInfoGarageMenuView>().Single(e => e.Id == pickup.Id), "_selectButton", 30);
            var purchase = ViewFactory.GetView<IEntity, IConfirmVehiclePurchaseDialogView>(pickup.CardPurchase);
            Click(purchase, "_confirmButton", 30);
            Click(ViewFactory.GetView<IEntity, IVehicleSaleInfoOfferConvertCrystalsDialogView>(pickup), "_confirmButton", 30);
            Click(purchase, "_confirmButton", 30);
            Assert.True(pickup.IsSelected);
            Assert.True(Host.Program.Click("_startButton"));
            PlayerLoop.RunFrames(60);
            Assert.True(Host.Program.Click("_earnButton"));
            PlayerLoop.RunFrames(300);

            var job = Assert.IsType<PickupMission>(player.City.JobMissionContainer.Mission);
            Assert.Equal(2, job.Items.Count(i => i.Owner == pickup));
            // The player drives to the destination and stops there.
            WorldContainer.Instance.CurrentPlayerVehicle.transform.SetPositionAndRotation(job.Destination.Position.ToVector3(), Quaternion.Euler(0, job.Destination.Angle, 0));
            PlayerLoop.RunFrames(300);
            Assert.Equal(2, job.DeliveredItemCount);
            Assert.Equal(MissionState.Finished, job.MissionState);
            // The delivery pays the money and experience for the items (an award each); the finish gives the rest of the award.
            Assert.Equal(2, player.Awards.Count(a => a.AwardType == AwardType.Battle));
            Assert.Contains(player.Awards, a => a.AwardType == AwardType.MissionAward);
        }
    }
}
