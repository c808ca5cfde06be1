using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Dialogs.TutorialDialog;
using ParkingMania2.LocalizationSystem.Components;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // A player new to the tutorials reaches the garage (as in FsmTests, but with the tutorials on): the tutorial
    // dialogs the FSM shows are views bound to their presenters, and their buttons drive the tutorial.
    public class TutorialDialogTests
    {
        static TutorialDialogTests()
        {
            GameStart.NewDataFolder("tutorial");
            GameStart.Boot();
            GameStart.ToGarage(tutorialsDone: false);
        }

        private static T ShownView<T>() where T : AbstractDialogView
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Single(v => !v.IsViewDestroyed);
        }

        [Fact]
        public void SkipEndsTheTutorialAndNextMovesItOn()
        {
            Player player = PlayerManager.Instance.Player;

            // The garage starts the cloud tutorial by itself and offers to skip it.
            Tutorial cloud = player.Tutorials[TutorialType.CloudTutorial];
            Assert.Same(cloud, player.ActiveTutorial);
            SkipTutorialDialogView skipView = ShownView<SkipTutorialDialogView>();
            Assert.True(skipView.IsInitialized);

            // With the selected car broken, skipping ends the cloud tutorial, and the garage starts the repair tutorial
            // with its first message; Next on its only page closes it, which moves the tutorial on to its next step.
            player.Garage.SelectedVehicleInfo.SetHealth(0f);
            Click(skipView, "_completeTutorialButton", 3);
            Assert.True(cloud.IsCompleted);
            Assert.True(skipView.IsViewDestroyed);
            Tutorial repair = player.Tutorials[TutorialType.RepairTutorial];
            Assert.Same(repair, player.ActiveTutorial);
            MessageTutorialDialogView messageView = ShownView<MessageTutorialDialogView>();
            Assert.True(messageView.IsInitialized);
            Assert.Equal("&prefabs.dialogs.messageTutorialDialogView.RepairTutorial_1&",
                messageView.GetComponentInChildren<LocalizedText>(true).SourceString);
            Click(messageView, "_nextButton", 3);
            Assert.True(messageView.IsViewDestroyed);
            Assert.True(repair.IsInProgress);
            Assert.False(repair.IsCompleted);
        }
    }
}
