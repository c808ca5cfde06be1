/*
 * Runs when the app reports low memory: it unloads unused assets and forces garbage collection
 * twice, but only if at least one second of real time has passed since the last run.
 */
using System;
using ParkingMania2;
using UnityEngine;
using Object = UnityEngine.Object;

public class MemoryManager : MonoBehaviour
{
    private float _nextTimeToCollect;

	public void ReceivedMemoryWarning(String message)
	{
		TorralioLogger.Warn("Memory Manager -> RECEIVED LOW MEMORY WARNING!");

	    if (Time.realtimeSinceStartup >= _nextTimeToCollect)
	    {

            Resources.UnloadUnusedAssets();
            GC.Collect();
            Resources.UnloadUnusedAssets();
            GC.Collect();
            // _nextTimeToCollect starts at 0, so the first warning always collects. Any warning
            // within the next second only logs.
            _nextTimeToCollect = Time.realtimeSinceStartup + 1f;
            TorralioLogger.Log("Memory Manager -> Collect and Unload complete!");
	    }
	}
}
