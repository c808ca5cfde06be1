/*
 * A PlayMaker action that attaches a trailer to a tractor or detaches it, finishing in the same
 * frame. When attaching with an attach-button prefab, it keeps listening after finishing. If the
 * joint to that tractor breaks, a button appears on the trailer, and clicking it re-attaches the
 * pair. These handlers stay until the mission finishes or the tractor gets a trailer by other
 * means; Unsubscribe then removes them and destroys the button.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Engine;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.UGUI.World;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
    [HutongGames.PlayMaker.ActionCategory("PM2 Actions")]
    public class AttachDetachTrailer : HutongGames.PlayMaker.FsmStateAction
    {
        [HutongGames.PlayMaker.Tooltip("VehicleVisualizator tractor for trailer")]
        [HutongGames.PlayMaker.CheckForComponent(typeof(VehicleVisualizer))]
        [HutongGames.PlayMaker.UIHint(HutongGames.PlayMaker.UIHint.Variable)]
        public HutongGames.PlayMaker.FsmOwnerDefault TractorVisualizer;

        [HutongGames.PlayMaker.Tooltip("VehicleVisualizator trailer attached to tractor ")]
        [HutongGames.PlayMaker.CheckForComponent(typeof(VehicleVisualizer))]
        [HutongGames.PlayMaker.UIHint(HutongGames.PlayMaker.UIHint.Variable)]
        public HutongGames.PlayMaker.FsmOwnerDefault TrailerVisualizer;

        [HutongGames.PlayMaker.Tooltip("Attach or detach trailer")]
        public bool AttachTrailer;

        /// <summary>
        /// KeepRotation and Breakable are passed through to AttachToTractor on every attach,
        /// including re-attaches from the button.
        /// </summary>
        public bool KeepRotation;
        public bool Breakable;
        public HutongGames.PlayMaker.FsmGameObject DefaultAttachButton;
        /// <summary>
        /// Whether the trailer counts as a required object of the level while it is detached after
        /// a break.
        /// </summary>
        public HutongGames.PlayMaker.FsmBool RequiredObject;

        private ICampaignMission _mission;
        private IVehiclePhysics _trailerPhysics;
        private IVehiclePhysics _tractorPhysics;

        private UI_WorldObjectButton _button;
        /// <summary>
        /// True only during this action's own AttachToTractor call, so a TrailerAttached event
        /// raised inside that call is not taken for an outside attach.
        /// </summary>
        private bool _isAttaching;

        public override void Reset()
        {
            TractorVisualizer = new HutongGames.PlayMaker.FsmOwnerDefault();
            TrailerVisualizer = new HutongGames.PlayMaker.FsmOwnerDefault();

            AttachTrailer = true;
            KeepRotation = true;
            Breakable = true;
            DefaultAttachButton = new HutongGames.PlayMaker.FsmGameObject();
            RequiredObject = new HutongGames.PlayMaker.FsmBool();
            RequiredObject.UseVariable = false;
            RequiredObject.Value = true;
        }

        public override void OnEnter()
        {
            // The tractor is looked up only when attaching; detaching needs just the trailer.
            VehicleVisualizer tractorVisualizer = null;
            if (AttachTrailer)
            {
                tractorVisualizer = Fsm.GetOwnerDefaultTarget(TractorVisualizer).GetComponent<VehicleVisualizer>();
            }

            var trailerVisualizer =
                Fsm.GetOwnerDefaultTarget(TrailerVisualizer).GetComponent<VehicleVisualizer>();

            _isAttaching = false;
            if (AttachTrailer)
            {
                Attach(tractorVisualizer.VehicleInstance.VehiclePhysics,
                    trailerVisualizer.VehicleInstance.VehiclePhysics);
            }
            else
            {
                trailerVisualizer.VehicleInstance.VehiclePhysics.DetachFromTractor();
            }

            // Handlers are set up only when attaching and a button prefab is given.
            if (AttachTrailer && DefaultAttachButton.Value != null)
            {
                // Drops the handlers of an earlier entry, using the old mission and vehicles,
                // before these fields are overwritten; doing it later would leave the old handlers
                // subscribed.
                if (_mission != null)
                {
                    Unsubscribe(_mission, false);
                }
                
                _mission = GameEngine.Instance.LevelLogic.CurrentCampaignMission;
                _mission.MissionFinished += Unsubscribe;

                _tractorPhysics = tractorVisualizer.VehicleInstance.VehiclePhysics;
                _trailerPhysics = trailerVisualizer.VehicleInstance.VehiclePhysics;
                _trailerPhysics.JointBroken += OnJointBroken;
                _tractorPhysics.TrailerAttached += OnTrailerAttached;
            }

            Finish();
        }

        private void Attach(IVehiclePhysics tractor, IVehiclePhysics trailer)
        {
            _isAttaching = true;
            trailer.AttachToTractor(tractor, KeepRotation, Breakable);
            _isAttaching = false;
        }

        /// <summary>
        /// Any attach to the tracked tractor not made by this action ends the tracking.
        /// </summary>
        private void OnTrailerAttached(IVehiclePhysics tractor)
        {
            if (_isAttaching)
            {
                return;
            }

            Unsubscribe(_mission, false);
        }

        private void OnJointBroken(IVehiclePhysics trailer, IVehiclePhysics tractor)
        {
            // Breaks that involve another tractor are ignored.
            if (ReferenceEquals(tractor, _tractorPhysics) == false)
            {
                return;
            }

            // The button is built once and reused on later breaks; SetParent with false keeps its
            // local placement, centred on the trailer.
            if (_button == null)
            {
                var go = (GameObject)Object.Instantiate(DefaultAttachButton.Value);
                go.transform.SetParent(trailer.GameObject.transform, false);
                go.transform.localPosition = Vector3.zero;
                _button = go.GetComponentInChildren<UI_WorldObjectButton>(true);
                _button.OnButtonClick += OnAttachButtonClick;
            }

            _button.Show(Vector3.zero);

            if (RequiredObject.Value == true)
            {
                GameEngine.Instance.LevelLogic.AddRequiredObject(_trailerPhysics.GameObject.transform);
            }
        }

        /// <summary>
        /// Re-attaches the stored pair; if the attach raises TrailerAttached during the call, the
        /// _isAttaching flag keeps it from unsubscribing, so a later break shows the button again.
        /// </summary>
        private void OnAttachButtonClick(UI_WorldObjectButton obj)
        {
            _button.Hide();
            Attach(_tractorPhysics, _trailerPhysics);

            if (RequiredObject.Value == true)
            {
                GameEngine.Instance.LevelLogic.RemoveRequiredObject(_trailerPhysics.GameObject.transform);
            }
        }

        /// <summary>
        /// Removes the mission, joint and attach handlers and destroys the button; it relies on the
        /// stored mission and vehicles, which OnEnter sets together.
        /// </summary>
        private void Unsubscribe(IMission mission, bool completed)
        {
            _mission.MissionFinished -= Unsubscribe;

            _trailerPhysics.JointBroken -= OnJointBroken;
            _tractorPhysics.TrailerAttached -= OnTrailerAttached;

            if (_button != null)
            {
                _button.Hide();
                Object.Destroy(_button.gameObject);
            }
        }
    }
}
