/*
 * Streams map objects in over several frames. Initialize adds a OneChunkLoader component if no
 * loader exists yet, initializes it, and starts a coroutine that runs every frame. Each run pulls
 * objects from the loader and activates them, or deactivates objects the loader returns for
 * unload. The per-frame budget follows unscaled time at 60 objects per second. It is a fixed 75
 * while GameInfo reports pause or main menu. FixedUpdate stamps the frame count so the coroutine
 * can tell whether physics ran this frame. Initialize and Unitialize must alternate, because
 * starting or stopping the processor twice throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParkingMania2.Algorithms.Loading;
using ParkingMania2.City;
using ParkingMania2.Waypoints;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.Engine
{
    public class DynamicMapLoader : MonoBehaviour, ILocationSystem {

        public const string ScenesDirectory = "MapChunks/Scenes/";
        public const string PrefabDirectory = "MapChunks/Prefabs/";

        private const int MinimumCoroutineActionsPerCall = 1;
        /// <summary>
        /// In pause or main menu this fixed budget replaces the time-based one, and accumulated
        /// time is discarded.
        /// </summary>
        private const int CoroutineActionsPerCallWhenPaused = 75;
        private const int ObjectsPerSecond = 60;

        private IChunkLoader _chunkLoader;

        public IChunkLoader ChunkLoader
        {
            get { return _chunkLoader; }
        }

        /// <summary>
        /// Starts at -1, so it matches no frame until the first FixedUpdate. The coroutine compares
        /// it with Time.frameCount.
        /// </summary>
        private int _lastFixedFrameCount = -1;

        private float _lastUpdateTime;

        void FixedUpdate()
        {
            _lastFixedFrameCount = Time.frameCount;
        }

        private Coroutine _coroutineQueueProcessor;

        /// <summary>
        /// The loader is created only on the first call. A second Initialize without Unitialize
        /// re-initializes the loader and then throws when starting the processor.
        /// </summary>
        public void Initialize(Location location, WaypointsRoot waypointsRoot) {
            if (_chunkLoader == null)
                _chunkLoader = gameObject.AddComponent<OneChunkLoader>();

            ((ILocationSystem)_chunkLoader).Initialize(location, waypointsRoot);
            StartCoroutineQueueProcessor();
        }

        /// <summary>
        /// The loader is uninitialized before the coroutine stops. Throws if the processor is not
        /// running.
        /// </summary>
        public void Unitialize(Location location, WaypointsRoot waypointsRoot)
        {
            ((ILocationSystem)_chunkLoader).Unitialize(location, waypointsRoot);
            StopCoroutineQueueProcessor();
        }

        /// <summary>
        /// Destroyed or null objects are skipped. Any action other than Unload activates.
        /// </summary>
        private void CoroutineGameObjectAction(GameObject gameObject, LoadingQueue.LoadAction action)
        {
            if (gameObject == null)
                return;

            if (action == LoadingQueue.LoadAction.Unload)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }

        private void StartCoroutineQueueProcessor()
        {
            if (_coroutineQueueProcessor == null)
                _coroutineQueueProcessor = StartCoroutine(CoroutineQueueProcessor());
            else
                throw new InvalidOperationException("StartCoroutineQueueProcessor already started");
        }

        private void StopCoroutineQueueProcessor()
        {
            if (_coroutineQueueProcessor != null)
            {
                StopCoroutine(_coroutineQueueProcessor);
                _coroutineQueueProcessor = null;
            }
            else
                throw new InvalidOperationException("StartCoroutineQueueProcessor already stopped");
        }

        /// <summary>
        /// Time owed is carried in deltaTime across frames. It can go negative when more objects
        /// were processed than the elapsed time paid for, and that debt delays later batches.
        /// </summary>
        private IEnumerator CoroutineQueueProcessor()
        {
            var deltaTime = 0f;
            while (true)
            {
                deltaTime += Time.unscaledDeltaTime;
                // Example: 0.05 s accumulated gives ceil(3.0) = 3 objects due.
                var deltaTimeCount = Mathf.CeilToInt(deltaTime*ObjectsPerSecond);
                
                Boolean isGamePause = GameInfo.IsGamePaused;
                Boolean isMainMenu = GameInfo.IsMainMenu;
                // Processing happens in pause or menu, on frames without a FixedUpdate, or once at
                // least three objects are due. Physics frames with fewer due objects only
                // accumulate time.
                if (isGamePause || isMainMenu || _lastFixedFrameCount != Time.frameCount || deltaTimeCount >= 3)
                {
                    var min = !isGamePause && !isMainMenu ? MinimumCoroutineActionsPerCall : CoroutineActionsPerCallWhenPaused;

                    if (!isGamePause && !isMainMenu)
                    {
                        if (deltaTime > 0)
                        {
                            // Example: deltaTime 0.02 gives ceil(1.2) = 2 objects. Subtracting
                            // 2/60 leaves about -0.0133 owed to the next frame. If deltaTime is
                            // zero or negative, one object is still processed without being
                            // charged.
                            min = Mathf.Max(min, deltaTimeCount);
                            deltaTime -= min/(float) ObjectsPerSecond;
                        }
                    }
                    else
                    {
                        // Paused frames do not build up a backlog of time for when play resumes.
                        deltaTime = 0f;
                    }

                    // Loads always take priority. Unloads run only when the load queue returns
                    // null.
                    while (min-- > 0)
                    {
                        try
                        {
                            GameObject obj;
                            if ((obj = _chunkLoader.GetObjectForLoad()) != null)
                            {
                                CoroutineGameObjectAction(obj, LoadingQueue.LoadAction.Load);
                            }
                            else if ((obj = _chunkLoader.GetObjectForUnload()) != null)
                            {
                                CoroutineGameObjectAction(obj, LoadingQueue.LoadAction.Unload);
                            }
                            else
                            {
                                // Both queues being empty clears accumulated time, so idle periods
                                // do not cause a burst later.
                                deltaTime = 0f;
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception still uses one unit of the budget, and the loop
                            // continues with the next object.
                            TorralioLogger.Exception("DynamicMapLoader: ", e);
                        }
                    }
                }

                // Yields once per frame. The loop ends only when StopCoroutine is called.
                yield return null;
            }
        }

        /// <summary>
        /// Forwards to the loader, which stores the chunk's roots by index. Requires Initialize to
        /// have created the loader.
        /// </summary>
        public void InitChunk(int num, MapChunk chunk)
        {
            _chunkLoader.InitChunk(num, chunk);
        }

        public void UpdateParkingPlaces(FreezingObject freezingObject)
        {
            if (_chunkLoader != null )
            {
                _chunkLoader.UpdateParkingPlaces(freezingObject);
            }
        }

        /// <summary>
        /// Hands back the loader's enumerator so the caller can step it, for example as a
        /// coroutine.
        /// </summary>
        public IEnumerator UnloadAllChunks()
        {
            return _chunkLoader.UnloadAllChunks();
        }
    }
}
