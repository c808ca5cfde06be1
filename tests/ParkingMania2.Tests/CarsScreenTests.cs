/*
 * Tests the cars window that the garage's cars button opens. The static constructor boots the game
 * once into a fresh data folder and stops in the garage with its dialogs closed, so the single
 * test always starts from that screen. The test reaches views through ViewFactory by the entity
 * they show and presses buttons by child object name. It first checks every entry's labels against
 * the garage's sale info, then buys a locked car through the crystal offer, and then selects a car
 * that is already bought.
 */
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Cars;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // The cars window as the garage's cars button opens it: one entry per vehicle of the garage,
    // and an entry's select button selects a purchased car or asks to buy a locked one.
    public class CarsScreenTests
    {
        /// <summary>
        /// A static constructor runs once, before the class is first used, so the boot happens once
        /// however many facts are added. The order matters: the data folder is set before Boot, and
        /// ToGarage runs before the garage dialogs are closed.
        /// </summary>
        static CarsScreenTests()
        {
            GameStart.NewDataFolder("cars");
            GameStart.Boot();
            GameStart.ToGarage();
            GameStart.CloseGarageDialogs();
        }

        [Fact]
        public void CarsButtonListsGarageVehiclesAndEntriesSelectOrOfferPurchase()
        {
            var player = PlayerManager.Instance.Player;
            var garage = player.Garage;
            var entries = OpenCarsWindow(player);
            // Both id lists are sorted before they are compared, so entry order is ignored. Equal
            // sorted lists still prove one entry per vehicle, with none missing and none doubled.
            Assert.Equal(garage.VehiclesSaleInfos.Select(v => v.Id).OrderBy(x => x), entries.Select(e => e.Id).OrderBy(x => x));
            foreach (var vehicle in garage.VehiclesSaleInfos)
            {
                var entry = entries.Single(e => e.Id == vehicle.Id);
                // The search starts at the entry's parent, so this checks that the entry sits
                // inside a VehicleGroupWidget and does not match a widget on the entry itself.
                Assert.NotNull(entry.transform.parent.GetComponentInParent<VehicleGroupWidget>());
                // The name label holds the localization key as its source string, not the
                // translated text.
                Assert.Equal(GarageKeyBuilder.BuildVehicleNameKey(vehicle.Id), Child<LocalizedText>(entry, "_vehicleNameText").SourceString);
                // The card label shows progress within the current level, for example 3 collected
                // of 10 needed gives "3/10".
                Assert.Equal(string.Format("{0}/{1}", vehicle.Upgradable.CollectedAfterLastLevel, vehicle.Upgradable.RequiredToNextLevel),
                    Child<TextMeshProUGUI>(entry, "_requiredCardLabel").text);
                Assert.Equal(string.Format("{0}/{1}", vehicle.VehicleStarCount, vehicle.VehicleStarMaxCount), Child<Text>(entry, "_levelLabel").text);
            }

            // A locked car's click opens the purchase confirmation. Lacking money, confirming offers to pay it with
            // crystals; once converted, confirming buys the car: the dialogs close and the cars list shows it selected.
            var locked = garage.VehiclesSaleInfos.First(v => v.IsLocked);
            Click(entries.Single(e => e.Id == locked.Id), "_selectButton");
            Assert.True(FsmHelper.FsmInfo.CarsConfirmVehiclePurchaseDialogState.IsActive);
            // All money is removed, so confirming the purchase has to go through the crystal
            // offer.
            player.Inventory.Remove(ItemType.Money, player.Inventory.CountOf(ItemType.Money));
            player.Inventory.Add(ItemType.Crystal, 100000);
            // The confirmation dialog is keyed by the car's CardPurchase, while the crystal offer
            // below is keyed by the vehicle sale info itself.
            var dialog = ViewFactory.GetView<IEntity, IConfirmVehiclePurchaseDialogView>(locked.CardPurchase).ToAbstractView();
            Click(dialog, "_confirmButton");
            var offer = ViewFactory.GetView<IEntity, IVehicleSaleInfoOfferConvertCrystalsDialogView>(locked).ToAbstractView();
            Click(offer, "_confirmButton");
            // After the conversion the player holds exactly the car's price in money. That is why
            // the purchase leaves money at zero further down.
            Assert.Equal(locked.CardPurchase.SpeindingItemCount(), player.Inventory.CountOf(ItemType.Money));
            // The same dialog is confirmed a second time, and now the money covers the price.
            Click(dialog, "_confirmButton");
            Assert.True(locked.IsPurchased && locked.IsSelected);
            Assert.Equal(0, player.Inventory.CountOf(ItemType.Money));
            Assert.True(dialog.IsViewDestroyed && offer.IsViewDestroyed);
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);
            // The purchase returned to the garage window, so the cars window is opened again and
            // fresh entries are read.
            entries = OpenCarsWindow(player);
            Assert.False(FsmHelper.FsmInfo.CarsConfirmVehiclePurchaseDialogState.IsActive);
            // Exactly one entry, the bought car, must have an animator state saver with IsSelected
            // set. Inactive children are searched too.
            Assert.Equal(new[] { locked.Id }, entries.Where(e => e.GetComponentsInChildren<AnimatorStateSaver>(true).Any(a => a.GetBool("IsSelected"))).Select(e => e.Id));

            // A purchased car's click selects it.
            var other = garage.VehiclesSaleInfos.First(v => v.IsPurchased && !v.IsSelected);
            Click(entries.Single(e => e.Id == other.Id), "_selectButton");
            Assert.True(other.IsSelected);
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);
        }

        /// <summary>
        /// Needs the garage window view to exist. It presses the cars button, asserts the cars
        /// state is active, and returns every entry, inactive ones included.
        /// </summary>
        private static VehicleSaleInfoGarageMenuView[] OpenCarsWindow(Player player)
        {
            var garageWindow = ViewFactory.GetView<IEntity, IGarageWindowView>(player).ToAbstractView();
            Click(garageWindow, "_carsButton");
            Assert.True(FsmHelper.FsmInfo.CarsWindowState.IsActive);
            var window = ViewFactory.GetView<IEntity, ICarsWindowView>(player).ToAbstractView();
            return window.GetComponentsInChildren<VehicleSaleInfoGarageMenuView>(true);
        }

        /// <summary>
        /// Matches on the component's GameObject name. First throws when no child matches, which
        /// fails the test.
        /// </summary>
        private static T Child<T>(Component view, string name) where T : Component
        {
            return view.GetComponentsInChildren<T>(true).First(c => c.name == name);
        }
    }
}
