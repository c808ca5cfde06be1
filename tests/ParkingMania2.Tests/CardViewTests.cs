using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // The store the garage's store button opens offers cards, each shown by a card view bound to the offer's card
    // and its target's card progress; an offer's purchase button opens the card purchase dialog, which shows a card
    // view of its own, and its confirm button buys the card: the progress counts up, the top panel's money down, and
    // once the next level's cards are collected the card tells of the new level.
    public class CardViewTests
    {
        static CardViewTests()
        {
            NewDataFolder("cards");
            Boot();
            ToGarage();
        }

        private static string Text(Component view, string name)
        {
            return view.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == name).text;
        }

        private static GameObject Child(Component view, string name)
        {
            return view.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        // The offer's purchase button (a plain button) opens the card purchase dialog.
        private static CardPurchaseDialogView OpenPurchaseDialog(Component offer)
        {
            offer.GetComponentsInChildren<Button>(true).First(b => b.name == "_purchaseButton").onClick.Invoke();
            PlayerLoop.RunFrames(2);
            return Object.FindObjectsOfType<CardPurchaseDialogView>().Single(v => !v.IsViewDestroyed);
        }

        [Fact]
        public void StoreVehicleCardBoughtThroughItsDialogCountsUp()
        {
            Player player = PlayerManager.Instance.Player;
            Assert.True(Host.Program.Click("_storeButton"));
            PlayerLoop.RunFrames(30);
            // The card of the player's own car (the store always offers it; another car's card may be offered too).
            var purchase = player.GameStore.CardPurchases.Single(p => p.Card is VehicleCard && ((VehicleCard)p.Card).Vehicle.IsPurchased);
            var offer = Object.FindObjectsOfType<CardPurchaseStoreView>()
                .First(v => v.GetComponentInChildren<VehicleSaleInfoCardView>(true)?.Id == purchase.Card.Id);
            var storeCard = offer.GetComponentInChildren<VehicleSaleInfoCardView>(true);
            var card = (VehicleCard)purchase.Card;
            var upgradable = card.Vehicle.Upgradable;
            Assert.True(storeCard.IsInitialized);
            Assert.Equal("x" + card.Count, Text(storeCard, "_cardCountLabel"));
            Assert.Equal(upgradable.CollectedToNextLevel + "/" + upgradable.RequiredToNextLevel, Text(storeCard, "_currentValueLabel"));

            Assert.False(Child(storeCard, "_levelUnlockedLabel").activeSelf);
            var dialog = OpenPurchaseDialog(offer);
            var dialogCard = dialog.GetComponentInChildren<VehicleSaleInfoCardView>(true);
            Assert.NotSame(storeCard, dialogCard);
            Assert.Equal(card.Id, dialogCard.Id);
            Assert.Equal(GarageKeyBuilder.BuildVehicleNameKey(card.Vehicle.Id),
                dialogCard.GetComponentsInChildren<LocalizedText>(true).First(t => t.name == "_vehicleNameText").SourceString);
            Assert.Equal(card.Vehicle.StoreVehicleParams.Luxury.ToString("+0;-0;0"), Text(dialogCard, "_luxuryParameterLabel"));

            int collected = upgradable.CollectedToNextLevel;
            long money = player.Inventory.CountOf(ItemType.Money) - purchase.SpeindingItemCount();
            Click(dialog, "_confirmButton", 200);
            Assert.True(dialog.IsViewDestroyed);
            Assert.Equal(collected + card.Count, upgradable.CollectedToNextLevel);
            Assert.Equal(upgradable.CollectedToNextLevel + "/" + upgradable.RequiredToNextLevel, Text(storeCard, "_currentValueLabel"));
            Assert.Equal(upgradable.CardsRemain.ToString(), Text(storeCard, "_cardRemainLabel"));
            var topPanel = Object.FindObjectsOfType<PlayerTopPanelView>().Single(v => v.isActiveAndEnabled);
            Assert.Equal(money.ToString(), Text(topPanel.GetComponentInChildren<PlayerMoneyBarView>(), "_currentValueLabel"));

            // Bought until the next level's cards are collected, the card tells of the vehicle's new level.
            while (upgradable.RemainToNextLevel > 0)
                Click(OpenPurchaseDialog(offer), "_confirmButton", 30);
            Assert.True(Child(storeCard, "_levelUnlockedLabel").activeSelf);
            Assert.False(Child(storeCard, "_unlockedLabel").activeSelf);
        }
    }
}
