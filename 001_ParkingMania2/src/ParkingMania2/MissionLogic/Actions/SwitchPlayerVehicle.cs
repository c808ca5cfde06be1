/*
 * Makes the vehicle under a chosen VehicleVisualizer the one the player drives. This path applies
 * when that vehicle is a different, purchased car in the player's garage. The current campaign
 * mission is moved from the old garage entry to the new one, and the garage selection and selected
 * mission state are updated. The visualizer's position is stored on the new entry, and the camera
 * follows the new player vehicle. In every other case only the world's player vehicle and the
 * camera target switch to the visualizer's instance. The action finishes in the same frame.
 */
namespace ParkingMania2.MissionLogic.Actions
{
    using System;
    using System.Collections.Generic;
    using HutongGames.PlayMaker;
    using ParkingMania2.Economy;
    using ParkingMania2.Economy.Core.Fsm;
    using ParkingMania2.Economy.Existing;
    using ParkingMania2.Economy.Missions;
    using ParkingMania2.Economy.Visualization;
    using ParkingMania2.Engine;
    using ParkingMania2.Geometry;
    using ParkingMania2.MissionLogic.Helpers;

    [ActionCategory("PM2 Actions")]
    [Tooltip("Switches player vehicle")]
    public class SwitchPlayerVehicle : FsmStateAction
    {
        #region Fields

        [UIHint(UIHint.Variable)]
        [CheckForComponent(typeof(VehicleVisualizer))]
        [Tooltip("VehicleVisualizator to set as player vehicle")]
        public FsmOwnerDefault VehicleVisualizer;

        private static Stack<Action> _switchRestrore = new Stack<Action>();

        #endregion

        #region Public Methods

        public override void Reset()
        {
            VehicleVisualizer = new FsmOwnerDefault();
        }

        public override void OnEnter()
        {
            VehicleVisualizer vehicleVisualizer = Fsm.GetOwnerDefaultTarget(this.VehicleVisualizer).GetComponent<VehicleVisualizer>();
            Garage garage = PlayerManager.Instance.Player.Garage;

            // The garage entry is looked up by the name of the visualizer's vehicle object. When
            // no entry matches, the result is null and the else branch runs.
            VehicleSaleInfo vehicleSaleInfo = garage.GetVehicleById(vehicleVisualizer.Vehicle.name);
            VehicleSaleInfo selectedVehicleSaleInfo = garage.SelectedVehicleInfo;

            if (selectedVehicleSaleInfo != vehicleSaleInfo && vehicleSaleInfo != null && vehicleSaleInfo.IsPurchased)
            {
                if (vehicleSaleInfo.IsBroken)
                {
                    // A broken vehicle is given a small non-zero health before it is selected.
                    vehicleSaleInfo.SetHealth(0.01f);
                }

                //Keep ref
                AbstractMission abstractMission = GameEngine.Instance.LevelLogic.CurrentCampaignMission as AbstractMission;

                // The current campaign mission must be an AbstractMission here. It is removed from
                // the previously selected vehicle before being attached to the new one.
                selectedVehicleSaleInfo.RemoveActiveMission(abstractMission);

                //Apply new vehicle current mission
                abstractMission.Vehicle = vehicleSaleInfo;
                vehicleSaleInfo.AddActiveMission(abstractMission);

                garage.SetSelectedVehicleInfo(vehicleSaleInfo);

                //Valid selected mission
                FsmHelper.FsmInfo.SelectedMissionState.Mission = abstractMission;

                // Stores the visualizer's world position and its yaw on the garage entry as the
                // new vehicle's position.
                vehicleSaleInfo.SetPosition(vehicleVisualizer.transform.position.ToVector3g(), vehicleVisualizer.transform.eulerAngles.y);
                // After the selection changes, the visualizer takes WorldContainer's current
                // player vehicle as its instance, and the camera then follows that instance.
                vehicleVisualizer.VehicleInstance = WorldContainer.Instance.CurrentPlayerVehicle;

                CameraMovement.Instance.SetTargetVehicleObjectGameView(vehicleVisualizer.VehicleInstance);
            }
            else
            {
                // Runs when the vehicle is already selected, is not in the garage, or is not
                // purchased. Garage and mission state are left unchanged.
                WorldContainer.Instance.SetPlayerVehicle(vehicleVisualizer.VehicleInstance);
                CameraMovement.Instance.SetTargetVehicleObjectGameView(vehicleVisualizer.VehicleInstance);
            }

            Finish();
        }

        #endregion
    }
}
