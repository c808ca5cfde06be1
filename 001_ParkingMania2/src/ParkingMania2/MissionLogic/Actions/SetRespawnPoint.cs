/*
 * Replaces the level's respawn positions with the transforms of the listed visualizer objects when
 * the state is entered.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.Engine;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Actions")]
    public class SetRespawnPoint : FsmStateAction
    {
        [CheckForComponent(typeof(VehicleVisualizer))]
        [UnityEngine.Tooltip("VehicleVisualizator to set respawn point to")]
        public FsmGameObject[] VehicleVisualizers;

        public override void Reset()
        {
            VehicleVisualizers = new FsmGameObject[0];
        }

        public override void OnEnter()
        {
            // The transforms go into a new array in list order, so respawn entry i is the
            // visualizer at index i.
            Transform[] transforms = new Transform[VehicleVisualizers.Length];
            for (int i = 0; i < VehicleVisualizers.Length; i++)
            {
                if (VehicleVisualizers[i] != null &&
                    VehicleVisualizers[i].Value != null)
                {
                    transforms[i] = VehicleVisualizers[i].Value.transform;
                }
                else
                {
                    // Any missing entry logs an error and returns before Finish. The previous
                    // respawn positions stay in place and the action does not finish.
                    TorralioLogger.Error("Null respawn point", Owner);
                    return;
                }
            }

            // An empty list also reaches this line and assigns an empty array.
            GameEngine.Instance.LevelLogic.RespawnPositions = transforms;

            Finish();
        }
    }
}
