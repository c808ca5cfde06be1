/*
 * Checks the world's core under a screen machine built without booting. One test registers scene
 * builders for an engine scene, the BoxCity scene and its chunk scenes, then steps
 * GameEngine.IEChangeLocation by hand. Each frame it records whether the map loader, navigation
 * and traffic are up; each must come up one frame after the one before, and leaving must clear the
 * location. A second test listens to the event queue during a game restart for the loading
 * screen's start, progress and end. A third drives GameInfo with its own state machines and swaps
 * out the static event's listeners for the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ParkingMania2.City;
using ParkingMania2.Crowd;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Effects;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.GameEventSystem.Events;
using ParkingMania2.Navigation;
using ParkingMania2.Scripts.UGUI.Managers;
using ParkingMania2.Traffic;
using ParkingMania2.Waypoints;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ParkingMania2.Tests
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    // The world's core: a location brought up by GameEngine, the loading screen's chain of
    // events, and GameInfo following the screen state machine.
    public class WorldTests
    {
        /// <summary>
        /// Runs once per class. It builds the screen machine and loads settings so a player exists
        /// without booting the game.
        /// </summary>
        static WorldTests()
        {
            GameStart.NewDataFolder("world");
            GameStart.BuildScreenMachine();
            WorldContainer.LoadSettings();
        }

        /// <summary>
        /// Reads a private instance field by reflection; it fails if no such field exists.
        /// </summary>
        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // A child object with a T, given to the owner's serialized field as the scene would.
        private static T Child<T>(Component owner, string field) where T : Component
        {
            var component = new GameObject(typeof(T).Name).AddComponent<T>();
            component.transform.SetParent(owner.transform, false);
            // Sets the owner's private field to the new child, as the scene's serialized reference
            // would.
            owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, component);
            return component;
        }

        // The shipped BoxCity: its StaticsRoot starts the map loader, then navigation, then
        // traffic, a frame apart, and the chunk scenes of the locations data are loaded.
        [Fact]
        public void BoxCityBringsUpLoaderThenNavigationThenTraffic()
        {
            Assert.NotNull(PlayerManager.Instance.Player);
            // A world of its own, with the managers the UI_Manager scene would hold.
            SceneManager.RegisterSceneBuilder("WorldTests_Engine", () =>
            {
                // The builder runs when the scene loads, making the camera and the engine with the
                // managers it reads at start.
                var camera = new GameObject("Main Camera") { tag = "MainCamera" };
                camera.AddComponent<Camera>();
                camera.AddComponent<CameraEffects>();
                var gameEngine = new GameObject("GameEngine").AddComponent<GameEngine>();
                var environment = Child<EnvironmentManager>(gameEngine, "_environmentManager");
                // Three sun parameter sets, plus one for the garage.
                environment.SunTimes = new[] { new SunParameters(), new SunParameters(), new SunParameters() };
                environment.GarageSunParameters = new SunParameters();
                // A one-second mono clip gives the sound manager a music track to play.
                Child<SoundManager>(gameEngine, "_soundManager").MusicTracks = new[] { AudioClip.Create("Music", 44100, 1, 44100, false) };
                Child<CrowdManager>(gameEngine, "_crowdManager");
                Child<MaterialsDamage>(gameEngine, "_materialsDamage");
                Child<Pool>(gameEngine, "_pool");
            });
            SceneManager.LoadSceneAsync("WorldTests_Engine", LoadSceneMode.Additive);
            // One frame lets the additive load run the builder, so GameEngine.Instance exists.
            PlayerLoop.RunFrame();
            var engine = GameEngine.Instance;
            Assert.NotNull(engine);

            var location = GameEngine.GetLocationByName("BoxCity");
            Assert.NotNull(location);
            // Every chunk path of the location gets a builder that makes a MapChunk carrying its
            // index.
            for (var i = 0; i < location.Chunks.Length; i++)
            {
                // Copies the loop variable so each builder captures its own index, not the final
                // one.
                var index = i;
                SceneManager.RegisterSceneBuilder(location.Chunks[i].path, () =>
                    new GameObject("Chunk" + index).AddComponent<MapChunk>().ArrayIndex = index);
            }
            SceneManager.RegisterSceneBuilder("BoxCity", () =>
            {
                var statics = new GameObject("BoxCity").AddComponent<StaticsRoot>();
                Child<DynamicMapLoader>(statics, "_dynamicMapLoader");
                Child<TrafficManager>(statics, "_trafficManager");
                Child<NavigationSystem>(statics, "_navigationSystem").gameObject.AddComponent<PathFinder>();
            });

            var up = new List<bool[]>();
            // The coroutine is stepped by hand: each MoveNext is followed by one frame, for at
            // most 600 frames.
            var change = engine.IEChangeLocation("BoxCity");
            for (var frames = 0; change.MoveNext() && frames < 600; frames++)
            {
                PlayerLoop.RunFrame();
                var loader = engine.DynamicMapLoader;
                // Each frame's snapshot records the loader, navigation and traffic as up or not.
                // Private fields show whether navigation and traffic have finished starting.
                up.Add(new[]
                {
                    loader != null && loader.ChunkLoader != null,
                    engine.LocationStaticRoot != null && Field(engine.LocationStaticRoot.NavigationSystem, "_pathFinder") != null,
                    engine.LocationStaticRoot != null && Field(engine.LocationStaticRoot.TrafficManager, "_trafficLinksGrid") != null
                });
            }

            Assert.Equal("BoxCity", engine.LocationName);
            Assert.True(up.Last().All(b => b));
            var loaderUp = up.FindIndex(s => s[0]);
            var navigationUp = up.FindIndex(s => s[1]);
            var trafficUp = up.FindIndex(s => s[2]);
            // FindIndex gives each system's first frame up. For example, loader at frame 3 means
            // navigation at 4 and traffic at 5.
            Assert.Equal(loaderUp + 1, navigationUp);
            Assert.Equal(navigationUp + 1, trafficUp);
            Assert.True(engine.DynamicMapLoader.ChunkLoader.IntantLoadCompleted);
            Assert.All(location.Chunks, chunk => Assert.True(chunk.ChunkRoot != null));

            // Changing to a null location leaves the current one.
            var leave = engine.IEChangeLocation(null);
            while (leave.MoveNext())
                PlayerLoop.RunFrame();
            // One more frame lets the engine's objects be destroyed. The == null check below uses
            // Unity's test for destroyed objects.
            PlayerLoop.RunFrame();
            Assert.Null(engine.LocationName);
            Assert.True(engine.LocationStaticRoot == null);
        }

        // A loading chain tells the loading screen it started, how far it is, and that it ended;
        // with no ad showing, the wait for the ad passes at once.
        [Fact]
        public void LoadingChainSendsStartProgressEnd()
        {
            Assert.False(AdvertisementsManager.Instance.IsShowing());

            var events = new List<IGameEvent>();
            Action<IGameEvent> onAdded = e =>
            {
                // Only the loading screen's three event types are collected.
                if (e is UILoadStartEvent || e is UILoadProgressEvent || e is UILoadEndEvent)
                    events.Add(e);
            };
            GameEventSystem.Instance.EventQueue.GameEventAdded += onAdded;
            try
            {
                var loadManager = new GameObject("LoadManager").AddComponent<LoadManager>();
                loadManager.RestartGame();
                // Runs frames until an end event arrives, for at most 300 frames.
                for (var frames = 0; !events.OfType<UILoadEndEvent>().Any() && frames < 300; frames++)
                    PlayerLoop.RunFrame();
            }
            finally
            {
                GameEventSystem.Instance.EventQueue.GameEventAdded -= onAdded;
            }

            Assert.IsType<UILoadStartEvent>(events.First());
            Assert.IsType<UILoadEndEvent>(events.Last());
            var progress = events.OfType<UILoadProgressEvent>().Select(e => e.Progress).ToList();
            Assert.NotEmpty(progress);
            // Every progress value must lie between 0 and 1, inclusive.
            Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
        }

        // GameInfo follows the screen machine: the menu, the game, the in-game pause dialog and
        // back; loading keeps the status it was entered with.
        [Fact]
        public void GameInfoReportsStatusChangesOfTheFsm()
        {
            // The dialog machine is nested in the game state, so the pause is one of the game's
            // dialogs.
            var dialogs = new AbstractFiniteStateMachine();
            var noDialog = new State(true);
            var pause = new State(true);
            dialogs.AddState(noDialog);
            dialogs.AddState(pause);
            dialogs.SetCurrentState(noDialog);

            var main = new AbstractFiniteStateMachine();
            var splash = new State(false);
            var menu = new State(true);
            var loading = new State(false);
            var game = new State(true, dialogs);
            foreach (var state in new[] { splash, menu, loading, game })
                main.AddState(state);
            main.SetCurrentState(splash);
            main.Activate();

            // GameInfo is pointed at this test's machines. The finally block points it back at the
            // game's own.
            GameInfo.Initialize(new FsmInfo { MainFsm = main, MenuState = menu, LoadingState = loading, GameState = game, InGamePauseState = pause });
            var changes = new List<Tuple<GameStatus, GameStatus>>();
            // Only this test listens: the managers other tests left behind are set aside.
            var listeners = typeof(GameInfo).GetField("GameStatusChanged", BindingFlags.Static | BindingFlags.NonPublic);
            var others = listeners.GetValue(null);
            listeners.SetValue(null, null);
            Action<GameStatus, GameStatus> onChanged = (status, previous) => changes.Add(Tuple.Create(status, previous));
            GameInfo.GameStatusChanged += onChanged;
            // A transition's change: the machine leaves its state and the next is entered.
            void Enter(IFiniteStateMachine fsm, IState state) { fsm.SetCurrentState(state); state.Activate(); }
            try
            {
                Assert.Equal(GameStatus.None, GameInfo.CurrentState.GameStatus);
                Enter(main, menu);
                Assert.True(GameInfo.IsMainMenu);
                Enter(main, loading);
                // Loading entered from the menu keeps the main menu status, so no change is
                // reported for it.
                Assert.True(GameInfo.IsMainMenu);
                Enter(main, game);
                Assert.True(GameInfo.IsPlaying && GameInfo.IsInGame);
                Enter(dialogs, pause);
                Assert.True(GameInfo.IsGamePaused && GameInfo.IsInGame && !GameInfo.IsPlaying);
                Enter(dialogs, noDialog);
                // PreviousState holds the pause after returning to the game.
                Assert.Equal(GameStatus.GamePause, GameInfo.PreviousState.GameStatus);
                Enter(main, loading);
                Enter(main, menu);
                Assert.False(GameInfo.InCampaign);
            }
            finally
            {
                GameInfo.GameStatusChanged -= onChanged;
                listeners.SetValue(null, others);
                GameInfo.Initialize(FsmHelper.FsmInfo);
            }

            // Loading adds no entries, so the two transitions through it show up as one change
            // from Game to MainMenu.
            Assert.Equal(new[]
            {
                Tuple.Create(GameStatus.MainMenu, GameStatus.None),
                Tuple.Create(GameStatus.Game, GameStatus.MainMenu),
                Tuple.Create(GameStatus.GamePause, GameStatus.Game),
                Tuple.Create(GameStatus.Game, GameStatus.GamePause),
                Tuple.Create(GameStatus.MainMenu, GameStatus.Game),
            }, changes);
        }
    }
}
