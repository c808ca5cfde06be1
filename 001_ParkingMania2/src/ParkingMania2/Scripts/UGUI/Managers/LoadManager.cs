/*
 * Runs the game's scene transitions (game start, menu, mission, restart and memory cleanup) as
 * chains of float-yielding steps, all driven by one Unity coroutine. Each public entry point
 * builds a list of step enumerators. IEProgressList flattens that list into one sequence and maps
 * each step's own 0..1 progress onto an overall 0..1 range. StartLoading queues a new chain behind
 * any chain still running. IEStartLoading raises load start, progress and end events through the
 * game event system while it steps. Most steps are IEProgressAction wrappers, so their work runs
 * only when the chain reaches them, not when the list is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.GameEventSystem.Events;
using ParkingMania2.Geometry;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.PrefabManagement;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Managers;
using UnityEngine;
using AsyncOperation = UnityEngine.AsyncOperation;
using SpriteManager = ParkingMania2.UGUI.Managers.SpriteManager;

namespace ParkingMania2.Scripts.UGUI.Managers
{
    public class LoadManager : MonoBehaviour
    {
        /// <summary>
        /// The combined chain still to run. It is null when idle, so the first StartLoading wraps
        /// only the new chain.
        /// </summary>
        private IEnumerator<float> _loadingEnumerator;
        /// <summary>
        /// Handle of the coroutine stepping _loadingEnumerator, kept so a later StartLoading can
        /// stop it before starting the merged chain.
        /// </summary>
        private Coroutine _currentLoadingCoroutine;
        /// <summary>
        /// MainAtlases and MainWindows are loaded on both the menu and game paths and are never
        /// unloaded by this class.
        /// </summary>
        private readonly List<SpriteManager.AtlasName> MainAtlases = new List<SpriteManager.AtlasName>{SpriteManager.AtlasName.MainAtlas, SpriteManager.AtlasName.CardAtlas};
        private readonly List<SpriteManager.AtlasName> GameAtlases = new List<SpriteManager.AtlasName>{SpriteManager.AtlasName.GameAtlas};
        private readonly List<SpriteManager.AtlasName> MenuAtlases = new List<SpriteManager.AtlasName>{SpriteManager.AtlasName.MenuAtlas};
        private readonly List<UGUIRoot.WindowType> MainWindows = new List<UGUIRoot.WindowType>{UGUIRoot.WindowType.SettingsMenu};
        private readonly List<UGUIRoot.WindowType> GameWindows = new List<UGUIRoot.WindowType>{UGUIRoot.WindowType.HudMenu};
        private readonly List<UGUIRoot.WindowType> MenuWindows = new List<UGUIRoot.WindowType>{
            UGUIRoot.WindowType.GarageMenu, 
            UGUIRoot.WindowType.CarsMenu, 
            UGUIRoot.WindowType.StoreMenu,
            UGUIRoot.WindowType.PauseMenu
        };
        /// <summary>
        /// This class only destroys debug windows, on both the menu and game paths; nothing here
        /// creates them.
        /// </summary>
        private readonly List<UGUIRoot.WindowType> DebugWindows = new List<UGUIRoot.WindowType>
        {
            UGUIRoot.WindowType.CampaignMenu, 
            UGUIRoot.WindowType.VisualCardsDebugMenu, 
        };

        public void StartLoading(IEnumerator<float> loadEnumerator)
        {
            _loadingEnumerator = IEContinueLoading(loadEnumerator, _loadingEnumerator);
            // The stopped coroutine's enumerator continues inside the combined one, so its
            // remaining steps still run before the new ones, and one UILoadEndEvent covers both.
            if(_currentLoadingCoroutine != null)
                StopCoroutine(_currentLoadingCoroutine);
            _currentLoadingCoroutine = StartCoroutine(IEStartLoading(_loadingEnumerator));
        }

        /// <summary>
        /// The old chain goes first. When it is null (nothing running), IEProgressList skips it but
        /// still counts it, so the new chain's progress is reported in the 0.5..1 half.
        /// </summary>
        private IEnumerator<float> IEContinueLoading(IEnumerator<float> newLoadEnumerator, IEnumerator<float> oldLoadingEnumerator)
        {
            var loadEnumerators = new List<IEnumerator<float>>();
            loadEnumerators.Add(oldLoadingEnumerator);
            loadEnumerators.Add(newLoadEnumerator);
            return IEProgressList(loadEnumerators);
        }

        /// <summary>
        /// Unity waits one frame for each yielded float, so every step takes at least a frame, and
        /// each progress event carries the same value the chain yielded.
        /// </summary>
        private IEnumerator IEStartLoading(IEnumerator<float> loadingEnumerator)
        {
            ParkingMania2.Events.GameEventSystem.Instance.AddEvent(new UILoadStartEvent());
            while (loadingEnumerator.MoveNext())
            {
                ParkingMania2.Events.GameEventSystem.Instance.AddEvent(new UILoadProgressEvent(loadingEnumerator.Current, string.Empty));
                yield return loadingEnumerator.Current;
            }
            ParkingMania2.Events.GameEventSystem.Instance.AddEvent(new UILoadEndEvent());
            // Reached only when the chain runs out. A stopped coroutine never gets here, and its
            // enumerator lives on inside the merged chain.
            _loadingEnumerator = null;
        }

        public void StartGame()
        {
            StartLoading(IEProgressList(new List<IEnumerator<float>>
            {
                WaitForAdClose(),
                KillAllTweens(),
                LoadGarageScene(),
                IEProgressList(
                    MenuAtlases.Concat(MainAtlases).Select(a => LoadAtlasesAsync(a)).ToList()
                ),
                LoadTopPanelAsync(),
                LoadWindowsAsync(UGUIRoot.WindowType.GarageMenu),
                LongUnloadUnusedAssets(),
            }));
        }

        public void LoadMenu()
        {
            // Leaves the mission: the location is changed with null, game atlases and windows are
            // dropped and the player vehicle is cleared, then menu resources are built. The final
            // asset unload comes after every other step in the list.
            StartLoading(IEProgressList(new List<IEnumerator<float>>
            {
                WaitForAdClose(),
                KillAllTweens(),
                GameEngine.Instance.IEChangeLocation(null),
                
                IEProgressList(GameAtlases.Select(a => UnloadAtlasesAsync(a)).ToList()),
                IEProgressList(GameWindows.Concat(DebugWindows).Select(w => UnloadWindowsAsync(w)).ToList()),
                InitVehicles(),
                LoadGarageScene(),
                LoadTopPanelAsync(),
                IEProgressList(
                    MenuAtlases.Concat(MainAtlases).Select(a => LoadAtlasesAsync(a)).ToList()
                ),
                IEProgressList(
                    MenuWindows.Concat(MainWindows).Select(w => LoadWindowsAsync(w)).ToList()
                ),
                LongUnloadUnusedAssets()
            }));
        }

        public void RestartGame(bool isNextMission = false)
        {
            // When not advancing to the next mission, an empty action fills the middle slot, so
            // the list keeps three steps and progress still moves in thirds.
            StartLoading(IEProgressList(new List<IEnumerator<float>>
            {
                WaitForAdClose(),
                isNextMission ? RandomizePlayerVehicleObject() : IEProgressAction(() => { }),
                LongUnloadUnusedAssets()
            }));
        }

        public void LoadGame()
        {
            // Reverse of LoadMenu: menu resources are torn down before the BoxCity location loads.
            // Game assets are then created, vehicle upgrades randomized and campaign objects
            // spawned.
            StartLoading(IEProgressList(new List<IEnumerator<float>>
            {
                WaitForAdClose(),
                KillAllTweens(),
                UninitVehicles(),
                UnloadGarageScene(),
                UnloadTopPanelAsync(),
                IEProgressList(MenuAtlases.Select(a => UnloadAtlasesAsync(a)).ToList()),
                IEProgressList(MenuWindows.Concat(DebugWindows).Select(w => UnloadWindowsAsync(w)).ToList()),
                GameEngine.Instance.IEChangeLocation("BoxCity"),
                IEProgressList(
                    GameAtlases.Concat(MainAtlases).Select(a => LoadAtlasesAsync(a)).ToList()
                ),
                IEProgressList(
                    GameWindows.Concat(MainWindows).Select(w => LoadWindowsAsync(w)).ToList()
                ),
                RandomizePlayerVehicleObject(),
                IELoadCampaignObjects(),
                LongUnloadUnusedAssets()
            }));
        }

        private IEnumerator<float> WaitForAdClose()
        {
            // Yields 0 once before checking, so a first progress event is sent even when no ad is
            // showing.
            yield return 0f;

            var startDateTime = 0f;
            // Elapsed time uses unscaled delta, so it grows even when the time scale is zero.
            // After 5 seconds the step ends without yielding 1. Example: 2.5 s into the ad reports
            // 2.5 / 5 = 0.5.
            while (AdvertisementsManager.Instance.IsShowing())
            {
                startDateTime += Time.unscaledDeltaTime;
                if (startDateTime > 5)
                    yield break;
                yield return Mathf.Clamp01(startDateTime / 5);
            }

            yield return 1f;
        }

        public void StartUnloadUnusedAssets()
        {
            StartLoading(UnloadUnusedAssets());
        }

        private IEnumerator<float> LoadAtlasesAsync(SpriteManager.AtlasName atlasName)
        {
            return IEProgressAction(() => UGUIRoot.Instance.SpriteManager.LoadAtlas(atlasName));
        }

        private IEnumerator<float> UnloadAtlasesAsync(SpriteManager.AtlasName atlasName)
        {
            return IEProgressAction(() => UGUIRoot.Instance.SpriteManager.UnloadAtlas(atlasName));
        }

        private IEnumerator<float> LoadWindowsAsync(UGUIRoot.WindowType windowType)
        {
            return IEProgressAction(() => UGUIRoot.Instance.GetWindowByType(windowType).CreateWindowView());
        }

        private IEnumerator<float> UnloadWindowsAsync(UGUIRoot.WindowType windowType)
        {
            return IEProgressAction(() => UGUIRoot.Instance.GetWindowByType(windowType).DestroyWindowView());
        }

        private IEnumerator<float> LoadTopPanelAsync()
        {
            return IEProgressAction(() => UGUIRoot.Instance.TopPanelWidget.CreateWindowView());
        }

        private IEnumerator<float> UnloadTopPanelAsync()
        {
            return IEProgressAction(() => UGUIRoot.Instance.TopPanelWidget.DestroyWindowView());
        }

        private IEnumerator<float> KillAllTweens()
        {
            // Passing false kills tweens without completing them, so their end values and
            // completion callbacks are not applied.
            return IEProgressAction(() => DOTween.KillAll(false));
        }

        private IEnumerator<float> LoadGarageScene()
        {
            return IEProgressAction(() => UGUIRoot.Instance.CreateGarageScene());
        }

        private IEnumerator<float> InitVehicles()
        {
            // InitVehicles and UninitVehicles both clear the player vehicle by passing null.
            return IEProgressAction(() => WorldContainer.Instance.SetPlayerVehicle(null));
        }

        private IEnumerator<float> UninitVehicles()
        {
            return IEProgressAction(() => WorldContainer.Instance.SetPlayerVehicle(null));
        }

        private IEnumerator<float> RandomizePlayerVehicleObject()
        {
            return IEProgressAction(() =>
            {
                // One Random instance is shared by every category and skin choice in this pass.
                var r = new System.Random();

                var vehicleSale = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;

                // Locked categories keep their current upgrade. When the randomly enabled upgrade
                // is a VehicleSkin, the skin gets its own ChooseRandom call with the same
                // generator.
                foreach (var category in vehicleSale.UpgrageCategories.Where(category => !category.IsLocked))
                {
                    category.ChooseRandom(r);
                    if (category.EnabledUpgrade is VehicleSkin)
                        ((VehicleSkin) category.EnabledUpgrade).ChooseRandom(r);
                }
            });
        }

        private IEnumerator<float> UnloadGarageScene()
        {
            return IEProgressAction(() => UGUIRoot.Instance.DestroyGarageScene());
        }

        public static IEnumerator<float> LongUnloadUnusedAssets()
        {
            // Four passes each start an unload and a full GC, then wait 0.1 s of real time. While
            // waiting they report 0, 0.05, 0.1 and 0.15 for passes 0 to 3.
            for (var i = 0; i < 4; i++)
            {
                Resources.UnloadUnusedAssets();
                GC.Collect();

                var wait = new WaitForSecondsRealtime(0.1f);
                while (wait.keepWaiting)
                {
                    yield return 0.05f * i;
                }
            }

            {
                // The last unload is polled until done, with its progress scaled into 0.15..1.
                // Example: progress 0.5 gives 0.15 + 0.425 = 0.575.
                var asyncOperation = Resources.UnloadUnusedAssets();
                while (!asyncOperation.isDone)
                {
                    yield return 0.15f + asyncOperation.progress * 0.85f;
                }
            }
        }

        public static IEnumerator<float> UnloadUnusedAssets()
        {
            // Two halves: the GC step reports 0.5, then the unload reports 0.5 + progress / 2.
            return IEProgressList(new List<IEnumerator<float>>
            {
                IEProgressAction(() => { GC.Collect(); }),
                IEProgressAsyncOperation(Resources.UnloadUnusedAssets)
            });
        }

        public static IEnumerator<float> IEProgressAsyncOperation(Func<AsyncOperation> func)
        {
            // func is called on the first MoveNext, not when this enumerator is created. If the
            // operation is already done at the first check, nothing is yielded.
            var asyncOperation = func();
            while (!asyncOperation.isDone)
            {
                yield return asyncOperation.progress;
            }
        }

        /// <summary>
        /// Runs nested enumerators one after another, mapping step i with inner progress p to (i +
        /// p) / n. Example: n = 4, third step (i = 2) at 0.5 gives 2.5 / 4 = 0.625.
        /// </summary>
        public static IEnumerator<float> IEProgressList(List<IEnumerator<float>> nestedCoroutines)
        {
            for (var i = 0; i < nestedCoroutines.Count; i++)
            {
                var nestedCoroutine = nestedCoroutines[i];
                // Null entries are skipped but still count in n, so progress jumps over their
                // share.
                if (nestedCoroutine == null)
                    continue;
                while (nestedCoroutine.MoveNext())
                {
                    yield return i / (float) nestedCoroutines.Count + nestedCoroutine.Current / nestedCoroutines.Count;
                }
            }
        }

        /// <summary>
        /// Because this is an iterator, the action runs on the first MoveNext. That keeps steps in
        /// list order even though every list is built up front.
        /// </summary>
        public static IEnumerator<float> IEProgressAction(Action action)
        {
            if (action != null)
                action();
            yield return 1f;
        }
        
        
        public static IEnumerator<float> IELoadCampaignObjects()
        {
            // Collects links of every campaign mission except the currently selected one, whose
            // objects are excluded here.
            var links = PlayerManager.Instance.Player.Campaign.MissionPacks
                .SelectMany(p => p.Missions)
                .OfType<BaseCampaignMission>()
                .Where(mission => mission != FsmHelper.FsmInfo.SelectedMissionState.Mission)
                    .SelectMany(m => m.WorldObjects).ToList();
            for (var i = 0; i < links.Count; i++)
            {
                InstantiateWorldObject(links[i]);
                // Progress after each spawn is (i + 1) / count; for example, the second of four
                // reports 0.5. With no links, only the final 1 is yielded.
                yield return (i + 1) / (float) links.Count;
            }
            yield return 1f;
        }

        private static void InstantiateWorldObject(CampaignWorldObjectLink link)
        {
            var gameObject = ResourceManager.Instance.Instantiate(link.ResourceLink);
            // Unity's bool conversion is false for both a null result and a destroyed object; in
            // either case the link is skipped.
            if (!gameObject)
                return;
            gameObject.name = "CampaignWorldObject_" + link.GetName();
            gameObject.transform.position = link.Position.ToVector3();
            // The stored angles are applied as Euler degrees.
            gameObject.transform.rotation = Quaternion.Euler(link.Angles.ToVector3());
            gameObject.AddComponent<FreezingObject>();
            gameObject.SetActive(true);
        }
    }
}
