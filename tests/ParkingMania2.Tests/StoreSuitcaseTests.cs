using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using ParkingMania2.Economy.Visualization.Views.Windows;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // The store's suitcase (a class of its own: it leaves the garage for the store).
    public class StoreSuitcaseTests
    {
        static StoreSuitcaseTests()
        {
            GameStart.NewDataFolder("suitcase");
            GameStart.Boot();
            GameStart.ToGarage();
            GameStart.CloseGarageDialogs();
        }

        // The store's suitcase, bought by its buttons from the store the garage's store button opens.
        private static StoreSuitcaseDialogView BuySuitcase(Player player)
        {
            player.Inventory.Add(ItemType.Crystal, 100000);
            Click(ViewFactory.GetView<IEntity, IGarageWindowView>(player), "_storeButton");
            Assert.True(Host.Program.Click("_purchaseButton"));
            UnityEngine.PlayerLoop.RunFrames(2);
            Click(UnityEngine.Object.FindObjectsOfType<SuitcasePurchaseDialogView>().Single(), "_confirmButton");
            return UnityEngine.Object.FindObjectsOfType<StoreSuitcaseDialogView>().Single(v => !v.IsViewDestroyed);
        }

        // The store's suitcase: its free card is opened by the card's button, and the close button then takes the
        // suitcase away and closes its dialog.
        [Fact]
        public void StoreSuitcaseGivesItsCardAndCloses()
        {
            Player player = PlayerManager.Instance.Player;
            var dialog = BuySuitcase(player);
            Suitcase suitcase = player.Suitcases.Single();

            Click(dialog.transform.Find("_cardsRoot").GetComponentInChildren<AbstractCardView>(), "_selectButton");
            Assert.Single(suitcase.AppliedCards);
            Click(dialog, "_closeButton");
            Assert.Empty(player.Suitcases);
            Assert.True(dialog.IsViewDestroyed);
        }

        // The store's suitcase opened by an ad: its ad button plays the ad and frees every card, each then opened
        // by the card's button.
        [Fact]
        public void StoreSuitcaseOpensByAnAd()
        {
            Player player = PlayerManager.Instance.Player;
            var dialog = BuySuitcase(player);
            Suitcase suitcase = player.Suitcases.Single();

            Click(dialog, "_advertisementButton");
            Assert.Equal(suitcase.CardCount, suitcase.FreeCardCount);
            foreach (var card in dialog.GetComponentsInChildren<AbstractCardView>())
                Click(card, "_selectButton");
            Assert.Equal(suitcase.CardCount, suitcase.AppliedCards.Count);
            Click(dialog, "_closeButton");
            Assert.Empty(player.Suitcases);
        }
    }
}
