using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Persistance.Prefs;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;
using static ParkingMania2.Tests.DialogStates;

namespace ParkingMania2.Tests
{
    // Dialogs the screen machine opens from the garage, the map and the settings window: each gets
    // its view with its presenter, and a click reaches what the presenter wires.
    public class DialogTests
    {
        static DialogTests()
        {
            GameStart.NewDataFolder("dialog");
            WorldContainer.LoadSettings();
            GameStart.Boot();
            GameStart.ToGarage();
        }

        // Each test starts in the garage and leads back to it.
        private static void ReturnToGarage(string buttonName)
        {
            Assert.True(Host.Program.Click(buttonName));
            WaitForGarage();
        }

        // The garage's upgrade menu: a category's upgrade button opens its confirm, whose confirm offers what is
        // lacking. Without the cards, the cards (the offer's earn button closes it); with the cards but lacking money,
        // the conversion of crystals, which lacking crystals too offers to buy them in the store; back with crystals,
        // the conversion pays the lacking money.
        [Fact]
        public void UpgradeConfirmOffersWhatIsLacking()
        {
            Player player = PlayerManager.Instance.Player;
            Assert.True(Host.Program.Click("_upgradeButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_selectButton"));
            PlayerLoop.RunFrames(2);
            Assert.True(Host.Program.Click("_upgradeSelectedComponentButton"));
            PlayerLoop.RunFrames(2);
            VehicleComponent component = player.Garage.SelectedVehicleInfo.SelectedComponent;
            var dialog = ViewFactory.GetView<IEntity, IConfirmCategoryUpgradeDialogView>(component);
            Assert.IsType<ConfirmCategoryUpgradeDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);

            Click(dialog, "_confirmButton");
            Click(ViewFactory.GetView<IEntity, IAbstractOfferBuyCardsDialogView>(component), "_earnButton");
            Assert.IsType<ConfirmCategoryUpgradeDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);

            component.Upgradable.AddCards(component.Upgradable.RemainToNextLevel);
            player.Inventory.Remove(ItemType.Money, player.Inventory.CountOf(ItemType.Money));
            player.Inventory.Remove(ItemType.Crystal, player.Inventory.CountOf(ItemType.Crystal));
            Click(dialog, "_confirmButton");
            Click(ViewFactory.GetView<IEntity, IVehicleUpgradeCategoryConvertCrystalsDialogView>(component), "_confirmButton");
            Click(ViewFactory.GetView<IEntity, IAbstractOfferDialogView>(component), "_confirmButton", 30);
            Assert.True(FsmHelper.FsmInfo.StoreWindowState.IsActive);
            ReturnToGarage("_backButton");

            player.Inventory.Add(ItemType.Crystal, 1000000);
            long price = component.Upgradable.NextLevel.Requirements.ItemsForConversion.First(i => i.ItemType == ItemType.Money).Quantity;
            long rate = player.City.GlobalVariables.GemToCoinConversion;
            Click(ViewFactory.GetView<IEntity, IConfirmCategoryUpgradeDialogView>(component), "_confirmButton");
            Click(ViewFactory.GetView<IEntity, IVehicleUpgradeCategoryConvertCrystalsDialogView>(component), "_confirmButton");
            Assert.Equal(price, player.Inventory.CountOf(ItemType.Money));
            Assert.Equal(1000000 - (price + rate - 1) / rate, player.Inventory.CountOf(ItemType.Crystal));
            Click(ViewFactory.GetView<IEntity, IConfirmCategoryUpgradeDialogView>(component), "_closeButton");
            ReturnToGarage("_backButton");
        }

        // Closing the last suitcase in the garage (here the level-up's) asks to rate the game while the rate condition
        // holds; confirming stops asking. The shipped config's condition is "false", so the player's is one that holds
        // until the player answers.
        [Fact]
        public void RateConfirmStopsAsking()
        {
            Player player = PlayerManager.Instance.Player;
            player.PlayerDataInfo.RateMeExpression = "not(ignored)";
            player.Inventory.Add(ItemType.Experience, 100);
            ReturnToGarage("_carsButton");
            ReturnToGarage("_backButton");
            Click(Dialog(), "_confirmButton", 30);
            Click(Dialog(), "_confirmButton", 30);
            var suitcase = (ShuffleSuitcaseDialogView)Dialog();
            foreach (var card in suitcase.GetComponentsInChildren<AbstractCardView>())
                Click(card, "_selectButton");
            Click(suitcase, "_closeButton", 30);

            var dialog = ViewFactory.GetView<IEntity, IRateGameDialogView>(player);
            Assert.True(dialog.IsInitialized);
            Click(dialog, "_confirmButton");
            Assert.False(player.PlayerDataInfo.CanShowRateMeDialog().IsOk());
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        // The garage's start button takes a player who has played a mission to the map, which offers the dialog of a
        // pack whose missions are all done; answering completes it.
        [Fact]
        public void MapCompletesFinishedPack()
        {
            IMissionPack pack = PlayerManager.Instance.Player.City.GetMissionPacks().First();
            pack.Missions.First().AttemptCount = 1;
            pack.CanComplete = true;
            Assert.True(Host.Program.Click("_startButton"));
            for (int i = 0; i < 300 && !FsmHelper.FsmInfo.GamePauseState.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);

            var dialog = ViewFactory.GetView<IEntity, IMissionPackCompleteDialogView>(pack);
            Assert.True(dialog.IsInitialized);

            Click(dialog, "_confirmButton");
            Assert.True(pack.IsComplete);
            Assert.True(FsmHelper.FsmInfo.GamePauseDialogEmptyState.IsActive);
            ReturnToGarage("_garageButton");
        }

        // The comparison the settings window opens once the cloud answers: choosing the cloud save
        // and confirming it replaces the player with that save.
        [Fact]
        public void ChosenCloudSaveReplacesPlayer()
        {
            Player player = PlayerManager.Instance.Player;
            long cloudMoney = player.Inventory.CountOf(ItemType.Money);
            WorldContainer.Instance.SavePlayerState(false);
            string cloudSave = PlayerPrefs.GetString(PrefsPersistanceStorage.PrefsKey);
            player.Inventory.Add(ItemType.Money, 500);

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            // The program asks for the comparison once the cloud answers (AmazonMobileAnalytics.AuthenticateAndLoad);
            // sign-in is refused here, so the cloud's answer is what the test gives.
            var entity = new CompareSaveEntity();
            entity.Register(EntityContainer.Instance);
            entity.Initialize();
            entity.LocalPlayerMetaInfo = PlayerMetaInfo.BuildMetaInfo(player);
            entity.RemotePlayerInfo = new QueryResult<RemotePlayerSave>
            {
                LoadResult = CloudLoadResult.Success,
                Data = new RemotePlayerSave { RawSaveData = cloudSave, MetaInfo = new PlayerMetaInfo { MetaInfoType = PlayerMetaInfoType.Cloud } }
            };
            Send(new ShowCompareSaveDialogControlEvent(CompareSaveDialogViewState.ChooseSave, entity));

            var compare = ViewFactory.GetView<IEntity, ICompareSaveDialogView>(entity);
            var saves = compare.ToAbstractView().GetComponentsInChildren<SaveMetaInfoWidget>().Where(w => w.transform.parent.name == "_savesRoot").ToList();
            saves[1].GetComponentsInChildren<SimpleButton>(true).First(b => b.name == "_selfButton").Button.onClick.Invoke();
            Assert.Equal(2, saves.Count);
            PlayerLoop.RunFrames(2);
            var confirm = UnityEngine.Object.FindObjectsOfType<ConfirmApplySaveDialogView>().Single();
            Assert.True(confirm.transform.Find("_cloudSaveObject").gameObject.activeSelf);

            Click(confirm, "_confirmButton");
            Assert.NotSame(player, PlayerManager.Instance.Player);
            Assert.Equal(cloudMoney, PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Money));
            Assert.True(compare.IsViewDestroyed);
            ReturnToGarage("_backButton");
        }
    }
}
