using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Persistance.Prefs;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;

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
        private static void ReturnToGarage(IGameEvent gameEvent)
        {
            Send(gameEvent);
            for (int i = 0; i < 300 && !FsmHelper.FsmInfo.GarageWindowState.IsActive; i++)
                PlayerLoop.RunFrame();
        }

        [Fact]
        public void UpgradeConfirmWithoutCardsOffersCards()
        {
            VehicleComponent component = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Components.First(c => !c.IsLocked);

            Send(new ShowConfirmCategoryUpgradeDialogControlEvent(component));
            var dialog = ViewFactory.GetView<IEntity, IConfirmCategoryUpgradeDialogView>(component);
            Assert.IsType<ConfirmCategoryUpgradeDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Assert.True(dialog.IsInitialized);

            // The offer is the one made for the category's cards; its earn button closes it.
            Click(dialog, "_confirmButton");
            var offer = ViewFactory.GetView<IEntity, IAbstractOfferBuyCardsDialogView>(component);
            Assert.True(offer.IsInitialized);
            Click(offer, "_earnButton");
            Assert.IsType<ConfirmCategoryUpgradeDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Send(new CloseDialogControlEvent(dialog.DialogType));
        }

        [Fact]
        public void RateConfirmStopsAsking()
        {
            Send(new ShowRateGameDialogControlEvent());
            var dialog = ViewFactory.GetView<IEntity, IRateGameDialogView>(PlayerManager.Instance.Player);
            Assert.True(dialog.IsInitialized);

            Click(dialog, "_confirmButton");
            Assert.True(PlayerManager.Instance.Player.PlayerDataInfo.IsIgnoreRateGameDialog);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        // The map offers the dialog of a pack whose missions are all done; answering completes it.
        [Fact]
        public void MapCompletesFinishedPack()
        {
            IMissionPack pack = PlayerManager.Instance.Player.City.GetMissionPacks().First();
            pack.CanComplete = true;
            Send(new PauseButtonClickEvent());
            for (int i = 0; i < 300 && !FsmHelper.FsmInfo.GamePauseState.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);

            var dialog = ViewFactory.GetView<IEntity, IMissionPackCompleteDialogView>(pack);
            Assert.True(dialog.IsInitialized);

            Click(dialog, "_confirmButton");
            Assert.True(pack.IsComplete);
            Assert.True(FsmHelper.FsmInfo.GamePauseDialogEmptyState.IsActive);
            ReturnToGarage(new GarageButtonClickEvent());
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

            Send(new SettingsButtonClickEvent());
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
            ReturnToGarage(new BackButtonClickEvent());
        }
    }
}
