/*
 * Runs the economy jobs one test at a time, each on a fresh player from NewPlayer. Each job is a
 * command checked first: CanPurchase, CanUpgrade, CanStart and the like return a result whose IsOk
 * or CommandData is asserted, and Execute(true) then applies it. After that the inventory counts
 * are compared with values taken before. The engine, world container, player manager and
 * PlayerPrefs are process-wide. NewPlayer therefore creates the first two only once and clears the
 * stored player on every call, so no test sees another's purchases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ParkingMania2.Tests
{
    // The economy jobs on a player made from the shipped config, through Player and Garage as the
    // program joins them: buying a vehicle, upgrading a component, opening a suitcase, converting
    // crystals to money, finishing a mission of a pack.
    public class EconomyTests
    {
        /// <summary>
        /// Runs once per test class. It sets up a separate data folder and the screen machine
        /// before any player is built.
        /// </summary>
        static EconomyTests()
        {
            GameStart.NewDataFolder("economy");
            GameStart.BuildScreenMachine();
        }

        // A start with nothing stored: the player comes from the shipped config, with the engine
        // and world services the UI scene holds.
        private static Player NewPlayer()
        {
            // The engine is built through a named scene builder that is loaded additively. One
            // frame is then run so the asynchronous load has taken place before
            // GameEngine.Instance is relied on again.
            if (GameEngine.Instance == null)
            {
                SceneManager.RegisterSceneBuilder("EconomyTests_Engine", () => new GameObject("GameEngine").AddComponent<GameEngine>());
                SceneManager.LoadSceneAsync("EconomyTests_Engine", LoadSceneMode.Additive);
                PlayerLoop.RunFrame();
            }
            if (WorldContainer.Instance == null)
                new GameObject("WorldContainer").AddComponent<WorldContainer>();
            // Order matters here. The player manager is destroyed and PlayerPrefs wiped before the
            // settings load, so PlayerManager.Instance builds a new player from the shipped config
            // instead of from saved data.
            PlayerManager.Destroy();
            PlayerPrefs.DeleteAll();
            WorldContainer.LoadSettings();
            return PlayerManager.Instance.Player;
        }

        [Fact]
        public void BuyingAVehicleThePlayerCanPayForTakesThePriceAndAddsIt()
        {
            var player = NewPlayer();
            var vehicle = player.Garage.VehiclesSaleInfos.First(v => !v.IsPurchased);
            // The price is added on top of whatever money the player starts with, and the total is
            // read afterwards. This makes the purchase affordable whatever the starting balance.
            var price = vehicle.CardPurchase.SpeindingItemCount();
            player.Inventory.Add(ItemType.Money, price);
            var money = player.Inventory.CountOf(ItemType.Money);
            VehicleSaleInfo purchased = null;
            // The handler records which vehicle the garage reports as bought, so the test can
            // check that it is the same object.
            player.Garage.VehiclePurchased += v => purchased = v;

            var result = vehicle.CardPurchase.CanPurchase();
            Assert.True(result.IsOk());
            result.Execute(true);

            Assert.Equal(money - price, player.Inventory.CountOf(ItemType.Money));
            Assert.True(vehicle.IsPurchased);
            Assert.False(vehicle.IsLocked);
            Assert.Same(vehicle, purchased);
        }

        [Fact]
        public void BuyingAVehicleThePlayerCannotPayForIsRefusedWithTheShortfall()
        {
            var player = NewPlayer();
            var vehicle = player.Garage.VehiclesSaleInfos.First(v => !v.IsPurchased);
            var price = vehicle.CardPurchase.SpeindingItemCount();
            // All money is cleared and then price - 1 is added, so the shortfall is exactly one.
            // For example, a price of 500 leaves 499 and a Delta of 1.
            player.Inventory.Remove(ItemType.Money, player.Inventory.CountOf(ItemType.Money));
            player.Inventory.Add(ItemType.Money, price - 1);

            var result = vehicle.CardPurchase.CanPurchase();
            var data = Assert.IsType<ItemQuantityCommandData>(result.CommandData);
            Assert.Equal(CommandStatus.NotEnoughItems, data.CommandStatus);
            Assert.Equal(ItemType.Money, data.ItemType);
            Assert.Equal(1, data.Delta);
            // Executing a refused result must change nothing: the vehicle stays unbought and the
            // money stays at price - 1.
            result.Execute(true);

            Assert.False(vehicle.IsPurchased);
            Assert.Equal(price - 1, player.Inventory.CountOf(ItemType.Money));
        }

        [Fact]
        public void UpgradeRaisesTheComponentLevelAndTakesItsCost()
        {
            var player = NewPlayer();
            var component = player.Garage.SelectedVehicleInfo.Components
                .First(c => !c.IsLocked && !c.Upgradable.IsMaxLevel);
            // Applying a card of RemainToNextLevel cards first meets the next level's card
            // requirement, so only the money cost is left to pay.
            new VehicleUpgradeCard(component, component.Upgradable.RemainToNextLevel).Apply();
            // Single throws if the next level lists no money item or more than one.
            var cost = component.Upgradable.NextLevel.Requirements.ItemsForConversion.Single(i => i.ItemType == ItemType.Money).Quantity;
            player.Inventory.Add(ItemType.Money, cost);
            var money = player.Inventory.CountOf(ItemType.Money);
            var level = component.Upgradable.CurrentLevelIndex;

            var result = component.CanUpgrade();
            Assert.True(result.IsOk());
            result.Execute(true);

            Assert.Equal(level + 1, component.Upgradable.CurrentLevelIndex);
            Assert.Equal(money - cost, player.Inventory.CountOf(ItemType.Money));
        }

        [Fact]
        public void SuitcaseOpenedGivesItsCardsIntoThePlayersStorages()
        {
            var player = NewPlayer();
            var suitcaseItems = player.Inventory.CountOf(ItemType.Suitcase);
            new SuitcaseAward(AwardType.MissionAward, SuitcaseType.CampaignMission, VehicleKind.LightWeight, 0).ApplyAward();

            var suitcase = player.Suitcases.Last();
            Assert.Equal(suitcaseItems + 1, player.Inventory.CountOf(ItemType.Suitcase));
            Assert.NotEmpty(suitcase.Cards.Value);

            var expected = Enum.GetValues(typeof(ItemType)).Cast<ItemType>().ToDictionary(t => t, t => player.Inventory.CountOf(t));
            var granted = player.CardsGranted;
            // The loop stops after the last card or as soon as applying another card is no longer
            // Ok. Only ItemsCard cards add to the expected item counts, while every applied card
            // adds its Count to the granted total.
            for (var i = 0; i < suitcase.CardCount && suitcase.CanApplyCard().CommandData.CommandStatus == CommandStatus.Ok; i++)
            {
                suitcase.SetSelectedCardIndex(i);
                var card = suitcase.SelectedCard;
                suitcase.CanApplyCard().Execute(true);
                granted += card.Count;
                var itemsCard = card as ItemsCard;
                if (itemsCard != null)
                    expected[itemsCard.ItemQuantity.ItemType] += itemsCard.ItemQuantity.Quantity;
            }

            // Only the free cards get applied. For example, 3 free of 5 cards gives 3 applied
            // cards.
            Assert.Equal(Math.Min(suitcase.FreeCardCount, suitcase.CardCount), suitcase.AppliedCards.Count);
            Assert.Equal(granted, player.CardsGranted);
            foreach (var pair in expected)
                Assert.Equal(pair.Value, player.Inventory.CountOf(pair.Key));
        }

        [Fact]
        public void ConversionMovesCrystalsToMoneyAtTheRulesRate()
        {
            var player = NewPlayer();
            var vehicle = player.Garage.VehiclesSaleInfos.First(v => !v.IsPurchased);
            var price = vehicle.CardPurchase.SpeindingItemCount();
            var rate = ConfigHelper.LastSuccessConfig.GlobalVariables.GemToCoinConversion;
            player.Inventory.Remove(ItemType.Money, player.Inventory.CountOf(ItemType.Money));
            player.Inventory.Remove(ItemType.Crystal, player.Inventory.CountOf(ItemType.Crystal));
            // This is a ceiling division, so the crystals cover the whole price. For example, a
            // price of 250 at a rate of 100 gives (250 + 99) / 100 = 3 crystals.
            var crystals = (price + rate - 1) / rate;
            player.Inventory.Add(ItemType.Crystal, crystals);

            // The conversion wraps the vehicle's purchase command. The assertions below expect it
            // to leave exactly the price in money and to use up every crystal.
            var conversion = new ConversionCommand(vehicle.CardPurchase.GetPurchaseCommand(), ItemType.Money, ItemType.Crystal, rate, 1);
            Assert.True(conversion.CanExecute().IsOk());
            conversion.Execute();

            Assert.Equal(price, player.Inventory.CountOf(ItemType.Money));
            Assert.Equal(0, player.Inventory.CountOf(ItemType.Crystal));

            // A rule applies only in full: 1 crystal is too little for a rule that takes 2.
            player.Inventory.Add(ItemType.Crystal, 1);
            // This rule takes 2 crystals and gives 2 * rate money. With only 1 crystal held, Apply
            // must return false and leave the money as it was.
            var rule = new ConversionRule(new List<ItemQuantity> { new ItemQuantity(ItemType.Crystal, 2) },
                new List<ItemQuantity> { new ItemQuantity(ItemType.Money, 2 * rate) });
            Assert.False(rule.Apply(player.Inventory));
            Assert.Equal(price, player.Inventory.CountOf(ItemType.Money));
        }

        [Fact]
        public void FinishedMissionGivesItsAwardAndAdvancesThePack()
        {
            var player = NewPlayer();
            var pack = player.Campaign.MissionPacks.First();
            // The cast gives access to CanStart, CanFinish and the state flags asserted below.
            var mission = (AbstractMission) pack.FirstAvailableMission();
            var passed = player.MissionsPassed;

            var start = mission.CanStart();
            Assert.True(start.IsOk());
            start.Execute(true);
            Assert.True(mission.IsActive);
            var finish = mission.CanFinish();
            Assert.True(finish.IsOk());
            finish.Execute(true);

            Assert.True(mission.IsFinished);
            Assert.Equal(passed + 1, player.MissionsPassed);
            // Finishing the mission moves the pack on, so its first available mission is now a
            // different one.
            Assert.NotSame(mission, pack.FirstAvailableMission());
            Assert.Contains(player.Awards, a => a is SuitcaseAward);

            // The garage gives the queued awards.
            var money = player.Inventory.CountOf(ItemType.Money);
            var experience = player.Inventory.CountOf(ItemType.Experience);
            // The awards are copied to a list first, because RemoveAward changes player.Awards
            // while the loop runs.
            foreach (var award in player.Awards.ToList())
            {
                award.ApplyAward();
                player.RemoveAward(award);
            }
            // Only an increase is asserted, not an exact amount.
            Assert.True(player.Inventory.CountOf(ItemType.Money) > money);
            Assert.True(player.Inventory.CountOf(ItemType.Experience) > experience);
        }
    }
}
