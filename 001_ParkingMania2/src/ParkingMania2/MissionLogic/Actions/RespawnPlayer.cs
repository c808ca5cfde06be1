/*
 * Restores the player's current vehicle when the state is entered, then finishes; if there is no
 * player vehicle, it only finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Engine;
using ParkingMania2.Economy.Visualization;

namespace ParkingMania2.MissionLogic.Actions
{
    [ActionCategory("PM2 Actions")]
    public class RespawnPlayer : FsmStateAction
    {
        ///<summary>
        /// Code that runs on entering the state.
        ///</summary>
        public override void OnEnter()
        {
            Vehicles.Vehicle v = WorldContainer.Instance.CurrentPlayerVehicle;
            if (v != null)
                v.Restore();
            
            Finish();
        }
    }
}
