using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // The garage's repair dialogs as the dialog machine opens them: each shows
    // its model and a click reaches the model.
    public class AwardDialogTests
    {
        static AwardDialogTests()
        {
            GameStart.NewDataFolder("award");
            WorldContainer.LoadSettings();
            GameStart.Boot();
            GameStart.ToGarage();
        }

        // Each test starts in the garage with no dialog open.
        public AwardDialogTests()
        {
            GameStart.CloseGarageDialogs();
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        [Fact]
        public void RepairCardChosenInSpeedUpDialogIsSpentOnConfirm()
        {
            Player player = PlayerManager.Instance.Player;
            VehicleSaleInfo vehicle = player.Garage.SelectedVehicleInfo;
            vehicle.SetHealth(0.2f);
            player.Inventory.Add(ItemType.RepairLarge, 1);

            Click(ViewFactory.GetView<IEntity, IGarageWindowView>(player).ToAbstractView().GetComponentInChildren<VehicleSaleInfoGarageView>(), "_speedUpRepairButton");
            // The held card is picked by its button in the dialog's card storage; the use dialog confirms it.
            ItemQuantity card = ChooseRepairCard(ItemType.RepairLarge);
            var useRepair = ViewFactory.GetView<IEntity, IUseRepairDialogView>(card).ToAbstractView();
            Click(useRepair, "_confirmButton");

            // One card is spent and it repairs the car fully (a large card restores the car's 100 durability points).
            Assert.Equal(0, player.Inventory.CountOf(ItemType.RepairLarge));
            Assert.Equal(1f, vehicle.Health, 3);
        }

        // A middle repair card not held offers it: the offer's confirm button opens the store on its cards page and
        // leaves no dialog over it.
        [Fact]
        public void LackingRepairCardOffersItInTheStore()
        {
            Player player = PlayerManager.Instance.Player;
            player.Garage.SelectedVehicleInfo.SetHealth(0.2f);
            Assert.Equal(0, player.Inventory.CountOf(ItemType.RepairMiddle));

            Click(ViewFactory.GetView<IEntity, IGarageWindowView>(player).ToAbstractView().GetComponentInChildren<VehicleSaleInfoGarageView>(), "_speedUpRepairButton");
            ItemQuantity card = ChooseRepairCard(ItemType.RepairMiddle);
            Click(ViewFactory.GetView<IEntity, IRepairOfferBuyCardsDialogView>(card), "_confirmButton", 30);

            Assert.True(FsmHelper.FsmInfo.StoreWindowState.IsActive);
            Assert.Equal(StoreViewState.Cards, ((StoreWindowState)FsmHelper.FsmInfo.StoreWindowState).StoreViewState);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<AbstractDialogView>().Where(v => !v.IsViewDestroyed));
        }
    }
}
