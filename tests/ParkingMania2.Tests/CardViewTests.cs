using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Store;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using TMPro;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The card a store offer or the card purchase dialog shows is a card view bound to the
    // offer's card, showing the card and its target's card progress.
    public class CardViewTests
    {
        static CardViewTests()
        {
            GameStart.NewDataFolder("cards");
            GameStart.Boot();
            PlayerLoop.RunFrames(60);
        }

        private static string Text(Component view, string name)
        {
            return view.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == name).text;
        }

        private static GameObject Child(Component view, string name)
        {
            return view.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        [Fact]
        public void StoreOfferCardShowsComponentCardProgress()
        {
            var component = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos
                .SelectMany(v => v.Components).First(c => c.Upgradable.RemainToNextLevel > 1);
            var upgradable = component.Upgradable;
            var offer = ViewFactory.GetOrCreateView<IEntity, ICardPurchaseStoreView>(component.CardPurchase).ToAbstractView();

            var card = offer.GetComponentInChildren<VehicleUpgradeCardView>(true);
            Assert.True(card.IsInitialized);
            Assert.Equal(component.CardPurchase.Card.Id, card.Id);
            Assert.Equal("x" + component.CardPurchase.Card.Count, Text(card, "_cardCountLabel"));
            Assert.Equal(GarageKeyBuilder.BuildVehicleComponentTypeKey(component.ComponentType),
                card.GetComponentsInChildren<LocalizedText>(true).First(t => t.name == "_componentNameText").SourceString);
            Assert.Equal(upgradable.CollectedToNextLevel + "/" + upgradable.RequiredToNextLevel, Text(card, "_currentValueLabel"));

            // Cards collected toward the next level count up on the card.
            upgradable.AddCards(1);
            PlayerLoop.RunFrames(200);
            Assert.Equal(upgradable.CollectedToNextLevel + "/" + upgradable.RequiredToNextLevel, Text(card, "_currentValueLabel"));
            Assert.Equal(upgradable.CardsRemain.ToString(), Text(card, "_cardRemainLabel"));
        }

        [Fact]
        public void UnlockLabelTellsUnlockOfLockedTargetFromNewLevel()
        {
            var vehicles = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos;
            var locked = vehicles.SelectMany(v => v.Components).First(c => c.IsLocked && !c.Upgradable.IsMaxLevel);
            var unlocked = vehicles.SelectMany(v => v.Components).First(c => !c.IsLocked && !c.Upgradable.IsMaxLevel);
            var lockedCard = ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCardView>(locked.CardPurchase.Card).ToAbstractView();
            var unlockedCard = ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCardView>(unlocked.CardPurchase.Card).ToAbstractView();
            Assert.False(Child(lockedCard, "_unlockedLabel").activeSelf);

            locked.Upgradable.AddCards(locked.Upgradable.RemainToNextLevel);
            unlocked.Upgradable.AddCards(unlocked.Upgradable.RemainToNextLevel);
            PlayerLoop.RunFrames(2);

            Assert.True(Child(lockedCard, "_unlockedLabel").activeSelf);
            Assert.False(Child(lockedCard, "_levelUnlockedLabel").activeSelf);
            Assert.True(Child(unlockedCard, "_levelUnlockedLabel").activeSelf);
            Assert.False(Child(unlockedCard, "_unlockedLabel").activeSelf);
        }

        [Fact]
        public void PurchaseDialogShowsItsOwnViewOfTheVehicleCard()
        {
            var vehicle = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos.First(v => !v.IsPurchased);
            var storeCard = ViewFactory.GetOrCreateView<IEntity, ICardPurchaseStoreView>(vehicle.CardPurchase).ToAbstractView()
                .GetComponentInChildren<VehicleSaleInfoCardView>(true);

            var dialog = ViewFactory.GetOrCreateView<IEntity, ICardPurchaseDialogView>(vehicle.CardPurchase).ToAbstractView();
            var card = dialog.GetComponentInChildren<VehicleSaleInfoCardView>(true);

            Assert.NotSame(storeCard, card);
            Assert.True(card.IsInitialized);
            Assert.Equal(vehicle.CardPurchase.Card.Id, card.Id);
            Assert.Equal(GarageKeyBuilder.BuildVehicleNameKey(vehicle.Id),
                card.GetComponentsInChildren<LocalizedText>(true).First(t => t.name == "_vehicleNameText").SourceString);
            Assert.Equal(vehicle.StoreVehicleParams.Luxury.ToString("+0;-0;0"), Text(card, "_luxuryParameterLabel"));
        }
    }
}
