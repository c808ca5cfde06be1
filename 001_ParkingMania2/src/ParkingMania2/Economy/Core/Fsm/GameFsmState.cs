using ParkingMania2.Economy.Visualization;
using UnityEngine;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The game. It remembers what the dialogs of a running game decided (broken vehicle, restart,
    /// next mission) for the transitions that end or restart it, and places the player's vehicle
    /// where a teleport asked once the game is entered.
    /// </summary>
    public class GameFsmState : State
    {
        public GameFsmState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }

        public bool IsVehicleBroken { get; set; }

        public bool CanRestart { get; set; }

        public bool IsNextMission { get; set; }

        /// <summary>
        /// A teleport that waits for the game to be entered.
        /// </summary>
        public AbstractTeleportControlEvent Teleport { get; set; }

        /// <summary>
        /// Places the player's vehicle, if one is in the world, at the teleport's target.
        /// </summary>
        public static void MoveVehicle(AbstractTeleportControlEvent teleport)
        {
            var vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
            if (vehicle != null)
                vehicle.MoveTO(teleport.Target.ToVector3(), Quaternion.Euler(0f, teleport.YAngle, 0f));
        }

        /// <summary>
        /// A game is entered with nothing decided yet.
        /// </summary>
        protected override void OnActivated()
        {
            IsVehicleBroken = false;
            CanRestart = false;
            IsNextMission = false;
            if (Teleport != null)
            {
                MoveVehicle(Teleport);
                Teleport = null;
            }
        }
    }
}
