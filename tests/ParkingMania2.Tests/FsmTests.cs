using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.UGUI;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // The screen machine UGUIRoot builds: the game's own start leads a returning player from the splash to the
    // garage; the back key goes back from the cars window, and in the garage it asks to quit (the dialog's close
    // button closes it).
    public class FsmTests
    {
        static FsmTests()
        {
            NewDataFolder("fsm");
        }

        private static void Back()
        {
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(30);
        }

        [Fact]
        public void SplashReachesGarageWhoseBackKeyAsksToQuit()
        {
            Boot();
            Assert.True(FsmHelper.FsmInfo.SplashScreenState.IsActive);
            ToGarage();
            Assert.Same(UGUIRoot.Instance.GetWindowByType(UGUIRoot.WindowType.GarageMenu), UGUIRoot.Instance.CurrentShownWindow);

            Assert.True(Host.Program.Click("_carsButton"));
            PlayerLoop.RunFrames(30);
            Back();
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);

            Back();
            Assert.IsType<ConfirmApplicationQuitDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Assert.True(Host.Program.Click("_closeButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }
    }
}
