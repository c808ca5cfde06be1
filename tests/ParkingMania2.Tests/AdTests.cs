using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // Ads in the garage: each ad button plays the ad stand-in's blank ad, which ends Finished, and its reward is given.
    public class AdTests
    {
        static AdTests()
        {
            NewDataFolder("ads");
            Boot();
            ToGarage();
        }

        // Each test starts in the garage with no dialog open.
        public AdTests()
        {
            CloseGarageDialogs();
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        // The top panel's ad button spends a wheel-of-fortune spin: the wheel's suitcase opens in its dialog, and its
        // free card, opened by the card's button, is the player's.
        [Fact]
        public void TopPanelAdButtonGivesTheWheelOfFortuneSuitcase()
        {
            Player player = PlayerManager.Instance.Player;
            int spins = player.FortuneWheel.AvailableCount;
            Assert.True(Host.Program.Click("_advertisementButton"));
            PlayerLoop.RunFrames(30);

            Assert.Equal(spins - 1, player.FortuneWheel.AvailableCount);
            Suitcase suitcase = player.Suitcases.Single();
            Assert.Equal(SuitcaseType.WheelOfFortune, suitcase.SuitcaseType);
            var dialog = Object.FindObjectsOfType<RouletteSuitcaseDialogView>().Single();
            Click(dialog.GetComponentsInChildren<AbstractCardView>().First(), "_selectButton");
            Assert.Single(suitcase.AppliedCards);
            Click(dialog, "_closeButton");
            Assert.Empty(player.Suitcases);
        }

        // With no small repair card held, the speed-up repair dialog's ad button offers one for an ad; confirmed, the
        // ad plays and the card is the player's, and chosen in the dialog opened again it repairs the car.
        [Fact]
        public void CarIsRepairedByAnAd()
        {
            Player player = PlayerManager.Instance.Player;
            VehicleSaleInfo vehicle = player.Garage.SelectedVehicleInfo;
            vehicle.SetHealth(0.2f);
            player.Inventory.Remove(ItemType.RepairSmall, player.Inventory.CountOf(ItemType.RepairSmall));
            Assert.True(Host.Program.Click("_speedUpRepairButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_advertisementsButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_confirmButton"));
            PlayerLoop.RunFrames(30);
            Assert.Equal(1, player.Inventory.CountOf(ItemType.RepairSmall));

            Assert.True(Host.Program.Click("_closeButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_speedUpRepairButton"));
            PlayerLoop.RunFrames(30);
            ChooseRepairCard(ItemType.RepairSmall);
            Assert.True(Host.Program.Click("_confirmButton"));
            PlayerLoop.RunFrames(30);
            Assert.Equal(0, player.Inventory.CountOf(ItemType.RepairSmall));
            Assert.True(vehicle.Health > 0.2f);
        }
    }
}
