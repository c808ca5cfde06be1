using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.Economy.Visualization.Views.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // A store purchase lacking what it is paid with: confirming it offers what is lacking, and the offer's buttons
    // leave no dialog over the store.
    public class StoreOfferTests
    {
        static StoreOfferTests()
        {
            NewDataFolder("storeoffer");
            Boot();
            ToGarage();
            CloseGarageDialogs();
        }

        // The store purchase's own button opens its confirmation, whose confirm button is clicked.
        private static void Purchase(Component storeView)
        {
            storeView.GetComponentsInChildren<Button>(true).First(b => b.name == "_purchaseButton").onClick.Invoke();
            PlayerLoop.RunFrames(2);
            Click(Object.FindObjectsOfType<AbstractConfirmPurchaseDialogView>().Single(v => !v.IsViewDestroyed), "_confirmButton");
        }

        private static AbstractDialogView[] Dialogs()
        {
            return Object.FindObjectsOfType<AbstractDialogView>().Where(v => !v.IsViewDestroyed).ToArray();
        }

        // A money pack lacking crystals offers crystals: closed, no dialog is left; confirmed, the store turns to its
        // crystals. A card lacking money offers to pay it with crystals, which its confirm button does.
        [Fact]
        public void LackingPurchaseOffersWhatIsLacking()
        {
            Player player = PlayerManager.Instance.Player;
            player.Inventory.Remove(ItemType.Money, player.Inventory.CountOf(ItemType.Money));
            player.Inventory.Remove(ItemType.Crystal, player.Inventory.CountOf(ItemType.Crystal));
            Click(ViewFactory.GetView<IEntity, IGarageWindowView>(player), "_storeButton", 30);
            var moneyPack = Object.FindObjectsOfType<MoneyPurchaseStoreView>().First();

            Purchase(moneyPack);
            Click(Dialogs().OfType<OfferDialogView>().Single(), "_closeButton");
            Assert.Empty(Dialogs());
            Purchase(moneyPack);
            Click(Dialogs().OfType<OfferDialogView>().Single(), "_confirmButton");
            Assert.Empty(Dialogs());
            Assert.Equal(StoreViewState.IAP, ((StoreWindowState)FsmHelper.FsmInfo.StoreWindowState).StoreViewState);

            player.Inventory.Add(ItemType.Crystal, 1000000);
            var card = player.GameStore.CardPurchases.First();
            Purchase(Object.FindObjectsOfType<CardPurchaseStoreView>().First(v => v.Id == card.Id));
            Click(ViewFactory.GetView<IEntity, IAbstractOfferConvertCrystalsDialogView>(card), "_confirmButton");
            Assert.Equal(card.SpeindingItemCount(), player.Inventory.CountOf(ItemType.Money));
            Assert.Empty(Dialogs());
        }
    }
}
