/*
 * Covers three parts of progression, each class in its own data folder and game start. A new
 * player's starting items must match the config's new player reward, and the mission HUD's money
 * bar must show that money. For the daily award, a save is prepared and backdated 50 hours in
 * PlayerPrefs before booting, so the start finds a long-inactive player and opens the award
 * dialog. For garage purchases, a car's shown price must equal the money taken, and a paid store
 * purchase must update RealMoneySpent and log a purchase analytics event.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Persistance.Prefs;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // A new player starts with the config's new player reward, and the money bar of its first mission's HUD shows it.
    public class NewPlayerRewardTests
    {
        static NewPlayerRewardTests()
        {
            // Only a fresh data folder is set here, so the test's own start makes a brand-new
            // player.
            GameStart.NewDataFolder("newplayer");
        }

        [Fact]
        public void FirstMissionShowsTheNewPlayerReward()
        {
            GameStart.IntoMission();

            Player player = PlayerManager.Instance.Player;
            var reward = ConfigHelper.LastSuccessConfig.GlobalVariables.NewPlayerReward.ToList();
            Assert.Contains(reward, item => item.ItemType == ItemType.Money && item.Quantity > 0);
            // Each reward count must equal the inventory count exactly, so nothing else may add
            // these item types before the check.
            Assert.All(reward, item => Assert.Equal(item.Quantity, player.Inventory.CountOf(item.ItemType)));
            var moneyBar = Object.FindObjectsOfType<PlayerHudMoneyBarView>().Single();
            // The money label must be the plain ToString of the count, with no grouping or suffix.
            Assert.Equal(player.Inventory.CountOf(ItemType.Money).ToString(), Label(moneyBar, "_currentValueLabel"));
        }

        internal static string Label(Component view, string name)
        {
            // Shared by the other classes here. It searches inactive children too and returns the
            // first label with the given name; First throws if there is none.
            return view.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == name).text;
        }
    }

    // A save last written longer ago than the config's long inactivity time: the start opens the daily award dialog
    // with the inactive reward, and the dialog's button grants it.
    public class DailyAwardTests
    {
        static DailyAwardTests()
        {
            // The prepared save: a player past its tutorials, saved 50 hours ago.
            GameStart.NewDataFolder("daily");
            // The screen machine and settings are built without booting, so a player exists that
            // can be edited and saved before any start reads it.
            GameStart.BuildScreenMachine();
            WorldContainer.LoadSettings();
            Player saved = PlayerManager.Instance.Player;
            // These are set before saving so they are part of the stored save the later boot
            // loads.
            saved.SessionNumber = 1;
            foreach (Tutorial tutorial in saved.Tutorials.Values)
                tutorial.IsCompleted = true;
            PersistenceTests.SaveGame();
            // The world container is destroyed and PlayerManager reset below, so the boot builds
            // both anew and loads from PlayerPrefs.
            Object.DestroyImmediate(WorldContainer.Instance.gameObject);
            // The save is one string under PrefsKey. Swapping the round-trip ("o") timestamp text
            // for one 50 hours earlier backdates only the last save time. Both sides use the same
            // format, so the old text is found and replaced.
            string stamp = saved.LastSaveTime.Value.ToString("o");
            PlayerPrefs.SetString(PrefsPersistanceStorage.PrefsKey, PlayerPrefs.GetString(PrefsPersistanceStorage.PrefsKey)
                .Replace(stamp, saved.LastSaveTime.Value.AddHours(-50).ToString("o")));
            PlayerManager.Destroy();

            GameStart.Boot();
            GameStart.WaitForGarage();
        }

        [Fact]
        public void StartAfterLongInactivityOpensDailyAwardDialogWhoseButtonGrantsIt()
        {
            Player player = PlayerManager.Instance.Player;
            // The garage dialog machine must already be in the daily award state; otherwise the
            // cast throws.
            var view = (DailyAwardDialogView)((DailyAwardDialogState)FsmHelper.FsmInfo.GarageDialogFsm.CurrentState).DialogView;
            var award = (ItemsAward)player.Awards.Single(a => a.AwardType == AwardType.DailyAward);
            ItemQuantity reward = award.Items.Single();
            Assert.True(reward.Quantity > 0);
            Assert.Equal(reward.Quantity.ToString(), NewPlayerRewardTests.Label(view, "_quantityLabel"));
            long before = player.Inventory.CountOf(reward.ItemType);

            // Click comes from the static import of GameStart.
            Click(view, "_applyButton");
            Assert.Equal(before + reward.Quantity, player.Inventory.CountOf(reward.ItemType));
            Assert.DoesNotContain(award, player.Awards);
            // Applying the award leaves the garage with no dialog.
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }
    }

    // What the garage sells: a car's price as its purchase dialog shows it is what buying takes, and a real-money
    // purchase the store completes is recorded as money spent and a payment event.
    public class GaragePurchaseTests
    {
        static GaragePurchaseTests()
        {
            GameStart.NewDataFolder("purchase");
            GameStart.Boot();
            GameStart.ToGarage();
            GameStart.CloseGarageDialogs();
        }

        [Fact]
        public void CarPriceShownIsThePriceTaken()
        {
            Player player = PlayerManager.Instance.Player;
            // The first locked car is the one that can be bought. The money added afterwards makes
            // sure its price is affordable.
            VehicleSaleInfo locked = player.Garage.VehiclesSaleInfos.First(v => v.IsLocked);
            player.Inventory.Add(ItemType.Money, 100000);
            Click(ViewFactory.GetView<IEntity, IGarageWindowView>(player), "_carsButton");
            var entry = Object.FindObjectsOfType<VehicleSaleInfoGarageMenuView>().Single(e => e.Id == locked.Id);
            Click(entry, "_selectButton");
            var dialog = ViewFactory.GetView<IEntity, IConfirmVehiclePurchaseDialogView>(locked.CardPurchase).ToAbstractView();
            // The label must parse as a bare number; a label with separators or symbols would make
            // this throw.
            long shown = long.Parse(NewPlayerRewardTests.Label(dialog, "_valueLabel"));
            long money = player.Inventory.CountOf(ItemType.Money);

            Click(dialog, "_confirmButton");
            Assert.True(locked.IsPurchased);
            // The money taken must be exactly the price the dialog showed.
            Assert.Equal(money - shown, player.Inventory.CountOf(ItemType.Money));
        }

        [Fact]
        public void CompletedRealMoneyPurchaseIsRecorded()
        {
            Player player = PlayerManager.Instance.Player;
            decimal spent = player.RealMoneySpent;
            var sent = new List<string>();
            // Analytics events are seen through the log: every line starting "Analytics event" is
            // collected while the purchase runs.
            Application.LogCallback onLog = (message, stack, type) => { if (message.StartsWith("Analytics event")) sent.Add(message); };
            Application.logMessageReceived += onLog;
            try
            {
                Assert.True(Host.Program.Click("_storeButton"));
                PlayerLoop.RunFrames(30);
                var offer = Object.FindObjectsOfType<ItemsIAPPurchaseStoreView>().First();
                offer.GetComponentsInChildren<Button>(true).First(b => b.name == "_purchaseButton").onClick.Invoke();
                PlayerLoop.RunFrames(2);
                // Must be called before confirming, so the store reports this purchase as paid.
                FakeStore.SetNextPurchasePaid();
                Click(Object.FindObjectsOfType<ItemsIAPPurchaseDialogView>().Single(), "_confirmButton");
            }
            finally
            {
                // The handler is removed even when an assertion fails, so it does not keep
                // collecting during later tests.
                Application.logMessageReceived -= onLog;
            }

            // The offer bought costs 0.01, and RealMoneySpent grows by exactly that amount.
            Assert.Equal(spent + 0.01m, player.RealMoneySpent);
            Assert.Contains(sent, m => m.Contains("_monetization.purchase {") && m.Contains("_item_price=0.01"));
        }
    }
}
