using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Engine.IAP;
using ParkingMania2.GameAnalytics;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace ParkingMania2.Tests
{
    // The outside services as the game uses them: an in-app purchase through the billing stand-in,
    // analytics events fitted to the platform's limits, and a cloud save written, read back and
    // compared with the local one.
    public class ServicesTests
    {
        // A signed-in player, as a platform that has signed someone in gives it.
        private sealed class SignedInPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public string userName => "Tester";
            public string id => "tester:1";
            public bool authenticated => true;
            public void Authenticate(Action<bool> callback) => callback(true);
        }

        private static AmazonMobileAnalytics Aws()
        {
            var aws = AmazonMobileAnalytics.Instance != null ? AmazonMobileAnalytics.Instance : new GameObject("AmazonMobileAnalytics").AddComponent<AmazonMobileAnalytics>();
            aws.Init();
            return aws;
        }

        [Fact]
        public void PurchaseDeclinedByTheStoreGivesThePlayerNothing()
        {
            var player = PersistenceTests.StartGame(emptyStore: true);
            IAPManager.Instance.Initialize();
            Assert.Contains(IAPManager.Instance.Products, p => p.definition.id == "gems1");
            var crystals = player.Inventory.CountOf(ItemType.Crystal);
            var spent = player.RealMoneySpent;

            IAPManager.Instance.InitiatePurchase("gems1");

            Assert.Equal(crystals, player.Inventory.CountOf(ItemType.Crystal));
            Assert.Equal(spent, player.RealMoneySpent);
        }

        [Fact]
        public void AnalyticsCutsAndWarnsTooLongNamesAndValuesAndSendsGoodEvents()
        {
            PlayerMetaInfo.Initialize();
            Aws();
            var warnings = new List<string>();
            var sent = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => { if (message.StartsWith("Analytics event")) sent.Add(message); };
            Application.logMessageReceived += onLog;
            using (ObservableLogger.Listener.Where(e => e.LogType == LogType.Warning).Subscribe(e => warnings.Add(e.Message)))
            {
                try
                {
                    Analytics.SendToAllPlatformEvent(new AnalyticEvent("WindowShowed").AddParameter("Window", "GarageWindow"));
                    Assert.Empty(warnings);
                    var good = Assert.Single(sent);
                    Assert.Contains("WindowShowed {", good);
                    Assert.Contains("Window=GarageWindow", good);
                    Assert.Contains("Distribution=True", good);

                    var longName = new string('n', 60);
                    var longValue = new string('v', 250);
                    Analytics.SendToAllPlatformEvent(new AnalyticEvent(longName).AddParameter("Window", longValue));
                    Assert.Contains(warnings, w => w.Contains("Event name " + longName + " is longer than 50 characters"));
                    Assert.Contains(warnings, w => w.Contains("Attribute value " + longValue + " is longer than 200 characters"));
                    Assert.Equal(2, sent.Count);
                    Assert.Contains(new string('n', 50) + " {", sent[1]);
                    Assert.DoesNotContain(new string('n', 51), sent[1]);
                    Assert.Contains("Window=" + new string('v', 200) + ",", sent[1]);
                }
                finally
                {
                    Application.logMessageReceived -= onLog;
                }
            }
        }

        [Fact]
        public void CloudSaveIsWrittenReadBackAndComparedWithTheLocalOne()
        {
            var player = PersistenceTests.StartGame(emptyStore: true);
            var aws = Aws();
            var platform = Social.Active;
            Social.Active = new SignedInPlatform();
            try
            {
                AmazonMobileAnalytics.AuthenticatedSocialLocalUserId = Social.localUser.id;
                aws.HasInternetConnection = true;
                aws.SaveToCloud = true;
                player.Inventory.Add(ItemType.Money, 777);
                player.SessionNumber = 2;

                PersistenceTests.SaveGame(saveToCloud: true);
                PlayerLoop.RunFrames(2);

                QueryResult<RemotePlayerSave> cloud = null;
                aws.LoadPlayer().Where(r => r != null).Subscribe(r => cloud = r);
                PlayerLoop.RunFrames(2);

                Assert.NotNull(cloud);
                Assert.Equal(CloudLoadResult.Success, cloud.LoadResult);
                var compare = new CompareSaveEntity();
                compare.Register(EntityContainer.Instance);
                compare.Initialize();
                compare.LocalPlayerMetaInfo = PlayerMetaInfo.BuildMetaInfo(player);
                compare.RemotePlayerInfo = cloud;
                var remote = compare.RemotePlayerInfo.Data.MetaInfo;
                Assert.Equal(PlayerMetaInfoType.Cloud, remote.MetaInfoType);
                Assert.Equal(compare.LocalPlayerMetaInfo.PlayerUniqueId, remote.PlayerUniqueId);
                Assert.Equal(compare.LocalPlayerMetaInfo.Money, remote.Money);
                Assert.Equal(compare.LocalPlayerMetaInfo.SessionNumber, remote.SessionNumber);
                Assert.Equal(compare.LocalPlayerMetaInfo.DeviceId, remote.DeviceId);
                compare.Unregister(EntityContainer.Instance);

                // A cloud save that cannot be read is refused and the local player stays.
                Assert.Equal(CloudLoadResult.SaveCorrupted, aws.ApplySave("{\"Player"));
                Assert.Same(player, PlayerManager.Instance.Player);

                // Applying the good one replaces the local player with the cloud's.
                player.Inventory.Add(ItemType.Money, 1);
                Assert.Equal(CloudLoadResult.Success, aws.ApplySave(cloud.Data.RawSaveData));
                var applied = PlayerManager.Instance.Player;
                Assert.NotSame(player, applied);
                Assert.Equal(remote.Money, applied.Inventory.CountOf(ItemType.Money));
                Assert.Equal(2, applied.SessionNumber);
            }
            finally
            {
                Social.Active = platform;
                aws.SaveToCloud = false;
            }
        }
    }
}
