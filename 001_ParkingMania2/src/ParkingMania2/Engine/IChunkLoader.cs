/*
 * Declares chunk loading: chunks are registered by number, assets load and data clears through
 * coroutine enumerators, objects are handed out for load and unload, and parking places refresh.
 * Instant loading reports its start, progress and IntantLoadCompleted.
 */
using ParkingMania2.City;
using ParkingMania2.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.Engine
{
    public interface IChunkLoader
    {
        event ParamEventHandler InstantLoadBegin;
        event ParamEventHandler InstantLoadProgress;

        bool IntantLoadCompleted { get; }

        void InitChunk(int num, MapChunk chunk);

        IEnumerator LoadAssets();

        GameObject GetObjectForLoad();

        GameObject GetObjectForUnload();

        IEnumerator<float> UnloadAllChunks();

        void UpdateParkingPlaces();

        void UpdateParkingPlaces(FreezingObject freezingObject);

        IEnumerator ClearData();
    }
}
