/*
 * Describes one map chunk. Bounds and path are persisted fields. Scene roots, counters, parking
 * references and state are filled at run time: fsIgnore keeps them out of FullSerializer output,
 * and the counters use NonSerialized. New entries start in the NotLoaded state.
 */
using System.Collections.Generic;
using FullSerializer;
using UnityEngine;

namespace ParkingMania2.Engine
{
    [System.Serializable]
    [fsObject]
    public class MapChunkInfo
    {
        public Bounds bounds;
        public string path;

        [fsIgnore]
        public bool Loaded = false;
        [fsIgnore]
        public GameObject ChunkRoot = null;

        [fsIgnore]
        public GameObject ObjectsRoot = null;

        [fsIgnore]
        public GameObject PrefabsRoot = null;

        [System.NonSerialized]
        public int TotalObjects;

        [System.NonSerialized]
        public int LoadedObjects;

        [fsIgnore]
        public List<ParkingPlacePrefabReference> ParkingPlacePrefabs = new List<ParkingPlacePrefabReference>(0);

        public MapChunkInfo()
        {
            State = MapChunkState.NotLoaded;
        }

        [fsIgnore]
        public MapChunkState State { get; set; }

        /// <summary>
        /// True once at least one object has been counted as loaded.
        /// </summary>
        public bool CanUnload
        {
            get { return LoadedObjects > 0; }
        }


        /// <summary>
        /// The root is destroyed through Unity, and the counters and state go back to their
        /// starting values.
        /// </summary>
        public void DestroyChunk()
        {
            ParkingPlacePrefabs.Clear();
            UnityEngine.Object.Destroy(ChunkRoot);
            ChunkRoot = null;
            State = MapChunkState.NotLoaded;
            LoadedObjects = TotalObjects = 0;
        }
    }
}
