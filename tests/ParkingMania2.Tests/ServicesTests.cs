/*
 * Checks the outside services. A purchase the store declines must leave crystals and money spent
 * unchanged. Analytics events are sent to every platform; over-long names and values are cut to
 * their limits and logged as warnings. With PLAY_GAMES_ACCOUNT set before boot, using a repair
 * card uploads the save to the local S3 folder under the analytics bucket. Loading that save
 * through the settings window's compare dialog then replaces the local player with one holding the
 * uploaded money.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Engine.IAP;
using ParkingMania2.GameAnalytics;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The outside services as the game uses them: an in-app purchase through the billing stand-in and
    // analytics events fitted to the platform's limits.
    public class ServicesTests
    {
        /// <summary>
        /// Reuses the live analytics instance or creates one, and calls Init on every use.
        /// </summary>
        private static AmazonMobileAnalytics Aws()
        {
            var aws = AmazonMobileAnalytics.Instance != null ? AmazonMobileAnalytics.Instance : new GameObject("AmazonMobileAnalytics").AddComponent<AmazonMobileAnalytics>();
            aws.Init();
            return aws;
        }

        [Fact]
        public void PurchaseDeclinedByTheStoreGivesThePlayerNothing()
        {
            // The store is started empty, so it declines the purchase.
            var player = PersistenceTests.StartGame(emptyStore: true);
            IAPManager.Instance.Initialize();
            Assert.Contains(IAPManager.Instance.Products, p => p.definition.id == "gems1");
            var crystals = player.Inventory.CountOf(ItemType.Crystal);
            var spent = player.RealMoneySpent;

            // The product id is the one checked in Products above.
            IAPManager.Instance.InitiatePurchase("gems1");

            // A declined purchase must change neither the crystal count nor the money spent.
            Assert.Equal(crystals, player.Inventory.CountOf(ItemType.Crystal));
            Assert.Equal(spent, player.RealMoneySpent);
        }

        [Fact]
        public void AnalyticsCutsAndWarnsTooLongNamesAndValuesAndSendsGoodEvents()
        {
            // Player meta info is initialized first, since the events are built with the player's
            // details.
            PlayerMetaInfo.Initialize();
            Aws();
            var warnings = new List<string>();
            var sent = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => { if (message.StartsWith("Analytics event")) sent.Add(message); };
            Application.logMessageReceived += onLog;
            // Warnings are gathered from UniRx's ObservableLogger. Disposing the subscription at
            // the end of the using block stops it.
            using (ObservableLogger.Listener.Where(e => e.LogType == LogType.Warning).Subscribe(e => warnings.Add(e.Message)))
            {
                try
                {
                    Analytics.SendToAllPlatformEvent(new AnalyticEvent("WindowShowed").AddParameter("Window", "GarageWindow"));
                    Assert.Empty(warnings);
                    var good = Assert.Single(sent);
                    Assert.Contains("WindowShowed {", good);
                    Assert.Contains("Window=GarageWindow", good);
                    // Distribution is never added by the test, so sending the event is what adds
                    // it.
                    Assert.Contains("Distribution=True", good);

                    // The name is 60 characters against a limit of 50, and the value 250 against a
                    // limit of 200.
                    var longName = new string('n', 60);
                    var longValue = new string('v', 250);
                    Analytics.SendToAllPlatformEvent(new AnalyticEvent(longName).AddParameter("Window", longValue));
                    Assert.Contains(warnings, w => w.Contains("Event name " + longName + " is longer than 50 characters"));
                    Assert.Contains(warnings, w => w.Contains("Attribute value " + longValue + " is longer than 200 characters"));
                    // An over-long event is still sent, with its name and value cut, not dropped.
                    Assert.Equal(2, sent.Count);
                    Assert.Contains(new string('n', 50) + " {", sent[1]);
                    Assert.DoesNotContain(new string('n', 51), sent[1]);
                    // The trailing comma proves the value ends after exactly 200 characters.
                    Assert.Contains("Window=" + new string('v', 200) + ",", sent[1]);
                }
                finally
                {
                    Application.logMessageReceived -= onLog;
                }
            }
        }
    }

    // The cloud save with the device's account signed in by the start (PLAY_GAMES_ACCOUNT; a class of its own: the
    // start signs it in): a repair card used on the car uploads the returning player's save to the S3 folder, and after
    // play not yet uploaded, the settings window's cloud button offers it in the compare dialog, whose choice,
    // confirmed, loads it in place of the local player.
    public class CloudSaveTests
    {
        /// <summary>
        /// The account variable is set before Boot, so the start signs it in.
        /// </summary>
        static CloudSaveTests()
        {
            GameStart.NewDataFolder("cloud");
            Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "tester");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        [Fact]
        public void CloudSaveIsUploadedAndLoadedThroughTheCompareDialog()
        {
            Player player = PlayerManager.Instance.Player;
            // A health of 0.2 leaves the car damaged, so the speed-up repair button can be used.
            player.Garage.SelectedVehicleInfo.SetHealth(0.2f);
            Assert.True(Host.Program.Click("_speedUpRepairButton"));
            PlayerLoop.RunFrames(30);
            GameStart.ChooseRepairCard(ItemType.RepairSmall);
            Assert.True(Host.Program.Click("_confirmButton"));
            PlayerLoop.RunFrames(30);
            // The upload lands in the s3 folder under persistentDataPath, under the bucket name
            // and the instance's save path.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "s3", AmazonMobileAnalytics.BucketName, AmazonMobileAnalytics.Instance.SavePath)));
            Assert.True(Host.Program.Click("_closeButton"));
            long money = player.Inventory.CountOf(ItemType.Money);
            // The 777 is added after the upload, so the cloud save does not have it. Loading the
            // cloud save must bring back the earlier amount.
            player.Inventory.Add(ItemType.Money, 777);

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_loadSaveFromCloudButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_selfButton", 2));
            PlayerLoop.RunFrames(2);
            Assert.True(Host.Program.Click("_confirmButton"));
            PlayerLoop.RunFrames(2);
            // The loaded player is a new object but the same user, and it holds only the uploaded
            // money.
            Assert.NotSame(player, PlayerManager.Instance.Player);
            Assert.Equal(player.UserId, PlayerManager.Instance.Player.UserId);
            Assert.Equal(money, PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Money));
        }
    }
}
