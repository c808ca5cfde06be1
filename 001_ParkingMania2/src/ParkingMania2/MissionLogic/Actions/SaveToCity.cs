/*
 * Registers scene objects as mission objects in the level logic when the state is entered. Each
 * ObjectVisualizer under ObjectsRoot is checked for a ResourceLink on its prefab. Those that have
 * one are recorded with the visualizer's current position and rotation.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Helpers;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Actions")]
    public class SaveToCity : FsmStateAction
    {
        public FsmGameObject ObjectsRoot;

        public override void Reset()
        {
            ObjectsRoot = new FsmGameObject { UseVariable = false, Value = null };
        }

        public override void OnEnter()
        {
            // This overload does not return inactive visualizers, so they are not saved.
            ObjectVisualizer[] visualizers = ObjectsRoot.Value.GetComponentsInChildren<ObjectVisualizer>();

            foreach (var obj in visualizers)
            {
                ResourceLink link = obj.Prefab.GetComponent<ResourceLink>();

                if (link != null)
                {
                    GameEngine.Instance.LevelLogic.AddMissionObject(link, obj.transform.position, obj.transform.rotation);
                }
            }

            Finish();
        }
    }
}
