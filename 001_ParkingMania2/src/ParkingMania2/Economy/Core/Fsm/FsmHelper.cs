/*
 * Builds the game's whole tree of nested finite state machines. A listener machine at the root
 * holds a tutorial layer, which wraps one main flow machine of splash, menu, loading, fade, empty
 * and game states. Each of those wraps window, view and dialog machines, down to tutorial and
 * skip-tutorial dialogs. Every factory creates an AbstractFiniteStateMachine, adds states (each
 * optionally given a child machine), wires transitions, sets the start state and returns the
 * machine. Along the way the factories write machines and states into the shared static FsmInfo,
 * and some later factories read entries that earlier ones must already have written, so call order
 * matters.
 */
using System.Linq;
using ParkingMania2.Economy.Core.Fsm.DialogFSM;
using ParkingMania2.Economy.Core.Fsm.Tutorial;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events.Events;
using ParkingMania2.GameEventSystem.Events;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Apart from FsmInfo, nothing is kept between calls. Each Create method returns a freshly
    /// constructed machine, so calling one twice yields two separate graphs. The exceptions are the
    /// children a method reads out of FsmInfo: those are shared by every graph built afterwards.
    /// </summary>
    public static class FsmHelper
    {
        /// <summary>
        /// Registry filled in while the machines are built: the factories write the main machine,
        /// key states and selected dialog machines into it. Some entries are read by other
        /// factories during the build: InGameState, GamePauseState and GarageWindowState in
        /// CreateMainFsm, SkipTutorialDialogFsm in CreateTutorialDialogFsm, and GarageDialogFsm in
        /// CreateGarageUpgradesViewFsm. Each must be written before it is read. Where a factory
        /// runs more than once, the entry keeps the value from the last run.
        /// </summary>
        public static FsmInfo FsmInfo;

        /// <summary>
        /// Entry point for the whole tree. The root is a ParkingManiaEventListenerFsm holding a
        /// single State whose child is the tutorial-layer machine from CreateGameFsm. No
        /// transitions are added to the root, so it only hosts that one state; every change of
        /// screen or tutorial step happens in the machines below it.
        /// </summary>
        public static IFiniteStateMachine CreateParkingManiaFsm()
        {
            ParkingManiaEventListenerFsm fsm = new ParkingManiaEventListenerFsm();
            IState initialState;
            fsm.AddState(initialState = new State(false, CreateGameFsm()));

            fsm.SetCurrentState(initialState);
            return fsm;
        }

        /// <summary>
        /// Builds the tutorial layer above the main flow. Its idle state, noneTutorialState, wraps
        /// the main flow machine, and every tutorial state added by the Add...TutorialStates calls
        /// wraps that same mainFsm instance. The game flow underneath is therefore one object
        /// whichever tutorial step is current. Each tutorial is entered from noneTutorialState by
        /// its start transitions and leads back to it through completion or forced-completion
        /// transitions. The machine starts in noneTutorialState.
        /// </summary>
        public static IFiniteStateMachine CreateGameFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState noneTutorialState;
            // CreateMainFsm is called once and its result reused for every state below. A second
            // call would build a separate main flow and overwrite the FsmInfo entries it writes
            // (MainFsm, LoadingState, MenuState, GameState, EmptyState).
            IFiniteStateMachine mainFsm = CreateMainFsm();
            fsm.AddState(noneTutorialState = new State(false, mainFsm));

            // Eleven tutorials are added, each with its own new state objects. Besides mainFsm
            // they share only noneTutorialState, which gains several outgoing start transitions
            // from them. The call order here fixes only the order in which states and transitions
            // are added.
            AddCarsTutorialStates(fsm, mainFsm, noneTutorialState);
            AddVehicleComponentLevelUpTutorialStates(fsm, mainFsm, noneTutorialState);
            AddVehicleLevelUpTutorialStates(fsm, mainFsm, noneTutorialState);
            AddRepairTutorialStates(fsm, mainFsm, noneTutorialState);
            AddCustomizeColorTutorialStates(fsm, mainFsm, noneTutorialState);
            AddCustomizeUpgradeTutorialStates(fsm, mainFsm, noneTutorialState);
            AddCloudTutorialStates(fsm, mainFsm, noneTutorialState);
            AddMapTutorialStates(fsm, mainFsm, noneTutorialState);
            AddBuyVehicleTutorialStates(fsm, mainFsm, noneTutorialState);
            AddUpgradeVehicleTutorialStates(fsm, mainFsm, noneTutorialState);
            AddVehicleBrokenTutorialStates(fsm, mainFsm, noneTutorialState);
            fsm.SetCurrentState(noneTutorialState);
            return fsm;
        }
        
        /// <summary>
        /// Ten-step chain for TutorialType.CarsTutorial. The loop links step i to step i+1, giving
        /// nine forward links, and every step also gets a ForceCompleteTutorialTranstion back to
        /// noneTutorialState. Only the final step, the missions button click, gets the
        /// CompleteTutorialTranstion.
        /// </summary>
        private static void AddCarsTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[10];

            // The integer arguments rise along the chain, 1 to 5, across the mission tooltip fade,
            // the three menu messages and the missions button notification fade. The click,
            // push-event and select states take no such number.
            fsm.AddState(tutorialStates[0] = new MissionTooltipFadeTutorialState(TutorialType.CarsTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new MenuTutorialState(TutorialType.CarsTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new GarageButtonClickTutorialState(TutorialType.CarsTutorial, mainFsm, false));
            // This step is typed with FadeInControlEvent, the same event type that completes every
            // fade transition in the main flow and menu window machines.
            fsm.AddState(tutorialStates[3] = new PushEventTutorialState<FadeInControlEvent>(TutorialType.CarsTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[4] = new MenuTutorialState(TutorialType.CarsTutorial, 3, mainFsm, false));
            fsm.AddState(tutorialStates[5] = new CarsButtonClickTutorialState(TutorialType.CarsTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[6] = new MenuTutorialState(TutorialType.CarsTutorial, 4, mainFsm, false));
            // The selector lambda casts the tutorial it receives to CarsTutorial and reads
            // TutorialSelectVehicle. Given a tutorial object of another type, the cast throws
            // InvalidCastException. The TutorialType argument and the cast target therefore have
            // to be changed together.
            fsm.AddState(tutorialStates[7] = new SelectVehicleTutorialState(TutorialType.CarsTutorial, (tutorial => ((CarsTutorial) tutorial).TutorialSelectVehicle), mainFsm, false));
            fsm.AddState(tutorialStates[8] = new MissionsButtonNotificationFadeTutorialState(TutorialType.CarsTutorial, 5, mainFsm, false));
            fsm.AddState(tutorialStates[9] = new MissionsButtonClickTutorialState(TutorialType.CarsTutorial, mainFsm, false));
         
            // For 10 states the loop runs i = 0..8 and adds links 0→1 through 8→9. The bound
            // Length - 1 keeps i + 1 inside the array and leaves the last state without a forward
            // link.
            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i+1]));
            }
         
            // One forced exit per step, so the tutorial can be left from any of the ten states and
            // not only from the last.
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }

            // Two entry points. StartGamePauseMissionTooltipTutorialTransition enters at step 0.
            // StartGarageNoneTutorialTransition enters at step 4, the third menu message, so a
            // start taken that way skips steps 0 to 3 entirely.
            fsm.AddTransition(new StartGamePauseMissionTooltipTutorialTransition(noneTutorialState, tutorialStates[0]));
            fsm.AddTransition(new StartGarageNoneTutorialTransition(noneTutorialState, tutorialStates[4]));
            // Last() comes from System.Linq, the namespace imported at the top; for this array it
            // returns tutorialStates[9].
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// Six-step chain for VehicleComponentLevelUpTutorial, built like the Cars chain: five
        /// forward links, a forced exit from each of the six steps, and completion only from the
        /// final level-up button click step.
        /// </summary>
        private static void AddVehicleComponentLevelUpTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[6];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.VehicleComponentLevelUpTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new UpgradeButtonClickTutorialState(TutorialType.VehicleComponentLevelUpTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new MenuTutorialState(TutorialType.VehicleComponentLevelUpTutorial, 2, mainFsm, false));
            // The selector casts to VehicleComponentLevelUpTutorial and takes its
            // TutorialSelectVehicleComponent. The VehicleLevelUp and UpgradeVehicle chains use the
            // same SelectVehicleComponentTutorialState type with their own casts.
            fsm.AddState(tutorialStates[3] = new SelectVehicleComponentTutorialState(TutorialType.VehicleComponentLevelUpTutorial, (tutorial => ((VehicleComponentLevelUpTutorial)tutorial).TutorialSelectVehicleComponent), mainFsm, false));
            fsm.AddState(tutorialStates[4] = new VehicleComponentLevelFadeTutorialState(TutorialType.VehicleComponentLevelUpTutorial, 3, mainFsm, false));
            fsm.AddState(tutorialStates[5] = new VehicleComponentLevelUpButtonClickTutorialState(TutorialType.VehicleComponentLevelUpTutorial, mainFsm, false));
            
            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            // The only start transition lands on step 2, the second menu message. Runs started
            // this way begin at the component selection and go through the fade and level-up
            // click.
            fsm.AddTransition(new StartGarageUpgradeTutorialTransition(noneTutorialState, tutorialStates[2]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// Three-step chain for RepairTutorial: a menu message, the speed-up-repair button click,
        /// then a second menu message. It has two forward links, a forced exit from each step, and
        /// completion from step 2.
        /// </summary>
        private static void AddRepairTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[3];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.RepairTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new SpeedUpRepairButtonClickTutorialState(TutorialType.RepairTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new MenuTutorialState(TutorialType.RepairTutorial, 2, mainFsm, false));

            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            // StartGarageNoneTutorialTransition also serves as the Cars tutorial's mid-chain entry
            // and the Cloud tutorial's entry. noneTutorialState therefore has three transitions of
            // this type, leading to three different targets, and nothing in this method chooses
            // among them.
            fsm.AddTransition(new StartGarageNoneTutorialTransition(noneTutorialState, tutorialStates[0]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// Five-step chain for CustomizeColorTutorial. Both selector lambdas start from the
        /// tutorial's SelectVehicleUpgradeColor. Step 3 reads that colour's
        /// VehicleSkin.UpgradeCategory and step 4 takes the colour itself, so the category picked
        /// at step 3 is derived from the same colour picked at step 4.
        /// </summary>
        private static void AddCustomizeColorTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[5];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.CustomizeColorTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new CustomizeButtonClickTutorialState(TutorialType.CustomizeColorTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new MenuTutorialState(TutorialType.CustomizeColorTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[3] = new SelectVehicleUpgradeCategoryTutorialState(TutorialType.CustomizeColorTutorial, (tutorial => ((CustomizeColorTutorial)tutorial).SelectVehicleUpgradeColor.VehicleSkin.UpgradeCategory), mainFsm, false));
            fsm.AddState(tutorialStates[4] = new SelectVehicleUpgradeColorTutorialState(TutorialType.CustomizeColorTutorial, (tutorial => ((CustomizeColorTutorial)tutorial).SelectVehicleUpgradeColor), mainFsm, false));
          
            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
         
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            // Entered at step 2 through StartGarageUpgradeCategoryTutorialTransition, the same
            // transition type that starts the CustomizeUpgrade tutorial, also at its step 2.
            fsm.AddTransition(new StartGarageUpgradeCategoryTutorialTransition(noneTutorialState, tutorialStates[2]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }
        
        /// <summary>
        /// Same shape as the colour chain, for CustomizeUpgradeTutorial. Step 3 selects
        /// SelectVehicleUpgrade.UpgradeCategory and step 4 enables SelectVehicleUpgrade itself,
        /// both read from the same tutorial field, so category and upgrade always match.
        /// </summary>
        private static void AddCustomizeUpgradeTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[5];
         
            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.CustomizeUpgradeTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new CustomizeButtonClickTutorialState(TutorialType.CustomizeUpgradeTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new MenuTutorialState(TutorialType.CustomizeUpgradeTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[3] = new SelectVehicleUpgradeCategoryTutorialState(TutorialType.CustomizeUpgradeTutorial, (tutorial => ((CustomizeUpgradeTutorial)tutorial).SelectVehicleUpgrade.UpgradeCategory), mainFsm, false));
            fsm.AddState(tutorialStates[4] = new EnableVehicleUpgradeTutorialState(TutorialType.CustomizeUpgradeTutorial, (tutorial => ((CustomizeUpgradeTutorial)tutorial).SelectVehicleUpgrade), mainFsm, false));
         
            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
         
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            fsm.AddTransition(new StartGarageUpgradeCategoryTutorialTransition(noneTutorialState, tutorialStates[2]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// CloudTutorial has a single state. There are no forward links, and the loop adds just one
        /// forced exit. Entry and completion both attach to that one state, making the tutorial a
        /// one-step round trip from noneTutorialState.
        /// </summary>
        private static void AddCloudTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[1];
            fsm.AddState(tutorialStates[0] = new CloudTutorialState(TutorialType.CloudTutorial, mainFsm, false));
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            fsm.AddTransition(new StartGarageNoneTutorialTransition(noneTutorialState, tutorialStates[0]));
            // With an array of length 1, Last() is tutorialStates[0], the same state the entry
            // above targets.
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// Three-step chain for MapTutorial: a menu message, a mission-pack selection, then the
        /// vehicle sale info panel fade. Its entry uses StartGamePauseTutorialTransition, the same
        /// type that starts the BuyVehicle tutorial at its step 0.
        /// </summary>
        private static void AddMapTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[3];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.MapTutorial, 1, mainFsm, false));
            // The selector casts to MapTutorial and takes SelectMissionPack. The BuyVehicle chain
            // uses the same state type with a cast to BuyVehicleTutorial.
            fsm.AddState(tutorialStates[1] = new SelectMissionPackTutorialState(TutorialType.MapTutorial, (tutorial => ((MapTutorial)tutorial).SelectMissionPack), mainFsm, false));
            fsm.AddState(tutorialStates[2] = new VehicleSaleInfoTopPanelFadeTutorialState(TutorialType.MapTutorial, 2, mainFsm, false));
         
            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
         
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
         
            fsm.AddTransition(new StartGamePauseTutorialTransition(noneTutorialState, tutorialStates[0]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// BuyVehicleTutorial branches instead of running straight through. From step 0,
        /// ConditionalTutorialTransition wrappers route on the tutorial's BuyVehicleSaleInfo: null
        /// leads to step 1, and step 1 then completes. A non-null value leads to step 2, which
        /// continues to step 3 only if TutorialAwardSuitcase is non-null and otherwise completes.
        /// Steps 3, 4 and 5 then run in line, and step 5 completes.
        /// </summary>
        private static void AddBuyVehicleTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[6];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.BuyVehicleTutorial, 1, mainFsm, false));
            // Steps 1 and 2 are constructed with identical arguments. They differ only in the
            // transitions that leave them, which is what makes step 1 the short path with no sale.
            fsm.AddState(tutorialStates[1] = new SelectMissionPackTutorialState(TutorialType.BuyVehicleTutorial, (tutorial => ((BuyVehicleTutorial) tutorial).SelectMissionPack), mainFsm, false));
            fsm.AddState(tutorialStates[2] = new SelectMissionPackTutorialState(TutorialType.BuyVehicleTutorial, (tutorial => ((BuyVehicleTutorial) tutorial).SelectMissionPack), mainFsm, false));
            fsm.AddState(tutorialStates[3] = new BeforeAwardMenuTutorialState(TutorialType.BuyVehicleTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[4] = new SuitcaseTutorialState(TutorialType.BuyVehicleTutorial, (tutorial => ((BuyVehicleTutorial)tutorial).TutorialAwardSuitcase), mainFsm, false));
            // This selector dereferences BuyVehicleSaleInfo to read CardPurchase. The step-0
            // branch sends tutorials with a null BuyVehicleSaleInfo to step 1, away from this
            // step. The second entry point at step 3 bypasses that branch.
            fsm.AddState(tutorialStates[5] = new ConfirmBuyVehicleButtonClickTutorialState(TutorialType.BuyVehicleTutorial, (tutorial => ((BuyVehicleTutorial) tutorial).BuyVehicleSaleInfo.CardPurchase), mainFsm, false));

            // The two conditions test the same field for null and non-null, so for a given
            // tutorial object exactly one of them holds when checked. For example, a tutorial with
            // BuyVehicleSaleInfo set fails the first check and passes the second, moving from step
            // 0 to step 2.
            fsm.AddTransition(new ConditionalTutorialTransition(new TutorialTransition(tutorialStates[0], tutorialStates[1]), TutorialType.BuyVehicleTutorial,
               (tutorial => ((BuyVehicleTutorial) tutorial).BuyVehicleSaleInfo == null)));
         
            fsm.AddTransition(new ConditionalTutorialTransition(new TutorialTransition(tutorialStates[0], tutorialStates[2]), TutorialType.BuyVehicleTutorial,
               (tutorial => ((BuyVehicleTutorial) tutorial).BuyVehicleSaleInfo != null)));
         
            fsm.AddTransition(new ConditionalTutorialTransition(new TutorialTransition(tutorialStates[2], tutorialStates[3]), TutorialType.BuyVehicleTutorial,
               (tutorial => ((BuyVehicleTutorial) tutorial).TutorialAwardSuitcase != null)));
         
            fsm.AddTransition(new TutorialTransition(tutorialStates[3], tutorialStates[4]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[4], tutorialStates[5]));
         
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            fsm.AddTransition(new StartGamePauseTutorialTransition(noneTutorialState, tutorialStates[0]));
            // Second entry point: StartCarsBuyVehicleTutorialTransition drops straight into step
            // 3, skipping the menu message and mission-pack steps.
            fsm.AddTransition(new StartCarsBuyVehicleTutorialTransition(noneTutorialState, tutorialStates[3]));
            // Completion is wired from three places: step 1 unconditionally, step 2 only when
            // TutorialAwardSuitcase is null (the mirror of the 2→3 condition), and the final step
            // 5.
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates[1], noneTutorialState));
         
            fsm.AddTransition(new ConditionalTutorialTransition(new CompleteTutorialTranstion(tutorialStates[2], noneTutorialState), TutorialType.BuyVehicleTutorial,
                  (tutorial => ((BuyVehicleTutorial) tutorial).TutorialAwardSuitcase == null)));
         
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates[5], noneTutorialState));
        }

        /// <summary>
        /// Fifteen-step tutorial for UpgradeVehicleTutorial with two forks. Steps 0 to 7 run in
        /// line. At step 7, a non-null TutorialAwardSuitcase continues to step 8 and a null one
        /// completes. Steps 8 to 11 run in line, and step 11 then forks by event type:
        /// WaitTutorialControlEvent leads 11→12→13, ending at 13, while
        /// ShowConfirmStartMissionDialogControlEvent leads 11→14, ending there.
        /// </summary>
        private static void AddUpgradeVehicleTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[15];

            fsm.AddState(tutorialStates[0] = new VehicleLevelRequirementFadeTutorialState(TutorialType.UpgradeVehicleTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new MapGoToUpgradesButtonClickTutorialState(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            // Steps 2 and 3 push GarageUpgradesButtonClickEvent and FadeInControlEvent. These are
            // the event types the menu window machine uses to go from the game pause window,
            // through its fade state, to the garage upgrades window.
            fsm.AddState(tutorialStates[2] = new PushEventTutorialState<GarageUpgradesButtonClickEvent>(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[3] = new PushEventTutorialState<FadeInControlEvent>(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[4] = new MenuTutorialState(TutorialType.UpgradeVehicleTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[5] = new SelectVehicleComponentTutorialState(TutorialType.UpgradeVehicleTutorial, (tutorial => ((UpgradeVehicleTutorial)tutorial).TutorialSelectVehicleComponent), mainFsm, false));
            fsm.AddState(tutorialStates[6] = new VehicleComponentLevelUpButtonClickTutorialState(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[7] = new VehicleLevelBarUpgradeFadeTutorialState(TutorialType.UpgradeVehicleTutorial, 3, mainFsm, false));
            fsm.AddState(tutorialStates[8] = new BeforeAwardMenuTutorialState(TutorialType.UpgradeVehicleTutorial, 4, mainFsm, false));
            fsm.AddState(tutorialStates[9] = new SuitcaseTutorialState(TutorialType.UpgradeVehicleTutorial, (tutorial => ((UpgradeVehicleTutorial)tutorial).TutorialAwardSuitcase), mainFsm, false));
            fsm.AddState(tutorialStates[10] = new ConfirmCategoryUpgradeButtonClickTutorialState(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            // Step 11 is the one tutorial state here that takes a float argument (3f). It is typed
            // with ShowConfirmStartMissionDialogControlEvent, the same event that labels its 11→14
            // exit.
            fsm.AddState(tutorialStates[11] = new WaitEventTutorialState<ShowConfirmStartMissionDialogControlEvent>(TutorialType.UpgradeVehicleTutorial, 3f, mainFsm, false));
            fsm.AddState(tutorialStates[12] = new CloseCategoryUpgradeButtonClickTutorialState(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[13] = new BackButtonClickTutorialState(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[14] = new ConfirmStartMissionButtonClickTutorialState(TutorialType.UpgradeVehicleTutorial, mainFsm, false));
         
            // The links are written out one by one instead of in a loop because the chain is not
            // contiguous: 7→8 is conditional, step 11 has two typed exits, and there is no 13→14
            // link.
            fsm.AddTransition(new TutorialTransition(tutorialStates[0], tutorialStates[1]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[1], tutorialStates[2]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[2], tutorialStates[3]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[3], tutorialStates[4]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[4], tutorialStates[5]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[5], tutorialStates[6]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[6], tutorialStates[7]));

            fsm.AddTransition(new ConditionalTutorialTransition(new TutorialTransition(tutorialStates[7], tutorialStates[8]), TutorialType.UpgradeVehicleTutorial,
               (tutorial => ((UpgradeVehicleTutorial)tutorial).TutorialAwardSuitcase != null)));
         
            fsm.AddTransition(new TutorialTransition(tutorialStates[8], tutorialStates[9]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[9], tutorialStates[10]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[10], tutorialStates[11]));
            // These two are the only generic TutorialTransition forms in FsmHelper; each is typed
            // with the event that takes its exit from step 11. Step 12 is reached only through the
            // first, and step 14 only through the second.
            fsm.AddTransition(new TutorialTransition<WaitTutorialControlEvent>(tutorialStates[11], tutorialStates[12]));
            fsm.AddTransition(new TutorialTransition(tutorialStates[12], tutorialStates[13]));
            fsm.AddTransition(new TutorialTransition<ShowConfirmStartMissionDialogControlEvent>(tutorialStates[11], tutorialStates[14]));
         
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            // Sole entry: StartGamePauseConfirmGoToUpgradesTutorialTransition starts the tutorial
            // at step 0.
            fsm.AddTransition(new StartGamePauseConfirmGoToUpgradesTutorialTransition(noneTutorialState, tutorialStates[0]));
         
            // Mirror of the 7→8 condition: with a null TutorialAwardSuitcase the tutorial
            // completes at step 7 instead of reaching the suitcase steps.
            fsm.AddTransition(new ConditionalTutorialTransition(new CompleteTutorialTranstion(tutorialStates[7], noneTutorialState), TutorialType.UpgradeVehicleTutorial,
               (tutorial => ((UpgradeVehicleTutorial)tutorial).TutorialAwardSuitcase == null)));
         
            // Both fork ends complete the tutorial, step 13 on the wait path and step 14 on the
            // start-mission path.
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates[13], noneTutorialState));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates[14], noneTutorialState));
        }
        
        /// <summary>
        /// Six-step chain for VehicleLevelUpTutorial. It has the same state types and order as the
        /// component level-up chain, except that step 4 is a VehicleLevelFadeTutorialState instead
        /// of a VehicleComponentLevelFadeTutorialState.
        /// </summary>
        private static void AddVehicleLevelUpTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[6];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.VehicleLevelUpTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new UpgradeButtonClickTutorialState(TutorialType.VehicleLevelUpTutorial, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new MenuTutorialState(TutorialType.VehicleLevelUpTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[3] = new SelectVehicleComponentTutorialState(TutorialType.VehicleLevelUpTutorial, (tutorial => ((VehicleLevelUpTutorial)tutorial).TutorialSelectVehicleComponent), mainFsm, false));
            fsm.AddState(tutorialStates[4] = new VehicleLevelFadeTutorialState(TutorialType.VehicleLevelUpTutorial, 3, mainFsm, false));
            fsm.AddState(tutorialStates[5] = new VehicleComponentLevelUpButtonClickTutorialState(TutorialType.VehicleLevelUpTutorial, mainFsm, false));
            
            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
         
            // Like the component level-up chain, this one is entered at step 2 by
            // StartGarageUpgradeTutorialTransition, so noneTutorialState has two transitions of
            // that type, one into each chain.
            fsm.AddTransition(new StartGarageUpgradeTutorialTransition(noneTutorialState, tutorialStates[2]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// Five-step chain for VehicleBrokenTutorial. It is the one tutorial that gives every step
        /// a ResetTutorialTranstion back to noneTutorialState in addition to the forced exit. Each
        /// step thus has two separate ways back to the idle state besides its forward link.
        /// </summary>
        private static void AddVehicleBrokenTutorialStates(AbstractFiniteStateMachine fsm, IFiniteStateMachine mainFsm, IState noneTutorialState)
        {
            TutorialState[] tutorialStates = new TutorialState[5];

            fsm.AddState(tutorialStates[0] = new MenuTutorialState(TutorialType.VehicleBrokenTutorial, 1, mainFsm, false));
            fsm.AddState(tutorialStates[1] = new VehicleBrokenRepairItemStorageFadeTutorialState(TutorialType.VehicleBrokenTutorial, 2, mainFsm, false));
            fsm.AddState(tutorialStates[2] = new SelectRepairCardTutorialState(TutorialType.VehicleBrokenTutorial, (tutorial => ((VehicleBrokenTutorial)tutorial).TutorialSelectRepairCard), mainFsm, false));
            fsm.AddState(tutorialStates[3] = new MenuTutorialState(TutorialType.VehicleBrokenTutorial, 3, mainFsm, false));
            fsm.AddState(tutorialStates[4] = new ContinueVehicleBrokenDialogButtonClickTutorialState(TutorialType.VehicleBrokenTutorial, mainFsm, false));

            for (int i = 0; i < tutorialStates.Length - 1; i++)
            {
                fsm.AddTransition(new TutorialTransition(tutorialStates[i], tutorialStates[i + 1]));
            }
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ForceCompleteTutorialTranstion(tutorialState, noneTutorialState));
            }
            foreach (TutorialState tutorialState in tutorialStates)
            {
                fsm.AddTransition(new ResetTutorialTranstion(tutorialState, noneTutorialState));
            }

            // Entry is StartGameVehicleBrokenTutorialTransition, a transition type no other
            // tutorial uses.
            fsm.AddTransition(new StartGameVehicleBrokenTutorialTransition(noneTutorialState, tutorialStates[0]));
            fsm.AddTransition(new CompleteTutorialTranstion(tutorialStates.Last(), noneTutorialState));
        }

        /// <summary>
        /// Builds the main flow: splash, menu, loading, game, two fade states and an empty window
        /// state, each with its own window machine. Scene changes are chains in which each
        /// CompositeTransition holds one step plus the ControlTransition carrying the rest. A
        /// typical chain leaves its source into loading, unloads unused assets on a UILoadEndEvent
        /// into the empty state, moves to the post-loading fade on the next UILoadEndEvent, and
        /// reaches the destination on FadeInControlEvent. Each link needs a reference to the next,
        /// so every chain is declared from its last link backwards.
        /// </summary>
        private static IFiniteStateMachine CreateMainFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState splashState;
            IState menuState;
            IState loadingState;
            GameFsmState gameState;
            IState postLoadingFadeState;
            IState preLoadingFadeState;
            IState emptyState;
            // The order of these child factories matters. CreateMenuWindowsFsm stores
            // FsmInfo.SkipTutorialDialogFsm, which CreateGameWindowsFsm's dialog machines read
            // through CreateTutorialDialogFsm. The two factories also store the FsmInfo states
            // that the SetStateTransition calls below read.
            fsm.AddState(splashState = new SplashScreenState(false, CreateSplashWindowsFsm()));
            fsm.AddState(menuState = new MenuState(true, CreateMenuWindowsFsm()));
            fsm.AddState(loadingState = new LoadingState(false, CreateLoadingWindowsFsm()));
            fsm.AddState(gameState = new GameFsmState(true, CreateGameWindowsFsm()));
            // The two FadeStates take their first two arguments in opposite order, 0 and 1 against
            // 1 and 0. The post-loading fade sits between the empty state and each destination,
            // and the pre-loading fade sits between the splash and loading.
            fsm.AddState(postLoadingFadeState = new FadeState(0f, 1f, 1f));
            fsm.AddState(preLoadingFadeState = new FadeState(1f, 0f, 1f));
            // emptyState holds the EmptyGameMenu window machine. In every load chain below it sits
            // between loading and the post-loading fade.
            fsm.AddState(emptyState = new WindowContainerState(false, CreateEmptyWindowsFsm()));

            // Published after all seven states exist. InGameState, GamePauseState and
            // GarageWindowState were already stored by the child factories during the AddState
            // calls above.
            FsmInfo.MainFsm = fsm;
            FsmInfo.LoadingState = loadingState;
            FsmInfo.MenuState = menuState;
            FsmInfo.GameState = gameState;
            FsmInfo.EmptyState = emptyState;
            
            // The flow starts at the splash, and the only transition out of it is the
            // FreerideButtonClickEvent chain below.
            fsm.SetCurrentState(splashState);

            // Freeride chain, read bottom-up. FreerideButtonClickEvent moves splash to the
            // pre-loading fade. FadeInControlEvent, through StartGameTransition, moves it to
            // loading. A UILoadEndEvent, through UnloadUnusedAssetsTransition, moves it to the
            // empty state, another UILoadEndEvent to the post-loading fade, and a final
            // FadeInControlEvent to the menu state, not the game state.
            IControlTransition freerideFadeTransition;
            fsm.AddTransition(freerideFadeTransition = new ControlTransition(new EmptyTransition<FadeInControlEvent>(postLoadingFadeState, menuState)));
            IControlTransition freerideLoadEndTransition;
            fsm.AddTransition(freerideLoadEndTransition = new ControlTransition(new CompositeTransition(new EmptyTransition<UILoadEndEvent>(emptyState, postLoadingFadeState), freerideFadeTransition)));
            IControlTransition freerideUnloadTransition;
            fsm.AddTransition(freerideUnloadTransition = new ControlTransition(new CompositeTransition(new UnloadUnusedAssetsTransition<UILoadEndEvent>(loadingState, emptyState), freerideLoadEndTransition)));
            IControlTransition freerideStartTransition;
            fsm.AddTransition(freerideStartTransition = new ControlTransition(new CompositeTransition(new StartGameTransition<FadeInControlEvent>(preLoadingFadeState, loadingState), freerideUnloadTransition)));
            // As with the first link of every chain here, this composite is added bare. Each later
            // link is also wrapped in a ControlTransition and added to the machine on its own.
            fsm.AddTransition(new CompositeTransition(new EmptyTransition<FreerideButtonClickEvent>(splashState, preLoadingFadeState), freerideStartTransition));

            // Mission chain: it ends in gameState through a PushEventTransition carrying a new
            // MissionStartedControlEvent. That is the event type CreateGameWindowFsm uses for its
            // empty-to-mission transition.
            IControlTransition missionFadeTransition;
            fsm.AddTransition(missionFadeTransition = new ControlTransition(new PushEventTransition<FadeInControlEvent>(postLoadingFadeState, gameState, new MissionStartedControlEvent())));
            IControlTransition missionLoadEndTransition;
            fsm.AddTransition(missionLoadEndTransition = new ControlTransition(new CompositeTransition(new EmptyTransition<UILoadEndEvent>(emptyState, postLoadingFadeState), missionFadeTransition)));
            IControlTransition missionUnloadTransition;
            fsm.AddTransition(missionUnloadTransition = new ControlTransition(new CompositeTransition(new UnloadUnusedAssetsTransition<UILoadEndEvent>(loadingState, emptyState), missionLoadEndTransition)));
            // Two starts share missionUnloadTransition and everything after it:
            // StartGameControlEvent through MenuToCampaignTransition, and
            // TeleportToMissionControlEvent through TeleportTransition. Both go from menu into
            // loading. RestartTransition from the game state joins the same chain further down.
            fsm.AddTransition(new CompositeTransition(new MenuToCampaignTransition<StartGameControlEvent>(menuState, loadingState), missionUnloadTransition));
            fsm.AddTransition(new CompositeTransition(new TeleportTransition<TeleportToMissionControlEvent>(menuState, loadingState), missionUnloadTransition));

            IControlTransition inGameFadeTransition;
            // The in-game chain ends in gameState via SetStateTransition with FsmInfo.InGameState.
            // The value is read here, while building, so CreateGameWindowsFsm must already have
            // stored it, which the gameState construction above ensures.
            fsm.AddTransition(inGameFadeTransition = new ControlTransition(new SetStateTransition<FadeInControlEvent>(postLoadingFadeState, gameState, FsmInfo.InGameState)));
            IControlTransition inGameLoadEndTransition;
            fsm.AddTransition(inGameLoadEndTransition = new ControlTransition(new CompositeTransition(new EmptyTransition<UILoadEndEvent>(emptyState, postLoadingFadeState), inGameFadeTransition)));
            IControlTransition inGameUnloadTransition;
            fsm.AddTransition(inGameUnloadTransition = new ControlTransition(new CompositeTransition(new UnloadUnusedAssetsTransition<UILoadEndEvent>(loadingState, emptyState), inGameLoadEndTransition)));
            // Only TeleportToPositionControlEvent from the menu starts the in-game chain. The same
            // event type in the game state drives MoveVehicleTransition, which stays in gameState
            // without passing through loading.
            fsm.AddTransition(new CompositeTransition(new TeleportTransition<TeleportToPositionControlEvent>(menuState, loadingState), inGameUnloadTransition));

            // Return chains from the game to the menu state. One ends on FsmInfo.GamePauseState
            // and one on FsmInfo.GarageWindowState, both set by CreateMenuWindowsFsm and read here
            // at build time; a third ends on the menu's own current window through a plain
            // EmptyTransition.
            IControlTransition gamePauseFadeTransition;
            fsm.AddTransition(gamePauseFadeTransition = new ControlTransition(new SetStateTransition<FadeInControlEvent>(postLoadingFadeState, menuState, FsmInfo.GamePauseState)));
            IControlTransition garageFadeTransition;
            fsm.AddTransition(garageFadeTransition = new ControlTransition(new SetStateTransition<FadeInControlEvent>(postLoadingFadeState, menuState, FsmInfo.GarageWindowState)));
            IControlTransition menuFadeTransition;
            fsm.AddTransition(menuFadeTransition = new ControlTransition(new EmptyTransition<FadeInControlEvent>(postLoadingFadeState, menuState)));
            IControlTransition gamePauseLoadEndTransition;
            fsm.AddTransition(gamePauseLoadEndTransition = new ControlTransition(new CompositeTransition(new EmptyTransition<UILoadEndEvent>(emptyState, postLoadingFadeState), gamePauseFadeTransition)));
            fsm.AddTransition(new ControlTransition(new CompositeTransition(new EmptyTransition<UILoadEndEvent>(emptyState, postLoadingFadeState), garageFadeTransition)));
            IControlTransition menuLoadEndTransition;
            fsm.AddTransition(menuLoadEndTransition = new ControlTransition(new CompositeTransition(new EmptyTransition<UILoadEndEvent>(emptyState, postLoadingFadeState), menuFadeTransition)));
            IControlTransition gamePauseUnloadTransition;
            fsm.AddTransition(gamePauseUnloadTransition = new ControlTransition(new CompositeTransition(new UnloadUnusedAssetsTransition<UILoadEndEvent>(loadingState, emptyState), gamePauseLoadEndTransition)));
            IControlTransition menuUnloadTransition;
            fsm.AddTransition(menuUnloadTransition = new ControlTransition(new CompositeTransition(new UnloadUnusedAssetsTransition<UILoadEndEvent>(loadingState, emptyState), menuLoadEndTransition)));

            // Both GameFinishedTransition instances, with the flag false and with it true, lead
            // into the same game-pause return chain, so the flag does not change the destination
            // here.
            fsm.AddTransition(new CompositeTransition(new GameFinishedTransition<GameFinishedControlEvent>(false, gameState, loadingState), gamePauseUnloadTransition));
            fsm.AddTransition(new CompositeTransition(new GameFinishedTransition<GameFinishedControlEvent>(true, gameState, loadingState), gamePauseUnloadTransition));
            // GameJobFinishedControlEvent returns to the plain menu chain rather than the game
            // pause window.
            fsm.AddTransition(new CompositeTransition(new GameToMenuTransition<GameJobFinishedControlEvent>(gameState, loadingState), menuUnloadTransition));
            // These three transitions start and end at gameState, so they change the running game
            // without going through the loading or fade states.
            fsm.AddTransition(new SetGameVehicleBrokenTransition(gameState, gameState));
            fsm.AddTransition(new SetGameCanRestartTransition(gameState, gameState));
            fsm.AddTransition(new CompositeTransition(new RestartTransition<TeleportToMissionControlEvent>(gameState, loadingState), missionUnloadTransition));
            fsm.AddTransition(new MoveVehicleTransition<TeleportToPositionControlEvent>(gameState, gameState));
            return fsm;
        }
        
        /// <summary>
        /// Splash window machine: a single LogoMenu window whose dialog machine holds the
        /// compare-save dialog. The state is stored in FsmInfo.SplashScreenState and is current
        /// from the start.
        /// </summary>
        public static IFiniteStateMachine CreateSplashWindowsFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            WindowState splashScreeState;
            fsm.AddState(splashScreeState = new WindowState(UGUIRoot.WindowType.LogoMenu, false, CreateSplashScreenDialogFsm()));
         
            FsmInfo.SplashScreenState = splashScreeState;
            fsm.SetCurrentState(splashScreeState);
        
            return fsm;
        }

        /// <summary>
        /// Game window machine. The InGameState, stored in FsmInfo.InGameState for CreateMainFsm's
        /// in-game chain, toggles with a SettingsMenu window on SettingsButtonClickEvent and
        /// BackButtonClickEvent. The settings window here comes from CreateGameSettingsViewFsm, not
        /// the menu's CreateSettingsViewFsm.
        /// </summary>
        public static IFiniteStateMachine CreateGameWindowsFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            WindowState gameState;
            fsm.AddState(gameState = new InGameState(true, CreateGameWindowFsm()));
            WindowState gameSettingsState;
            fsm.AddState(gameSettingsState = new WindowState(UGUIRoot.WindowType.SettingsMenu, true, CreateGameSettingsViewFsm()));
            
            FsmInfo.InGameState = gameState;
            fsm.AddTransition(new EmptyTransition<SettingsButtonClickEvent>(gameState, gameSettingsState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(gameSettingsState, gameState));
            fsm.SetCurrentState(gameState);
            return fsm;
        }

        /// <summary>
        /// A single EmptyGameMenu window with a null child machine. CreateMainFsm uses it as the
        /// resting state between loading and the post-loading fade.
        /// </summary>
        public static IFiniteStateMachine CreateEmptyWindowsFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            WindowState emptyMenuState;
            fsm.AddState(emptyMenuState = new WindowState(UGUIRoot.WindowType.EmptyGameMenu, false, null));
         
            fsm.SetCurrentState(emptyMenuState);
            return fsm;
        }

        /// <summary>
        /// Both states wrap the single gameDialogFsm instance, so moving between idle and mission
        /// keeps the same dialog machine and its current dialog. MissionStartedControlEvent, pushed
        /// by the main flow's mission chain, moves empty to mission, and
        /// MissionFinishedControlEvent moves it back. The restart-enabling and cancel transitions
        /// are given only missionState.
        /// </summary>
        public static IFiniteStateMachine CreateGameWindowFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            MissionState missionState;
            IFiniteStateMachine gameDialogFsm = CreateGameDialogFsm();
            fsm.AddState(emptyState = new State(false, gameDialogFsm));
            fsm.AddState(missionState = new MissionState(false, gameDialogFsm));
         
            FsmInfo.GameDialogFsm = gameDialogFsm;
            FsmInfo.MissionState = missionState;
            fsm.SetCurrentState(emptyState);
            fsm.AddTransition(new FinishSelectedMissionTransition<MissionFinishedControlEvent>(missionState, emptyState));
            fsm.AddTransition(new StartSelectedMissionTransition<MissionStartedControlEvent>(emptyState, missionState));
            fsm.AddTransition(new EnableRestartMissionTransision<EnableRestartMissionControlEvent>(missionState));
            fsm.AddTransition(new CancelMissionTransition<CancelMissionControlEvent>(missionState));
            return fsm;
        }

        /// <summary>
        /// One SelectedMissionState with a transition to itself. Its game-pause dialog machine is
        /// built fresh here, and the state is stored as FsmInfo.SelectedMissionState.
        /// </summary>
        public static IFiniteStateMachine CreatePauseWindowFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            SelectedMissionState selectedMissionState;
            IFiniteStateMachine gamePauseDialogFsm = CreateGamePauseDialogFsm();
            fsm.AddState(selectedMissionState = new SelectedMissionState(false, gamePauseDialogFsm));
         
            FsmInfo.SelectedMissionState = selectedMissionState;
            fsm.SetCurrentState(selectedMissionState);
            fsm.AddTransition(new SelectedMissionToSelectedMissionTransition(selectedMissionState, selectedMissionState));
            return fsm;
        }

        /// <summary>
        /// Loading window machine: one state with no child machine and one self-transition on
        /// AbstractLoadProgressEvent, so load progress events are handled without leaving the
        /// state.
        /// </summary>
        public static IFiniteStateMachine CreateLoadingWindowsFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            LoadingWindowState loadingWindowState;
            fsm.AddState(loadingWindowState = new LoadingWindowState(true, null));
           
            fsm.AddTransition(new ProcessEventTransition<AbstractLoadProgressEvent>(loadingWindowState, loadingWindowState));
            fsm.SetCurrentState(loadingWindowState);
            return fsm;
        }

        /// <summary>
        /// Menu window machine, starting in the garage. It moves between the garage, garage
        /// upgrades, cars, campaign, settings, game pause, store and a visual cards debug window.
        /// Switches among garage, game pause and garage upgrades pass through fadeState: a
        /// button-click EmptyTransition enters the fade, and a FadeInControlEvent ControlTransition
        /// leaves it for the target.
        /// </summary>
        public static IFiniteStateMachine CreateMenuWindowsFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            // This has to run first. CreateTutorialDialogFsm reads FsmInfo.SkipTutorialDialogFsm
            // and is reached below through CreateGarageViewFsm, CreateCarsDialogFsm and
            // CreatePauseWindowFsm. If this line came later, their tutorial dialog states would
            // get whatever that entry held before.
            FsmInfo.SkipTutorialDialogFsm = FsmHelper.CreateSkipTutorialDialogFsm();
            FadeState fadeState;
            WindowState garageState;
            GarageUpgradesWindowState garageUpgradesState;
            WindowState carsState;
            WindowState campaignState;
            WindowState settingsState;
            WindowState gamePauseState;
            StoreWindowState storeState;
            WindowState visualCardsMenuState;
            fsm.AddState(fadeState = new FadeState(0f, 1f, 1f));
            // The garage must be built before the garage upgrades. CreateGarageViewFsm stores
            // FsmInfo.GarageDialogFsm, which CreateGarageUpgradesViewFsm hands to its own state,
            // so both windows share one garage dialog machine.
            fsm.AddState(garageState = new GarageWindowState(true, CreateGarageViewFsm()));
            fsm.AddState(garageUpgradesState = new GarageUpgradesWindowState(true, CreateGarageUpgradesViewFsm()));
            fsm.AddState(carsState = new CarsMenuState(true, CreateCarsDialogFsm()));
            fsm.AddState(campaignState = new WindowState(UGUIRoot.WindowType.CampaignMenu, true, null));
            fsm.AddState(settingsState = new WindowState(UGUIRoot.WindowType.SettingsMenu, true, CreateSettingsViewFsm()));
            fsm.AddState(gamePauseState = new GamePauseState(true, CreatePauseWindowFsm()));
            fsm.AddState(storeState = new StoreWindowState(true, CreateStoreDialogFsm()));
            fsm.AddState(visualCardsMenuState = new WindowState(UGUIRoot.WindowType.VisualCardsDebugMenu, true, null));
            fsm.SetCurrentState(garageState);
           
            FsmInfo.WindowFsm = fsm;
            FsmInfo.CarsWindowState = carsState;
            FsmInfo.StoreWindowState = storeState;
            FsmInfo.GarageWindowState = garageState;
            FsmInfo.GarageUpgradesWindowState = garageUpgradesState;
            FsmInfo.GamePauseState = gamePauseState;
            IControlTransition garageFadeTransition;
            // The three fade exits share a source and an event type. Each is also the tail of
            // exactly one composite below: pause button from the garage, garage button from game
            // pause, and garage upgrades button from game pause.
            fsm.AddTransition(garageFadeTransition = new ControlTransition(new EmptyTransition<FadeInControlEvent>(fadeState, garageState)));
            IControlTransition garageUpgradesFadeTransition;
            fsm.AddTransition(garageUpgradesFadeTransition = new ControlTransition(new EmptyTransition<FadeInControlEvent>(fadeState, garageUpgradesState)));
            IControlTransition gamePauseFadeTransition;
            fsm.AddTransition(gamePauseFadeTransition = new ControlTransition(new EmptyTransition<FadeInControlEvent>(fadeState, gamePauseState)));
            fsm.AddTransition(new ShowStoreWindowTransition(garageUpgradesState, storeState));
            // From the garage upgrades window, Back leads to the game pause window. From cars,
            // Back leads to the garage.
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(garageUpgradesState, gamePauseState));
            fsm.AddTransition(new EmptyTransition<CarsButtonClickEvent>(garageState, carsState));
            fsm.AddTransition(new EmptyTransition<SettingsButtonClickEvent>(garageState, settingsState));
            fsm.AddTransition(new ShowStoreWindowTransition(garageState, storeState));
            fsm.AddTransition(new CompositeTransition(new EmptyTransition<PauseButtonClickEvent>(garageState, fadeState), gamePauseFadeTransition));
            fsm.AddTransition(new CompositeTransition(new EmptyTransition<GarageButtonClickEvent>(gamePauseState, fadeState), garageFadeTransition));
            fsm.AddTransition(new CompositeTransition(new EmptyTransition<GarageUpgradesButtonClickEvent>(gamePauseState, fadeState), garageUpgradesFadeTransition));
            fsm.AddTransition(new EmptyTransition<SettingsButtonClickEvent>(gamePauseState, settingsState));
            fsm.AddTransition(new ShowStoreWindowTransition(gamePauseState, storeState));
            fsm.AddTransition(new EmptyTransition<VisualCardsButtonClickEvent>(settingsState, visualCardsMenuState));
            fsm.AddTransition(new EmptyTransition<CampaignButtonClickEvent>(settingsState, campaignState));
            fsm.AddTransition(new ShowStoreWindowTransition(settingsState, storeState));
            // Settings has two Back targets, garage and garage upgrades, and the store has seven.
            // Each is a separate EmptyTransition with the same source and event type, added in
            // this order.
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(settingsState, garageState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(settingsState, garageUpgradesState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(campaignState, settingsState));
            fsm.AddTransition(new ShowStoreWindowTransition(campaignState, storeState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(visualCardsMenuState, settingsState));
            fsm.AddTransition(new ShowStoreWindowTransition(visualCardsMenuState, storeState));
            // Cars returns to the garage either through SelectVehicleTransition or through the
            // plain Back transition below.
            fsm.AddTransition(new SelectVehicleTransition(carsState, garageState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(carsState, garageState));
            fsm.AddTransition(new EmptyTransition<SettingsButtonClickEvent>(carsState, settingsState));
            fsm.AddTransition(new ShowStoreWindowTransition(carsState, storeState));
            // Besides one ShowStoreWindowTransition from each of the six other windows listed, the
            // store has one to itself.
            fsm.AddTransition(new ShowStoreWindowTransition(storeState, storeState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, garageState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, garageUpgradesState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, carsState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, campaignState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, settingsState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, visualCardsMenuState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(storeState, gamePauseState));
            return fsm;
        }

        /// <summary>
        /// Menu settings view: the None and Control views share one settings dialog machine and
        /// toggle on ControlSettingsButtonClickEvent and BackButtonClickEvent.
        /// </summary>
        public static IFiniteStateMachine CreateSettingsViewFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            FsmSettingsViewState settingsState;
            FsmSettingsViewState controlSettingsState;
            IFiniteStateMachine dialogFsm = CreateSettingsDialogFsm();
            fsm.AddState(settingsState = new FsmSettingsViewState(SettingsWindowViewState.None, true, dialogFsm));
            fsm.AddState(controlSettingsState = new FsmSettingsViewState(SettingsWindowViewState.Control, true, dialogFsm));
         
            fsm.SetCurrentState(settingsState);
            fsm.AddTransition(new EmptyTransition<ControlSettingsButtonClickEvent>(settingsState, controlSettingsState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(controlSettingsState, settingsState));
            return fsm;
        }

        /// <summary>
        /// In-game settings view: only the Control view, with its own fresh settings dialog
        /// machine, and a bool of false where the menu settings views pass true.
        /// </summary>
        public static IFiniteStateMachine CreateGameSettingsViewFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            FsmSettingsViewState settingsState;
            IFiniteStateMachine dialogFsm = CreateSettingsDialogFsm();
            fsm.AddState(settingsState = new FsmSettingsViewState(SettingsWindowViewState.Control, false, dialogFsm));
         
            fsm.SetCurrentState(settingsState);
            return fsm;
        }

        /// <summary>
        /// Garage view machine: four views sharing FsmInfo.GarageDialogFsm, which is built first
        /// and stored so CreateGarageUpgradesViewFsm can reuse it. From the none view,
        /// ShowVehicleComponentsTransition opens the upgrade view and ShowCustomizeTransition opens
        /// the customize upgrade-type view. From the upgrade-type view,
        /// ShowVehicleUpgradesTransition opens the enable-upgrade view. Back moves one level up
        /// each time, and from the upgrade view it goes through DeselectVehicleComponentTransition.
        /// </summary>
        public static IFiniteStateMachine CreateGarageViewFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            FsmInfo.GarageDialogFsm = CreateGarageDialogFsm();
            FsmGarageViewState garageState;
            fsm.AddState(garageState = new FsmGarageViewState(GarageViewState.None, true, FsmInfo.GarageDialogFsm));
            FsmGarageViewState garageUpgradesState;
            fsm.AddState(garageUpgradesState = new FsmGarageViewState(GarageViewState.Upgrade, true, FsmInfo.GarageDialogFsm));
            FsmCustomizeMenuViewState garageSkinsState;
            fsm.AddState(garageSkinsState = new FsmCustomizeMenuViewState(CustomizeMenuViewState.UpgradeType, true, FsmInfo.GarageDialogFsm));
            FsmCustomizeMenuViewState garageCategoriesState;
            fsm.AddState(garageCategoriesState = new FsmCustomizeMenuViewState(CustomizeMenuViewState.EnableUpgrade, true, FsmInfo.GarageDialogFsm));
            // The FsmInfo names do not follow the enum values: GarageSkinsViewState holds the
            // CustomizeMenuViewState.UpgradeType view, and GarageCategoriesViewState holds the
            // EnableUpgrade view.
            FsmInfo.GarageNoneViewState = garageState;
            FsmInfo.GarageUpgradesViewState = garageUpgradesState;
            FsmInfo.GarageCategoriesViewState = garageCategoriesState;
            FsmInfo.GarageSkinsViewState = garageSkinsState;
            fsm.AddTransition(new ShowVehicleComponentsTransition(garageState, garageUpgradesState));
            fsm.AddTransition(new ShowCustomizeTransition(garageState, garageSkinsState));
            // Self-transitions: selecting a component keeps the upgrade view, while selecting a
            // skin colour or enabling an upgrade keeps the enable-upgrade view.
            fsm.AddTransition(new SelectVehicleComponentTransition(garageUpgradesState, garageUpgradesState));
            fsm.AddTransition(new DeselectVehicleComponentTransition<BackButtonClickEvent>(garageUpgradesState, garageState));
            fsm.AddTransition(new ShowVehicleUpgradesTransition(garageSkinsState, garageCategoriesState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(garageSkinsState, garageState));
            fsm.AddTransition(new SelectSkinColorTransition(garageCategoriesState, garageCategoriesState));
            fsm.AddTransition(new EnableVehicleUpgradeTransition(garageCategoriesState, garageCategoriesState));
            fsm.AddTransition(new EmptyTransition<BackButtonClickEvent>(garageCategoriesState, garageSkinsState));
            fsm.SetCurrentState(garageState);
            return fsm;
        }

        /// <summary>
        /// A single upgrade view whose only transition is component selection to itself, with a
        /// bool of false where the garage views pass true. It reads FsmInfo.GarageDialogFsm, so
        /// CreateGarageViewFsm must have run first.
        /// </summary>
        public static IFiniteStateMachine CreateGarageUpgradesViewFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            FsmGarageViewState garageUpgradesState;
            fsm.AddState(garageUpgradesState = new FsmGarageViewState(GarageViewState.Upgrade, false, FsmInfo.GarageDialogFsm));
            FsmInfo.GarageFastUpgradesViewState = garageUpgradesState;
            fsm.AddTransition(new SelectVehicleComponentTransition(garageUpgradesState, garageUpgradesState));
            fsm.SetCurrentState(garageUpgradesState);
            return fsm;
        }

        /// <summary>
        /// Splash dialogs: an empty state with no child and a compare-save dialog.
        /// ShowHideDialogTransition opens it, closes it, and can also re-enter it from itself. It
        /// is stored as FsmInfo.CompareSaveDialogStateLogoMenu, separate from the settings copy.
        /// </summary>
        public static IFiniteStateMachine CreateSplashScreenDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true));
            CompareSaveDialogState compareSaveMenuStateLogo;
            fsm.AddState(compareSaveMenuStateLogo = new CompareSaveDialogState(true, CreateCompareSaveDialogFsm()));

            FsmInfo.CompareSaveDialogStateLogoMenu = compareSaveMenuStateLogo;
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, compareSaveMenuStateLogo));
            fsm.AddTransition(new ShowHideDialogTransition(compareSaveMenuStateLogo, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(compareSaveMenuStateLogo, compareSaveMenuStateLogo));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Garage dialog layer. Every dialog opens from emptyState and closes back to it, except
        /// the purchase-help dialogs. ConfirmCategoryUpgrade can open any of four offers or the
        /// start-mission confirmation, and each of those returns only to ConfirmCategoryUpgrade;
        /// none of them opens from emptyState. All states take the one tutorialDialogFsm as child,
        /// except suitcase and speed-up repair, whose own child machines are built around it.
        /// </summary>
        public static IFiniteStateMachine CreateGarageDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            DailyAwardDialogState dailyAwardDialogState;
            SuitcaseDialogState suitcaseDialogState;
            SpeedUpRepairDialogState speedUpRepairDialogState;
            ConfirmCategoryUpgradeDialogState confirmCategoryUpgradeDialogState;
            CloudTutorialDialogState cloudTutorialDialogState;
            RateGameDialogState rateGameDialogState;
            ConfirmDisableRateGameDialogState disableRateGameDialogState;
            VehicleComponentMenuTooltipDialogState carsMenuTooltipDialogState;
            ConfirmApplyAwardDialogState confirmApplyAwardDialogState;
            ConfirmWatchAdAwardDialogState confirmWatchAdAwardDialogState;
            PlayerLevelUpDialogState playerLevelUpDialogState;
            ConfirmApplicationQuitDialogState applicationQuitDialogState;
            OfferBuyMoneyDialogState offerBuyMoneyDialogState;
            OfferBuyCrystalsDialogState offerBuyCrystalsDialogState;
            OfferBuyCardsDialogState offerBuyCardsDialogState;
            OfferConvertCrystalsDialogState offerConvertCrystalsDialogState;
            ConfirmStartMissionDialogState confirmStartMissionDialogState;
            // One tutorial dialog machine per garage dialog layer, created here.
            // CreateTutorialDialogFsm needs FsmInfo.SkipTutorialDialogFsm to be set beforehand.
            IFiniteStateMachine tutorialDialogFsm = FsmHelper.CreateTutorialDialogFsm();
            fsm.AddState(emptyState = new State(true, tutorialDialogFsm));
            fsm.AddState(dailyAwardDialogState = new DailyAwardDialogState(true, tutorialDialogFsm));
            fsm.AddState(suitcaseDialogState = new SuitcaseDialogState(true, CreateSuitcaseDialogFsm(tutorialDialogFsm)));
            fsm.AddState(speedUpRepairDialogState = new SpeedUpRepairDialogState(true, CreateRepairDialogFsm(tutorialDialogFsm)));
            fsm.AddState(confirmCategoryUpgradeDialogState = new ConfirmCategoryUpgradeDialogState(true, tutorialDialogFsm));
            fsm.AddState(cloudTutorialDialogState = new CloudTutorialDialogState(true, tutorialDialogFsm));
            fsm.AddState(rateGameDialogState = new RateGameDialogState(true, tutorialDialogFsm));
            fsm.AddState(disableRateGameDialogState = new ConfirmDisableRateGameDialogState(true, tutorialDialogFsm));
            fsm.AddState(carsMenuTooltipDialogState = new VehicleComponentMenuTooltipDialogState(true, tutorialDialogFsm));
            fsm.AddState(confirmApplyAwardDialogState = new ConfirmApplyAwardDialogState(true, tutorialDialogFsm));
            fsm.AddState(confirmWatchAdAwardDialogState = new ConfirmWatchAdAwardDialogState(true, tutorialDialogFsm));
            fsm.AddState(playerLevelUpDialogState = new PlayerLevelUpDialogState(true, tutorialDialogFsm));
            fsm.AddState(applicationQuitDialogState = new ConfirmApplicationQuitDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyCardsDialogState = new OfferBuyCardsDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyMoneyDialogState = new OfferBuyMoneyDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyCrystalsDialogState = new OfferBuyCrystalsDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerConvertCrystalsDialogState = new OfferConvertCrystalsDialogState(true, tutorialDialogFsm));
            fsm.AddState(confirmStartMissionDialogState = new ConfirmStartMissionDialogState(true, tutorialDialogFsm));

            FsmInfo.GarageDialogEmptyState = emptyState;
         
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, dailyAwardDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, suitcaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, speedUpRepairDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmCategoryUpgradeDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, cloudTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, rateGameDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, disableRateGameDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, carsMenuTooltipDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmApplyAwardDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmWatchAdAwardDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, playerLevelUpDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, applicationQuitDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(dailyAwardDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseDialogState, emptyState));
            // Self-transitions on the repair dialog for choosing a repair card and for a rewarded
            // advertisement. The same pair is wired on the in-game vehicle-broken dialog in
            // CreateGameDialogFsm.
            fsm.AddTransition(new SelectRepairCardTransition(speedUpRepairDialogState, speedUpRepairDialogState));
            fsm.AddTransition(new RewardedAdvertisementTransition(speedUpRepairDialogState, speedUpRepairDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(speedUpRepairDialogState, emptyState));
            // ConfirmCategoryUpgradeTransition is given only the dialog state, with no separate
            // target.
            fsm.AddTransition(new ConfirmCategoryUpgradeTransition(confirmCategoryUpgradeDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmCategoryUpgradeDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmCategoryUpgradeDialogState, offerBuyMoneyDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmCategoryUpgradeDialogState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmCategoryUpgradeDialogState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmCategoryUpgradeDialogState, offerConvertCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmCategoryUpgradeDialogState, confirmStartMissionDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(cloudTutorialDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(rateGameDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(disableRateGameDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(carsMenuTooltipDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmApplyAwardDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmWatchAdAwardDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(playerLevelUpDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(applicationQuitDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCardsDialogState, confirmCategoryUpgradeDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyMoneyDialogState, confirmCategoryUpgradeDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCrystalsDialogState, confirmCategoryUpgradeDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerConvertCrystalsDialogState, confirmCategoryUpgradeDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmStartMissionDialogState, confirmCategoryUpgradeDialogState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Cars dialog layer. The purchase confirmation opens from empty, can re-enter itself, and
        /// opens four offers that each return to it; only the confirmation returns to empty. It is
        /// published as FsmInfo.CarsConfirmVehiclePurchaseDialogState.
        /// </summary>
        public static IFiniteStateMachine CreateCarsDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            ConfirmVehiclePurchaseDialogState confirmVehiclePurchaseDialogState;
            OfferBuyMoneyDialogState offerBuyMoneyDialogState;
            OfferBuyCrystalsDialogState offerBuyCrystalsDialogState;
            OfferBuyCardsDialogState offerBuyCardsDialogState;
            OfferConvertCrystalsDialogState offerConvertCrystalsDialogState;
            IFiniteStateMachine tutorialDialogFsm = FsmHelper.CreateTutorialDialogFsm();
            fsm.AddState(emptyState = new State(true, tutorialDialogFsm));
            fsm.AddState(confirmVehiclePurchaseDialogState = new ConfirmVehiclePurchaseDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyCardsDialogState = new OfferBuyCardsDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyMoneyDialogState = new OfferBuyMoneyDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyCrystalsDialogState = new OfferBuyCrystalsDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerConvertCrystalsDialogState = new OfferConvertCrystalsDialogState(true, tutorialDialogFsm));
            FsmInfo.CarsConfirmVehiclePurchaseDialogState = confirmVehiclePurchaseDialogState;
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerBuyMoneyDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerConvertCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCardsDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyMoneyDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCrystalsDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerConvertCrystalsDialogState, confirmVehiclePurchaseDialogState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// No tutorial dialog machine is nested in the store: the suitcase and purchase
        /// sub-machines get null. The offers open straight from the empty state and close back to
        /// it.
        /// They also open over the purchase confirmation, which then closes with them.
        /// </summary>
        public static IFiniteStateMachine CreateStoreDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyStoreStateState;
            fsm.AddState(emptyStoreStateState = new State(true));
            SuitcaseDialogState suitcaseDialogState;
            fsm.AddState(suitcaseDialogState = new SuitcaseDialogState(true, CreateSuitcaseDialogFsm()));
            ConfirmPurchaseDialogState confirmPurchaseDialogState;
            // The purchase confirmation gets its own machine from CreateConfirmPurchaseDialogFsm.
            // That machine holds a suitcase dialog, which in turn holds another
            // confirmation-and-offers machine from CreateSuitcaseDialogFsm.
            fsm.AddState(confirmPurchaseDialogState = new ConfirmPurchaseDialogState(true, CreateConfirmPurchaseDialogFsm()));
            OfferBuyCardsDialogState offerBuyCardsDialogState;
            fsm.AddState(offerBuyCardsDialogState = new OfferBuyCardsDialogState(true));
            OfferBuyMoneyDialogState offerBuyMoneyDialogState;
            fsm.AddState(offerBuyMoneyDialogState = new OfferBuyMoneyDialogState(true));
            OfferBuyCrystalsDialogState offerBuyCrystalsDialogState;
            fsm.AddState(offerBuyCrystalsDialogState = new OfferBuyCrystalsDialogState(true));
            OfferConvertCrystalsDialogState offerConvertStarsDialogState;
            fsm.AddState(offerConvertStarsDialogState = new OfferConvertCrystalsDialogState(true));
         
            fsm.AddTransition(new ShowHideDialogTransition(emptyStoreStateState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyStoreStateState, suitcaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyStoreStateState, offerBuyMoneyDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyStoreStateState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyStoreStateState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyStoreStateState, offerConvertStarsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseDialogState, emptyStoreStateState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, emptyStoreStateState));
            // The purchase confirmation can also re-open itself, in addition to opening the four
            // offers.
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerBuyMoneyDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerConvertStarsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyMoneyDialogState, emptyStoreStateState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCrystalsDialogState, emptyStoreStateState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCardsDialogState, emptyStoreStateState));
            fsm.AddTransition(new ShowHideDialogTransition(offerConvertStarsDialogState, emptyStoreStateState));
            fsm.SetCurrentState(emptyStoreStateState);
            return fsm;
        }

        /// <summary>
        /// Settings dialogs: five dialogs, each opened from emptyState and closed back to it, with
        /// compare-save and warning also able to re-enter themselves. Only compare-save and
        /// suitcase get child machines, and neither of those includes a tutorial dialog machine.
        /// </summary>
        public static IFiniteStateMachine CreateSettingsDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true));
            ConfirmResetTutorialDialogState resetTutorialMenuState;
            fsm.AddState(resetTutorialMenuState = new ConfirmResetTutorialDialogState(true));
            ConfirmResetProgressDialogState resetProgressMenuState;
            fsm.AddState(resetProgressMenuState = new ConfirmResetProgressDialogState(true));
            CompareSaveDialogState compareSaveMenuState;
            fsm.AddState(compareSaveMenuState = new CompareSaveDialogState(true, CreateCompareSaveDialogFsm()));
            WarningDialogState warningMenuState;
            fsm.AddState(warningMenuState = new WarningDialogState(true));
            SuitcaseDialogState suitcaseMenuState;
            fsm.AddState(suitcaseMenuState = new SuitcaseDialogState(true, CreateSuitcaseDialogFsm()));

            fsm.AddTransition(new ShowHideDialogTransition(emptyState, resetTutorialMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, resetProgressMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, compareSaveMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, warningMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, suitcaseMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(resetTutorialMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(resetProgressMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(compareSaveMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(compareSaveMenuState, compareSaveMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(warningMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(warningMenuState, warningMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseMenuState, emptyState));
            fsm.SetCurrentState(emptyState);
            // Written on every call, so the entry points at the state from the most recent call.
            // In CreateMainFsm's build order the menu settings call runs first and the in-game
            // settings call second, leaving the in-game copy here.
            FsmInfo.CompareSaveDialogState = compareSaveMenuState;
            return fsm;
        }

        /// <summary>
        /// Game-pause dialog layer, used by the selected mission state. The purchase confirmation
        /// fans out to four offers that return to it, while speed-up mission opens only the
        /// crystals offer. The crystals offer is reachable from both, so it is the one offer with
        /// two return targets.
        /// </summary>
        public static IFiniteStateMachine CreateGamePauseDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            SpeedupMissionDialogState speedupMissionMenuState;
            SuitcaseDialogState suitcaseMenuState;
            RateGameDialogState rateGameMenuState;
            ConfirmDisableRateGameDialogState disableRateGameMenuState;
            MissionMenuTooltipDialogState missionMenuTooltipDialogState;
            ConfirmApplyAwardDialogState confirmApplyAwardDialogState;
            PlayerLevelUpDialogState playerLevelUpDialogState;
            ConfirmVehiclePurchaseDialogState confirmVehiclePurchaseDialogState;
            GoToGarageUpgradesDialogState goToGarageUpgradesMenuState;
            MissionPackCompleteDialogState missionPackCompleteDialogState;
            OfferBuyCardsDialogState offerBuyCardsDialogState;
            OfferBuyMoneyDialogState offerBuyMoneyDialogState;
            OfferBuyCrystalsDialogState offerBuyCrystalsDialogState;
            OfferConvertCrystalsDialogState offerConvertStarsDialogState;
            IFiniteStateMachine tutorialDialogFsm = FsmHelper.CreateTutorialDialogFsm();
            fsm.AddState(emptyState = new State(true, tutorialDialogFsm));
            fsm.AddState(speedupMissionMenuState = new SpeedupMissionDialogState(true, tutorialDialogFsm));
            fsm.AddState(suitcaseMenuState = new SuitcaseDialogState(true, CreateSuitcaseDialogFsm(tutorialDialogFsm)));
            fsm.AddState(rateGameMenuState = new RateGameDialogState(true, tutorialDialogFsm));
            fsm.AddState(disableRateGameMenuState = new ConfirmDisableRateGameDialogState(true, tutorialDialogFsm));
            fsm.AddState(missionMenuTooltipDialogState = new MissionMenuTooltipDialogState(true, tutorialDialogFsm));
            fsm.AddState(confirmApplyAwardDialogState = new ConfirmApplyAwardDialogState(true, tutorialDialogFsm));
            fsm.AddState(playerLevelUpDialogState = new PlayerLevelUpDialogState(true, tutorialDialogFsm));
            fsm.AddState(confirmVehiclePurchaseDialogState = new ConfirmVehiclePurchaseDialogState(true, tutorialDialogFsm));
            fsm.AddState(goToGarageUpgradesMenuState = new GoToGarageUpgradesDialogState(true, tutorialDialogFsm));
            fsm.AddState(missionPackCompleteDialogState = new MissionPackCompleteDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyCardsDialogState = new OfferBuyCardsDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyMoneyDialogState = new OfferBuyMoneyDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerBuyCrystalsDialogState = new OfferBuyCrystalsDialogState(true, tutorialDialogFsm));
            fsm.AddState(offerConvertStarsDialogState = new OfferConvertCrystalsDialogState(true, tutorialDialogFsm));

            // These three are published for use elsewhere: the go-to-upgrades dialog, the empty
            // state and the mission tooltip dialog.
            FsmInfo.GoToGarageUpgradesDialogState = goToGarageUpgradesMenuState;
            FsmInfo.GamePauseDialogEmptyState = emptyState;
            FsmInfo.MissionMenuTooltipDialogState = missionMenuTooltipDialogState;
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, goToGarageUpgradesMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, speedupMissionMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, suitcaseMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, rateGameMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, disableRateGameMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, missionMenuTooltipDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, playerLevelUpDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmApplyAwardDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, missionPackCompleteDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(speedupMissionMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(speedupMissionMenuState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(rateGameMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(disableRateGameMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(missionMenuTooltipDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmApplyAwardDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(playerLevelUpDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerBuyMoneyDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmVehiclePurchaseDialogState, offerConvertStarsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(goToGarageUpgradesMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(missionPackCompleteDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCardsDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyMoneyDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCrystalsDialogState, speedupMissionMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCrystalsDialogState, confirmVehiclePurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerConvertStarsDialogState, confirmVehiclePurchaseDialogState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// In-game dialog layer. A fresh tutorial dialog machine is stored as
        /// FsmInfo.GameTutorialDialogFsm and handed to every dialog, either directly or inside the
        /// child machines of mission complete, vehicle broken and suitcase. The quit and restart
        /// confirmations open from both the pause dialog and the vehicle-broken dialog, and each
        /// has exits back to both.
        /// </summary>
        public static IFiniteStateMachine CreateGameDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            FsmInfo.GameTutorialDialogFsm = FsmHelper.CreateTutorialDialogFsm();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, FsmInfo.GameTutorialDialogFsm));
            VehicleBrokenDialogState vehicleBrokenState;
            InGamePauseDialogState messagePauseState;
            SuitcaseDialogState suitcaseMenuState;
            ConfirmMissionRestartDialogState confirmMissionRestartDialogState;
            ConfirmMissionNextDialogState confirmMissionNextDialogState;
            MissionCompleteDialogState missionCompleteState;
            fsm.AddState(missionCompleteState = new MissionCompleteDialogState(true, FsmHelper.CreateMissionCompleteSecondDialogFsm(FsmInfo.GameTutorialDialogFsm)));
            fsm.AddState(messagePauseState = new InGamePauseDialogState(true, FsmInfo.GameTutorialDialogFsm));
            fsm.AddState(vehicleBrokenState = new VehicleBrokenDialogState(true, FsmHelper.CreateVehicleBrokenDialogFsm(FsmInfo.GameTutorialDialogFsm)));
            fsm.AddState(suitcaseMenuState = new SuitcaseDialogState(true, FsmHelper.CreateSuitcaseDialogFsm(FsmInfo.GameTutorialDialogFsm)));
            fsm.AddState(confirmMissionRestartDialogState = new ConfirmMissionRestartDialogState(true, FsmInfo.GameTutorialDialogFsm));
            fsm.AddState(confirmMissionNextDialogState = new ConfirmMissionNextDialogState(true, FsmInfo.GameTutorialDialogFsm));
            RateGameDialogState rateGameMenuState;
            fsm.AddState(rateGameMenuState = new RateGameDialogState(true, FsmInfo.GameTutorialDialogFsm));
            ConfirmDisableRateGameDialogState disableRateGameMenuState;
            fsm.AddState(disableRateGameMenuState = new ConfirmDisableRateGameDialogState(true, FsmInfo.GameTutorialDialogFsm));
            ConfirmApplyAwardDialogState confirmApplyAwardDialogState;
            fsm.AddState(confirmApplyAwardDialogState = new ConfirmApplyAwardDialogState(true, FsmInfo.GameTutorialDialogFsm));
            PlayerLevelUpDialogState playerLevelUpDialogState;
            fsm.AddState(playerLevelUpDialogState = new PlayerLevelUpDialogState(true, FsmInfo.GameTutorialDialogFsm));
            GameFinishDialogState gameFinishDialogState;
            fsm.AddState(gameFinishDialogState = new GameFinishDialogState(true, FsmInfo.GameTutorialDialogFsm));
            ConfirmGameQuitDialogState confirmQuitDialogState;
            fsm.AddState(confirmQuitDialogState = new ConfirmGameQuitDialogState(true, FsmInfo.GameTutorialDialogFsm));
            ConfirmGameRestartDialogState confirmRestartDialogState;
            fsm.AddState(confirmRestartDialogState = new ConfirmGameRestartDialogState(true, FsmInfo.GameTutorialDialogFsm));

            // FsmInfo.InGamePauseState refers to this InGamePauseDialogState, not to the
            // InGameState window state, which is stored as FsmInfo.InGameState.
            FsmInfo.InGamePauseState = messagePauseState;
            FsmInfo.GameDialogEmptyState = emptyState;
            FsmInfo.VehicleBrokenDialogState = vehicleBrokenState;
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, messagePauseState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, vehicleBrokenState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, suitcaseMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmMissionRestartDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmMissionNextDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, rateGameMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, disableRateGameMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, playerLevelUpDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, gameFinishDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, missionCompleteState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmApplyAwardDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(vehicleBrokenState, emptyState));
            fsm.AddTransition(new SelectRepairCardTransition(vehicleBrokenState, vehicleBrokenState));
            fsm.AddTransition(new RewardedAdvertisementTransition(vehicleBrokenState, vehicleBrokenState));
            fsm.AddTransition(new ShowHideDialogTransition(vehicleBrokenState, confirmQuitDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(vehicleBrokenState, confirmRestartDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(messagePauseState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(messagePauseState, confirmQuitDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(messagePauseState, confirmRestartDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmMissionRestartDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmMissionNextDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(rateGameMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(disableRateGameMenuState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(playerLevelUpDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(gameFinishDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(missionCompleteState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmApplyAwardDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmQuitDialogState, messagePauseState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmQuitDialogState, vehicleBrokenState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmRestartDialogState, messagePauseState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmRestartDialogState, vehicleBrokenState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Tutorial dialog layer, created anew by each of four callers: the garage, cars,
        /// game-pause and in-game dialog layers. Every state takes the one
        /// FsmInfo.SkipTutorialDialogFsm, directly or, for the suitcase, inside its own machine.
        /// All these copies therefore share one skip-tutorial machine. The message, button-click
        /// and fade dialogs open from empty, can re-enter themselves, and close to empty.
        /// </summary>
        public static IFiniteStateMachine CreateTutorialDialogFsm()
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, FsmInfo.SkipTutorialDialogFsm));
            MessageTutorialDialogState messageTutorialDialogState;
            fsm.AddState(messageTutorialDialogState = new MessageTutorialDialogState(true, FsmInfo.SkipTutorialDialogFsm));
            ButtonClickTutorialDialogState buttonClickTutorialDialogState;
            fsm.AddState(buttonClickTutorialDialogState = new ButtonClickTutorialDialogState(true, FsmInfo.SkipTutorialDialogFsm));
            FadeTutorialDialogState fadeTutorialDialogState;
            fsm.AddState(fadeTutorialDialogState = new FadeTutorialDialogState(true, FsmInfo.SkipTutorialDialogFsm));
            SuitcaseDialogState suitcaseMenuState;
            fsm.AddState(suitcaseMenuState = new SuitcaseDialogState(true, CreateSuitcaseDialogFsm(FsmInfo.SkipTutorialDialogFsm)));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, fadeTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, messageTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, buttonClickTutorialDialogState));
            // The suitcase is the one dialog here opened through the generic
            // ShowHideDialogTransition typed with ShowExplorationSuitcaseDialogControlEvent.
            // Unlike the other dialogs, it has no transition to itself.
            fsm.AddTransition(new ShowHideDialogTransition<ShowExplorationSuitcaseDialogControlEvent>(emptyState, suitcaseMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(messageTutorialDialogState, messageTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(messageTutorialDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(buttonClickTutorialDialogState, buttonClickTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(buttonClickTutorialDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(fadeTutorialDialogState, fadeTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(fadeTutorialDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseMenuState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Two-state show/hide machine. With the default null, neither state gets a child machine.
        /// FsmHelper calls it once, in CreateMenuWindowsFsm, with no argument.
        /// </summary>
        public static IFiniteStateMachine CreateSkipTutorialDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            SkipTutorialDialogState skipTutorialDialogState;
            fsm.AddState(skipTutorialDialogState = new SkipTutorialDialogState(true, nestedFsm));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, skipTutorialDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(skipTutorialDialogState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Compare-save child machine: an empty state and an apply-save confirmation that open and
        /// close each other. nestedFsm, null by default and at both calls in FsmHelper, is passed
        /// to both states.
        /// </summary>
        public static IFiniteStateMachine CreateCompareSaveDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            ConfirmApplySaveDialogState confirmApplySaveMenuState;
            fsm.AddState(confirmApplySaveMenuState = new ConfirmApplySaveDialogState(true, nestedFsm));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmApplySaveMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmApplySaveMenuState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Suitcase layer inside the store's purchase confirmation. nestedFsm goes to the empty
        /// state and is passed on into the suitcase's own machine; the store calls this with no
        /// argument.
        /// </summary>
        public static IFiniteStateMachine CreateConfirmPurchaseDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            SuitcaseDialogState suitcaseMenuState;
            fsm.AddState(suitcaseMenuState = new SuitcaseDialogState(true,CreateSuitcaseDialogFsm(nestedFsm)));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, suitcaseMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseMenuState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Repair dialogs for the garage's speed-up repair: use-repair, the watch-ad-award
        /// confirmation and the buy-cards offer, each opened from empty and closed back to it. All
        /// receive nestedFsm, which at its one call is the garage's tutorial dialog machine.
        /// </summary>
        public static IFiniteStateMachine CreateRepairDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            UseRepairDialogState useRepairDialogState;
            fsm.AddState(useRepairDialogState = new UseRepairDialogState(true, nestedFsm));
            ConfirmWatchAdAwardDialogState confirmWatchAdAwardDialogState;
            fsm.AddState(confirmWatchAdAwardDialogState = new ConfirmWatchAdAwardDialogState(true, nestedFsm));
            OfferBuyCardsDialogState offerBuyCardsDialogState;
            fsm.AddState(offerBuyCardsDialogState = new OfferBuyCardsDialogState(true, nestedFsm));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, useRepairDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmWatchAdAwardDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(useRepairDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmWatchAdAwardDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCardsDialogState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Child machine of the in-game vehicle-broken dialog: a purchase confirmation opened from
        /// empty and closed back to it, without the offer dialogs that CreateSuitcaseDialogFsm adds
        /// around its confirmation.
        /// </summary>
        public static IFiniteStateMachine CreateVehicleBrokenDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            ConfirmPurchaseDialogState confirmPurchaseDialogState;
            fsm.AddState(confirmPurchaseDialogState = new ConfirmPurchaseDialogState(true, nestedFsm));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Child machine of the mission-complete dialog: a suitcase dialog opened from empty and
        /// closed back to it. nestedFsm goes both to these states and into the suitcase's own
        /// machine.
        /// </summary>
        public static IFiniteStateMachine CreateMissionCompleteSecondDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            SuitcaseDialogState suitcaseMenuState;
            fsm.AddState(suitcaseMenuState = new SuitcaseDialogState(true, CreateSuitcaseDialogFsm(nestedFsm)));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, suitcaseMenuState));
            fsm.AddTransition(new ShowHideDialogTransition(suitcaseMenuState, emptyState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }

        /// <summary>
        /// Suitcase child machine, called from eight places: the garage, store, settings,
        /// game-pause, in-game, tutorial, confirm-purchase and mission-complete layers. The
        /// purchase confirmation opens from empty, can re-enter itself, and opens four offers that
        /// each return to it. Every state receives nestedFsm, so the caller chooses which tutorial
        /// or skip-tutorial machine sits beneath it, or none with the default null.
        /// </summary>
        public static IFiniteStateMachine CreateSuitcaseDialogFsm(IFiniteStateMachine nestedFsm = null)
        {
            AbstractFiniteStateMachine fsm = new AbstractFiniteStateMachine();
            IState emptyState;
            fsm.AddState(emptyState = new State(true, nestedFsm));
            ConfirmPurchaseDialogState confirmPurchaseDialogState;
            fsm.AddState(confirmPurchaseDialogState = new ConfirmPurchaseDialogState(true, nestedFsm));
            OfferBuyCardsDialogState offerBuyCardsDialogState;
            fsm.AddState(offerBuyCardsDialogState = new OfferBuyCardsDialogState(true, nestedFsm));
            OfferBuyMoneyDialogState offerBuyMoneyDialogState;
            fsm.AddState(offerBuyMoneyDialogState = new OfferBuyMoneyDialogState(true, nestedFsm));
            OfferBuyCrystalsDialogState offerBuyCrystalsDialogState;
            fsm.AddState(offerBuyCrystalsDialogState = new OfferBuyCrystalsDialogState(true, nestedFsm));
            OfferConvertCrystalsDialogState offerConvertCrystalsDialogState;
            fsm.AddState(offerConvertCrystalsDialogState = new OfferConvertCrystalsDialogState(true, nestedFsm));
            fsm.AddTransition(new ShowHideDialogTransition(emptyState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, emptyState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerBuyMoneyDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerBuyCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerBuyCardsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(confirmPurchaseDialogState, offerConvertCrystalsDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCardsDialogState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyMoneyDialogState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerBuyCrystalsDialogState, confirmPurchaseDialogState));
            fsm.AddTransition(new ShowHideDialogTransition(offerConvertCrystalsDialogState, confirmPurchaseDialogState));
            fsm.SetCurrentState(emptyState);
            return fsm;
        }
    }
}
