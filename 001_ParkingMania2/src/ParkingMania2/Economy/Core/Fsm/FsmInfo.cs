/*
 * Bundles references to the game's state machines and their states into one struct, so code can
 * reach the main, window and dialog machines and named states such as loading, menu, garage and
 * mission views. Because it is a struct, copies point to the same machines and states, but
 * reassigning a field changes only that copy. Every field is public, and a field that is never set
 * stays null.
 */
using ParkingMania2.Economy.Core.Fsm;

namespace ParkingMania2.Economy.Core.Fsm
{
    public struct FsmInfo
    {
        /// <summary>
        /// The top-level and window machines; the dialog machines for garage, game, tutorial and
        /// skip-tutorial dialogs follow.
        /// </summary>
        public IFiniteStateMachine MainFsm;
        public IFiniteStateMachine WindowFsm;

        public IFiniteStateMachine GarageDialogFsm;
        public IFiniteStateMachine GameDialogFsm;
        public IFiniteStateMachine GameTutorialDialogFsm;
        public IFiniteStateMachine SkipTutorialDialogFsm;
        public IState LoadingState;
        public IState MenuState;
        public IState GameState;
        public IState EmptyState;
        public IState SplashScreenState;
        public IState InGameState;
        public IState GamePauseState;
        public IState InGamePauseState;

        //Cars
        public IState CarsWindowState;
        /// <summary>
        /// Typed as the concrete state class rather than IState, so callers can reach its own
        /// members.
        /// </summary>
        public ConfirmVehiclePurchaseDialogState CarsConfirmVehiclePurchaseDialogState;

        //Garage
        public IState GarageWindowState;
        /// <summary>
        /// This one also uses a concrete type, while the garage view states below are plain IState.
        /// </summary>
        public GarageUpgradesWindowState GarageUpgradesWindowState;
        public IState GarageNoneViewState;
        public IState GarageUpgradesViewState;
        public IState GarageFastUpgradesViewState;
        public IState GarageCategoriesViewState;
        public IState GarageSkinsViewState;

        //Store
        public IState StoreWindowState;

        /// <summary>
        /// Empty states for the pause, game and garage dialogs.
        /// </summary>
        public IState GamePauseDialogEmptyState;
        public IState GameDialogEmptyState;
        public IState GarageDialogEmptyState;
        public IState VehicleBrokenDialogState;

        //Mission
        public MissionState MissionState;
        /// <summary>
        /// This field and MissionState above both use concrete types.
        /// </summary>
        public SelectedMissionState SelectedMissionState;

        //Load compare
        public IState CompareSaveDialogState;
        /// <summary>
        /// A second compare-save state, kept apart from the one above.
        /// </summary>
        public IState CompareSaveDialogStateLogoMenu;

        public IState CharacterDialogState;
        public IState MissionMenuTooltipDialogState;
        public IState GoToGarageUpgradesDialogState;
    }

}
