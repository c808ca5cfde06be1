/*
 * Loads every chunk of a location as an additive scene, one at a time, and feeds their objects to
 * DynamicMapLoader. Each tick, LoadNearChunks starts a load for the first chunk without a
 * ChunkRoot unless one is already loading. InitChunk, reached through DynamicMapLoader.InitChunk,
 * records a chunk's roots and queues it. UpdateTick then activates one queued chunk per tick,
 * queues its children and posts progress. GetObjectForLoad hands those children out and posts
 * InstantLoadEndEvent once the queue is empty after every chunk has been counted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParkingMania2.City;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Waypoints;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;

namespace ParkingMania2.Engine
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class OneChunkLoader : MonoBehaviour, IChunkLoader, ILocationSystem
    {
        public event ParamEventHandler InstantLoadBegin;
        public event ParamEventHandler InstantLoadProgress;

        /// <summary>
        /// Before Initialize the array is empty and the counter is -1, so this reads true. After
        /// Unitialize it reads false.
        /// </summary>
        public bool IntantLoadCompleted { get { return _mapChunksInfo != null && _instantLoadAwaitChunks < 0; } }

        /// <summary>
        /// -1 means no instant load is pending. Otherwise it holds the chunk count set by
        /// Initialize.
        /// </summary>
        private int _instantLoadAwaitChunks = -1;
        private int _loadedChunks = 0;

        private MapChunkInfo[] _mapChunksInfo = new MapChunkInfo[0];

        /// <summary>
        /// Keeps scene loads serial: LoadNearChunks starts nothing while this is set.
        /// </summary>
        private bool _loading = false;
        private AssetBundle mapBundle;

        private List<MapChunkInfo> activatingChunkList = new List<MapChunkInfo>();
        private readonly Queue<GameObject> _gameObjects = new Queue<GameObject>();
		
		/// <summary>
		/// num must index the current location's chunks. Setting ChunkRoot also marks the chunk as
		/// loaded for LoadNearChunks.
		/// </summary>
		public void InitChunk(int num, MapChunk chunk)
		{
            _mapChunksInfo[num].ChunkRoot = chunk.gameObject;
            _mapChunksInfo[num].ObjectsRoot = chunk.ObjectsRoot;
            _mapChunksInfo[num].PrefabsRoot = chunk.PrefabsRoot;
            _mapChunksInfo[num].ParkingPlacePrefabs = chunk.ParkingPlacePrefabs;

            activatingChunkList.Add(_mapChunksInfo[num]);
		}

        /// <summary>
        /// Drops the chunk array, waits one frame, then waits for Resources.UnloadUnusedAssets to
        /// finish.
        /// </summary>
        public IEnumerator ClearData()
        {
            _mapChunksInfo = new MapChunkInfo[0];
            yield return null;
            yield return Resources.UnloadUnusedAssets();
        }

        public IEnumerator LoadAssets()
        {
            string baseURL = "file://" + Application.temporaryCachePath + "/android_HD.unity3d";

            yield return false;
        }
		
		private void ActivateChunk(MapChunkInfo info)
		{
			// Both counters are reset here. Nothing in this class raises them again.
			info.TotalObjects = info.LoadedObjects = 0;

            ActivateChunkGameObject(info.ObjectsRoot);
            // Prefab objects are queued only while the traffic manager is enabled.
            if (GameEngine.Instance.TrafficManager.enabled)
            {
                ActivateChunkGameObject(info.PrefabsRoot);
            }
		}

        /// <summary>
        /// Keeps the location's own array, so chunk state is written into the Location's entries.
        /// </summary>
        public void Initialize(Location location, WaypointsRoot waypointsRoot)
        {
            _mapChunksInfo = location.Chunks;
            _instantLoadAwaitChunks = _mapChunksInfo.Length;
        }

        /// <summary>
        /// UnloadAllChunks reads _mapChunksInfo, so it has to run before this sets it to null.
        /// </summary>
        public void Unitialize(Location location, WaypointsRoot waypointsRoot)
        {
            _gameObjects.Clear();
            _instantLoadAwaitChunks = -1;
            _loadedChunks = 0;
            _mapChunksInfo = null;
        }

        private void Update()
        {
            UpdateTick();
        }

        /// <summary>
        /// The tick runs on physics steps as well as on frames.
        /// </summary>
        void FixedUpdate()
        {
            Update();
        }
		
		/// <summary>
		/// Activates at most one chunk per tick. Example: with 4 chunks, the second activation
		/// reports 2/4 = 0.5.
		/// </summary>
		private void UpdateTick()
		{
			if(activatingChunkList.Count > 0)
			{
				var info = activatingChunkList[0];
				activatingChunkList.RemoveAt(0);
				ActivateChunk(info);

                _loadedChunks++;

				GameEventSystem.Instance.AddEvent(
	            new 
	            InstantLoadProgressEvent((float)_loadedChunks / (float)_instantLoadAwaitChunks,
                                                            "Loading " + GameEngine.Instance.LocationName + " " + info.path));
			}

			LoadNearChunks();
		}

        /// <summary>
        /// Example: with 3 chunks the end event fires when the queue empties after the third
        /// activation. Both counters then reset, and -1 never equals 0 again, so the event fires
        /// once. A location with 0 chunks fires it on the first call.
        /// </summary>
        public GameObject GetObjectForLoad()
        {
            if (_gameObjects.Count == 0)
            {
                if (_instantLoadAwaitChunks == _loadedChunks)
                {
                    GameEventSystem.Instance.AddEvent(new InstantLoadEndEvent());
                    _instantLoadAwaitChunks = -1;
                    _loadedChunks = 0;
                }
                return null;
            }

            return _gameObjects.Dequeue();
        }

        /// <summary>
        /// Never supplies objects to unload, so DynamicMapLoader only activates.
        /// </summary>
        public GameObject GetObjectForUnload()
        {
            return null;
        }
		
        /// <summary>
        /// Chunks are taken in array order and bounds are not consulted. Returns true if a load was
        /// started.
        /// </summary>
        private bool LoadNearChunks()
        {
            if (_loading == true)
                return false;

            foreach(MapChunkInfo info in _mapChunksInfo)
            {
                if (info.ChunkRoot != null) {
                    continue;
                }

                StartCoroutine( LoadChunk(info) ); return true;
            }
      
            return false;
        }

        private IEnumerator LoadChunk(MapChunkInfo info)
        {
            _loading = true;
            yield return StartCoroutine(LoadChunkAsync(info));
            // Needs ChunkRoot to have been set by InitChunk while the scene loaded. The root is
            // then reparented under this loader.
            info.ChunkRoot.transform.SetParent(transform);
            _loading = false;
        }

        private IEnumerator LoadChunkAsync(MapChunkInfo info)
        {
            var async = SceneManager.LoadSceneAsync(info.path, LoadSceneMode.Additive);
            yield return async;
        }

        private bool ActivateChunkGameObject(GameObject root)
        {
            if (root == null)
                return false;

            // An already active root returns early, so only its first activation queues children.
            if (!root.activeSelf)
            {
                root.SetActive(true);
            }
            else
            {
                return true;
            }
            
            if (root.transform.childCount > 0)
            {
                // Only direct children are queued. DynamicMapLoader activates them a few per
                // frame.
                foreach (Transform obj in root.transform)
                    _gameObjects.Enqueue(obj.gameObject);
            }

            return true;
        }

        /// <summary>
        /// Clears pending work, destroys each chunk root and yields the fraction done. With 4
        /// chunks it yields 0, 0.25, 0.5, 0.75, then 1.
        /// </summary>
        public IEnumerator<float> UnloadAllChunks()
        {
            _gameObjects.Clear();
            activatingChunkList.Clear();
            for (int i = 0; i < _mapChunksInfo.Length; i++)
            {
                UnloadChunk(_mapChunksInfo[i]);
                yield return i / (float)_mapChunksInfo.Length;
            }

            yield return 1f;
        }

        private void UnloadChunk(MapChunkInfo info)
        {
            // Null entries and chunks that were never loaded are skipped.
            if (info == null || info.ChunkRoot == null)
                return;

            UnityObject.Destroy(info.ChunkRoot);

        }

        /// <summary>
        /// Walks only loaded chunks and asks each non-null parking reference to check its spawn
        /// points.
        /// </summary>
        public void UpdateParkingPlaces()
        {
            foreach (MapChunkInfo chunkInfo in _mapChunksInfo)
            {
                if (chunkInfo.ChunkRoot != null) 
                {
                    foreach (ParkingPlacePrefabReference chunkInfoParkingPlacePrefab in chunkInfo.ParkingPlacePrefabs)
                    {
                        if (chunkInfoParkingPlacePrefab != null)
                        {
                            chunkInfoParkingPlacePrefab.CheckSpawnPoints();
                        }   
                    }                   
                }
            }
        }

        /// <summary>
        /// Same walk as above, passing the freezing object on to each check.
        /// </summary>
        public void UpdateParkingPlaces(FreezingObject freezingObject)
        {
            foreach (MapChunkInfo chunkInfo in _mapChunksInfo)
            {
                if (chunkInfo.ChunkRoot != null) 
                {
                    foreach (ParkingPlacePrefabReference chunkInfoParkingPlacePrefab in chunkInfo.ParkingPlacePrefabs)
                    {
                        if (chunkInfoParkingPlacePrefab != null)
                        {
                            chunkInfoParkingPlacePrefab.CheckSpawnPoints(freezingObject);
                        }   
                    }                   
                }
            }
        }
    }
}
