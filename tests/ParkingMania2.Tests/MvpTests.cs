using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // A window's view made through ViewFactory for the player binds its presenter, shows the
    // model's values and passes a button's click on to the model.
    public class MvpTests
    {
        static MvpTests()
        {
            GameStart.NewDataFolder("mvp");
            // The program's start (Host/Program.cs): its UI_Manager scene's world container holds the cars.
            GameStart.Boot();
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void MoneyChangeReachesTopPanelText()
        {
            var player = PlayerManager.Instance.Player;
            var topPanel = ViewFactory.GetOrCreateView<IEntity, IPlayerTopPanelView>(player);
            Assert.True(topPanel.IsInitialized);

            var moneyBar = ViewFactory.GetView<IEntity, IPlayerMoneyBarView>(player).ToAbstractView();
            Assert.Same(topPanel.ToAbstractView().transform, moneyBar.transform.parent.parent);

            player.Inventory.Add(ItemType.Money, 1234);
            PlayerLoop.RunFrames(200);

            var label = moneyBar.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == "_currentValueLabel");
            Assert.Equal(player.Inventory.CountOf(ItemType.Money).ToString(), label.text);
        }
    }
}
