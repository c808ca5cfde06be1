using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.UGUI;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // The screen machine as UGUIRoot joins it: FsmHelper builds it in Awake and every frame
    // advances it; the game's own start leads a returning player from the splash to the garage.
    public class FsmTests
    {
        private static UGUIRoot _root;
        private static bool _startedInSplash;

        static FsmTests()
        {
            GameStart.NewDataFolder("fsm");
            WorldContainer.LoadSettings();
        }

        private static void ReachGarage()
        {
            if (_root == null)
            {
                // The program's start: the boot scene loads UI_Manager, whose UGUIRoot builds the FSM before the player loads.
                GameStart.Boot();
                _root = UGUIRoot.Instance;
                _startedInSplash = FsmHelper.FsmInfo.SplashScreenState.IsActive;
                GameStart.ToGarage();
            }
            else
                GameStart.WaitForGarage();
            GameStart.CloseGarageDialogs();
        }

        [Fact]
        public void SplashReachesGarage()
        {
            ReachGarage();

            Assert.True(_startedInSplash);
            Assert.True(FsmHelper.FsmInfo.MenuState.IsActive);
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);
            Assert.Same(_root.GetWindowByType(UGUIRoot.WindowType.GarageMenu), _root.CurrentShownWindow);
        }

        [Fact]
        public void ControlEventsMoveToTheWiredStates()
        {
            ReachGarage();

            Send(new CarsButtonClickEvent());
            Assert.True(FsmHelper.FsmInfo.CarsWindowState.IsActive);
            Send(new StoreButtonClickEvent(StoreViewState.Money));
            Assert.True(FsmHelper.FsmInfo.StoreWindowState.IsActive);
            Send(new BackButtonClickEvent());
            Assert.True(FsmHelper.FsmInfo.CarsWindowState.IsActive);
            Send(new BackButtonClickEvent());
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);

            Send(new ShowConfirmApplicationQuitDialogControlEvent());
            Assert.IsType<ConfirmApplicationQuitDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Assert.True(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState.IsActive);
            Send(new CloseDialogControlEvent(DialogType.ConfirmApplicationQuit));
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        [Fact]
        public void TutorialStartsOnlyWhenItsConditionsHold()
        {
            ReachGarage();
            Player player = PlayerManager.Instance.Player;
            Tutorial cloud = new Tutorial(TutorialType.CloudTutorial);
            player.Tutorials[TutorialType.CloudTutorial] = cloud;

            // The cars tutorial's own condition fails; the cloud tutorial's garage condition fails
            // while a dialog is open.
            Send(new InTutorialControlEvent(new StartTutorialControlEvent(TutorialType.CarsTutorial)));
            Send(new ShowConfirmApplicationQuitDialogControlEvent());
            Send(new InTutorialControlEvent(new StartTutorialControlEvent(TutorialType.CloudTutorial)));
            Assert.Null(player.ActiveTutorial);
            Assert.False(cloud.IsInProgress);

            Send(new CloseDialogControlEvent(DialogType.ConfirmApplicationQuit));
            Send(new InTutorialControlEvent(new StartTutorialControlEvent(TutorialType.CloudTutorial)));
            Assert.Same(cloud, player.ActiveTutorial);
            Assert.IsType<CloudTutorialDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);

            // Skipping completes it and closes its dialog.
            Send(new CompleteTutorialControlEvent());
            Assert.True(cloud.IsCompleted);
            Assert.Null(player.ActiveTutorial);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }
    }
}
