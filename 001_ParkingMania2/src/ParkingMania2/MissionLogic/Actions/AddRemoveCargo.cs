/*
 * A PlayMaker state action that loads cargo onto the player's vehicle, or unloads it, while the
 * vehicle stays correctly parked. OnEnter resolves the vehicle and finds the cargo platform on it
 * or on a trailer in its chain. It also gathers the cargo visualizers and, for unloading, their
 * matching drop places. OnUpdate pauses progress while parking is wrong, grants a one-off parking
 * reward, and moves cargo one by one as a timer fills the world-space indicator, finishing once
 * the timer passes CargoDelay. When loading with default drop behaviour, cargo drop events keep
 * the level's required-object list in step until the mission ends.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.UGUI.World;
using ParkingMania2.Vehicles;
using UnityEngine;
using ParkingState = ParkingMania2.MissionLogic.Objects.ParkingState;

namespace ParkingMania2.MissionLogic.Actions
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    [ActionCategory("PM2 Actions")]
    public class AddRemoveCargo : FsmStateAction
    {
        /// <summary>
        /// Minimum real-time gap, in seconds, between two wrong-direction warnings.
        /// </summary>
        private const float NoSpamWarningMessageDelay = 4f;

        [CheckForComponent(typeof(VehicleVisualizer))]
        [HutongGames.PlayMaker.Tooltip("VehicleVisualizator to add or remove cargo")]
        [UIHint(UIHint.Variable)]
        public FsmOwnerDefault VehicleVisualizer;

        [CheckForComponent(typeof(ParkingVisualizer))]
        [HutongGames.PlayMaker.Tooltip("ParkingVisualizer to check as parking")]
        public FsmOwnerDefault ParkingVisualizer;

        [RequiredField]
        public FsmBool Add;

        /// <summary>
        /// Parent whose child ObjectVisualizers are the cargo items; their order is the order in
        /// which they are moved.
        /// </summary>
        public FsmOwnerDefault Cargos;
        /// <summary>
        /// Parent of the drop places used when unloading; child i receives cargo i, so it needs at
        /// least as many children as Cargos.
        /// </summary>
        public FsmOwnerDefault CargoPlaces;
        /// <summary>
        /// Seconds the whole transfer takes; zero or less moves every cargo in the first update.
        /// </summary>
        public FsmFloat CargoDelay;
        public FsmBool Breakable;
        public FsmFloat SpringForce;
        [HasFloatSlider(1, 10)]
        public FsmFloat UppendIndicator;
        /// <summary>
        /// When loading, subscribes to cargo drop events so that dropped cargo becomes a required
        /// object of the level.
        /// </summary>
        public FsmBool DefaultDropBehaviour;

        private ObjectVisualizer[] _cargos;
        private ObjectVisualizer[] _cargoPlaces;
        private Vehicles.CargoPlatform _platform;
        private VehicleVisualizer _vehicleVisualizer;
        private ParkingVisualizer _parkingVisualizer;
        private ICampaignMission _mission;

        /// <summary>
        /// Seconds accumulated while correctly parked; it is not cleared when parking goes bad, so
        /// progress resumes where it stopped.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Whether this action currently has the parking indicator shown.
        /// </summary>
        private bool _showed;
        /// <summary>
        /// Number of cargos already processed; the next update starts from this index.
        /// </summary>
        private int _lastIndex;

        /// <summary>
        /// Cargos already subscribed to, so re-entering the state does not add the handlers twice.
        /// </summary>
        private readonly HashSet<Cargo> _listeningCargos = new HashSet<Cargo>();

        /// <summary>
        /// Starts one full delay in the past so the first wrong-direction warning is not held back.
        /// </summary>
        private float _lastParkingWarningMessageTime = -NoSpamWarningMessageDelay;

        /// <summary>
        /// Editor defaults: loading, unbreakable cargo, no spring force, a three-second transfer
        /// and default drop handling.
        /// </summary>
        public override void Reset()
        {
            VehicleVisualizer = new FsmOwnerDefault();
            VehicleVisualizer.OwnerOption = OwnerDefaultOption.SpecifyGameObject;

            ParkingVisualizer = new FsmOwnerDefault();
            ParkingVisualizer.OwnerOption = OwnerDefaultOption.SpecifyGameObject;

            Cargos = new FsmOwnerDefault();
            Cargos.OwnerOption = OwnerDefaultOption.SpecifyGameObject;

            CargoPlaces = new FsmOwnerDefault();
            CargoPlaces.OwnerOption = OwnerDefaultOption.SpecifyGameObject;

            Add = new FsmBool();
            Add.UseVariable = false;
            Add.Value = true;

            Breakable = new FsmBool();
            Breakable.UseVariable = false;
            Breakable.Value = false;

            SpringForce = new FsmFloat();
            SpringForce.UseVariable = false;
            SpringForce.Value = 0;

            CargoDelay = new FsmFloat();
            CargoDelay.UseVariable = false;
            CargoDelay.Value = 3;

            DefaultDropBehaviour = new FsmBool();
            DefaultDropBehaviour.UseVariable = false;
            DefaultDropBehaviour.Value = true;
        }

        public override void OnEnter()
        {
            _vehicleVisualizer =
                Fsm.GetOwnerDefaultTarget(VehicleVisualizer).GetComponent<VehicleVisualizer>();

            _currentDelay = 0;
            _lastIndex = 0;
            _platform = null;

            // The platform is looked for on the vehicle instance first, then on the physics object
            // of the vehicle and of each trailer attached after it, stopping at the first hit.
            var advanceIterator = _vehicleVisualizer.VehicleInstance.VehiclePhysics;
            _platform = _vehicleVisualizer.Instance.GetComponent<Vehicles.CargoPlatform>();

            while (_platform == null && advanceIterator != null)
            {
                _platform = advanceIterator.GameObject.GetComponent<Vehicles.CargoPlatform>();
                advanceIterator = advanceIterator.AttachedTrailer;
            }

            // Inactive children are included so cargo that is hidden at this point is still
            // counted.
            _cargos =
                Fsm.GetOwnerDefaultTarget(Cargos).GetComponentsInChildren<ObjectVisualizer>(true);

            // Drop places are only needed when unloading.
            if (!Add.Value)
            {
                _cargoPlaces =
                    Fsm.GetOwnerDefaultTarget(CargoPlaces).GetComponentsInChildren<ObjectVisualizer>(true);
            }
            else if (DefaultDropBehaviour.Value)
            {
                var cargoObj = Fsm.GetOwnerDefaultTarget(Cargos).GetComponentsInChildren<Cargo>(true);

                // The mission is fetched and subscribed to once per action instance; later entries
                // reuse it.
                if (_mission == null)
                {
                    _mission = GameEngine.Instance.LevelLogic.CurrentCampaignMission;
                    _mission.MissionFinished += Unsubscribe;
                }

                foreach (var cargo in cargoObj)
                {
                    if (_listeningCargos.Contains(cargo) == false)
                    {
                        cargo.Dropped += OnDrop;
                        cargo.Undropped += OnUndrop;

                        _listeningCargos.Add(cargo);
                    }
                }
            }

            if (ParkingVisualizer != null)
            {
                var parkingVisualizerGO = Fsm.GetOwnerDefaultTarget(ParkingVisualizer);

                if (parkingVisualizerGO != null)
                {
                    _parkingVisualizer = parkingVisualizerGO.GetComponent<ParkingVisualizer>();
                }

                if (_parkingVisualizer != null)
                {
                    // The parking area stays visible for the length of the state and is hidden
                    // again in BeforeExit.
                    _parkingVisualizer.gameObject.SetActive(true);
                }
            }

            // Runs the first update at once so parking is checked and the indicator shown on the
            // entry frame.
            OnUpdate();
        }

        /// <summary>
        /// Runs when the mission finishes and detaches the drop handlers from every tracked cargo
        /// that still exists; the null check uses Unity's test for destroyed objects.
        /// </summary>
        private void Unsubscribe(IMission mission, bool completed)
        {
            _mission.MissionFinished -= Unsubscribe;

            foreach (var cargo in _listeningCargos)
            {
                if (cargo != null)
                {
                    cargo.Dropped -= OnDrop;
                    cargo.Undropped -= OnUndrop;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_parkingVisualizer != null)
            {
                // Without a parking visualizer this whole check is skipped and the transfer runs
                // unconditionally.
                var ps = _parkingVisualizer.ParkingInstance.IsParked(
                    _vehicleVisualizer.VehicleInstance.VehiclePhysics,
                    _parkingVisualizer.ParkingExtents,
                    _parkingVisualizer.ChangeVisualSize);

                // Any state other than Good hides the indicator and returns before the timer
                // advances, which pauses the transfer.
                if (ps != ParkingState.Good)
                {

                    if (_showed == true)
                    {
                        _showed = false;
                        UI_ParkingIndicator.Instance.Hide();
                    }

                    if (ps == ParkingState.WrongDirection)
                    {
                        // realtimeSinceStartup ignores Time.timeScale, so the 4-second gap holds
                        // even when game time is slowed.
                        if (Time.realtimeSinceStartup - _lastParkingWarningMessageTime > NoSpamWarningMessageDelay)
                        {
                            GameEventSystem.Instance.AddEvent(new WarningMessageEvent("&message.parkingWrongDirection&"));
                            _lastParkingWarningMessageTime = Time.realtimeSinceStartup;
                        }
                    }
                    else
                    {
                        // Any other bad state resets the timer so that a later wrong-direction
                        // warning shows at once.
                        _lastParkingWarningMessageTime = -NoSpamWarningMessageDelay;
                    }

                    return;
                }
                else if (_currentDelay <= 0)
                {
                    // The reward is granted only before any time has accumulated, that is on the
                    // first good-parking update of the state, not on every frame.
                    var gv = Economy.Config.ConfigHelper.LastSuccessConfig.GlobalVariables;
                    var reward = gv.ParkingReward;

                    var pq = _parkingVisualizer.ParkingInstance.GetParkedQuality(
                            _vehicleVisualizer.VehicleInstance.VehiclePhysics,
                        _parkingVisualizer.ParkingExtents,
                        _parkingVisualizer.ChangeVisualSize);
                    // Perfect pays the full ParkingReward, Good half of it rounded down, and
                    // anything else nothing; a reward of 10 gives 10, 5 or 0.
                    var addedReward = Mathf.FloorToInt(reward * (pq == PlayerKeyBuilder.ParkedQuality.Perfect
                        ? 1.0f
                        : (pq == PlayerKeyBuilder.ParkedQuality.Good
                            ? 0.5f
                            : 0.0f)));

                    GameEventSystem.Instance.AddEvent(new ShowMessageEvent(PlayerKeyBuilder.ParkedAwardMessageKey(pq)));
                    // With no bonus, no experience is granted at all; otherwise the base plus the
                    // bonus is given, e.g. 10 + 5 = 15 for Good parking.
                    if (addedReward > 0)
                    {
                        const Economy.Award.AwardType awardType = Economy.Award.AwardType.MissionReward;

                        var items = new List<Economy.Items.ItemQuantity>();
                        items.Add(
                            new Economy.Items.ItemQuantity(
                                Economy.Items.ItemType.Experience, (uint) (reward + addedReward)));
                        // The items award is wrapped first in the luxury and then in the rounded
                        // award type before it is handed to the player.
                        var itemsAward = new Economy.Award.ItemsAward(awardType, null, items, false);
                        itemsAward = new Economy.Award.LuxuryItemsAward(itemsAward, false);
                        itemsAward = new Economy.Award.RoundedItemsAward(itemsAward, false);

                        Economy.PlayerManager.Instance.Player.AddAward(itemsAward);
                    }
                }
            }

            // Shows the indicator again after a bad-parking frame or something else hid it; it
            // floats 4 units above the vehicle, with a park icon when loading and a down arrow
            // when unloading.
            if (UI_ParkingIndicator.Instance.IsVisible == false || _showed == false)
            {
                _showed = true;
                UI_ParkingIndicator.Instance.Show(
                    _vehicleVisualizer.VehicleInstance.transform.position + Vector3.up * 4,
                    Add.Value ? IconEnum.PARKHERE : IconEnum.ORANGE_ARROW_DOWN);
            }

            _currentDelay += Time.deltaTime;

            int currentIndex = 0;
            if (CargoDelay.Value > 0)
            {
                UI_ParkingIndicator.Instance.FillAmount = _currentDelay / CargoDelay.Value;

                // The index moves in step with the fill; CargoDelay 3, four cargos and 1.6 s
                // elapsed give fill 0.53 and index 2, so cargos 0 and 1 are done.
                currentIndex = Mathf.FloorToInt(UI_ParkingIndicator.Instance.FillAmount * _cargos.Length);
            }
            else
            {
                UI_ParkingIndicator.Instance.FillAmount = 1;

                // Without a delay, every cargo is handled in this update.
                currentIndex = _cargos.Length;
            }

            // Only the cargos between the last and the current index are touched, so each one is
            // moved once across frames.
            for (var i = _lastIndex; i < currentIndex; ++i)
            {
                var cargoPhysics = _cargos[i].Instance.GetComponent<Cargo>();

                if (Add.Value)
                {
                    _platform.AddPhysicsCargo(cargoPhysics, Breakable.Value, SpringForce.Value);
                }
                else
                {
                    // A cargo is moved to its drop place only if the platform actually released
                    // it.
                    if (_platform.RemoveCargo(cargoPhysics, false))
                    {
                        cargoPhysics.CachedTransform.position = _cargoPlaces[i].transform.position;
                        cargoPhysics.CachedTransform.rotation = _cargoPlaces[i].transform.rotation;
                    }
                }
            }

            _lastIndex = currentIndex;

            // The comparison is strictly greater, so with CargoDelay 0 the state ends once a
            // positive frame time has been added.
            if (_currentDelay > CargoDelay.Value)
            {
                BeforeExit();
                Finish();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            BeforeExit();
        }

        /// <summary>
        /// Hides the indicator and the parking area; it runs both on finishing and from OnExit, and
        /// both steps tolerate being repeated.
        /// </summary>
        private void BeforeExit()
        {
            if (UI_ParkingIndicator.Instance.IsVisible)
            {
                UI_ParkingIndicator.Instance.Hide();
            }

            if (_parkingVisualizer != null)
            {
                _parkingVisualizer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Cargo put back on a platform stops being a required object of the level.
        /// </summary>
        private static void OnUndrop(Cargo cargo, Vehicles.CargoPlatform platform)
        {
            GameEngine.Instance.LevelLogic.RemoveRequiredObject(cargo.transform);
        }

        /// <summary>
        /// Dropped cargo that is still intact becomes a required object; broken cargo is left out.
        /// </summary>
        private static void OnDrop(Cargo cargo, Vehicles.CargoPlatform platform)
        {
            if (!cargo.IsBroken)
            {
                GameEngine.Instance.LevelLogic.AddRequiredObject(cargo.transform);
            }
        }
    }
}
