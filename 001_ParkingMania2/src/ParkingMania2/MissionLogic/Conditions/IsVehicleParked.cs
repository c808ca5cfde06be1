/*
 * Watches a vehicle against one or more parking spots. Each frame, it drives the on-screen parking
 * indicator, fires ParkedEvent or NotParkedEvent, and gives parking awards. On entry it resets its
 * timers, caches the visualizer components and, if asked, activates the spots. Action then checks
 * every active spot in turn, all sharing one delay counter. A parked vehicle fills the indicator
 * until the delay passes. Then it fires the event, shows a quality message and grants experience
 * for Good or Perfect parking. OnExit can deactivate the spots and always hides the indicator if
 * it is showing.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.UGUI.World;
using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace ParkingMania2.MissionLogic.Conditions
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    [ActionCategory("PM2 Conditions")]
    [Tooltip("Checks if player parked")]
    public class IsVehicleParked : FsmStateAction
    {
        /// <summary>
        /// The minimum real-time gap, in seconds, between two wrong-direction warnings.
        /// </summary>
        public const float PARKING_WARNING_MESSAGE_DELAY = 4f;

        [UIHint(UIHint.Variable)]
        [CheckForComponent(typeof(VehicleVisualizer))]
        [Tooltip("VehicleVisualizer to check if inside parking")]
        public FsmOwnerDefault VehicleVisualizer;

        [UIHint(UIHint.Variable)]
        [CheckForComponent(typeof(ParkingVisualizer))]
        [Tooltip("ParkingVisualizer to check as parking")]        
        public FsmOwnerDefault[] ParkingVisualizers;

        public FsmFloat ParkingDelay;

        public IconEnum IndicatorIcon;

        public FsmEvent ParkedEvent;

        public FsmEvent NotParkedEvent;

        [UIHint(UIHint.Variable)]
        public FsmGameObject SaveToVariable;

        public bool EnableOnEnter;
        public bool DisableOnExit;

        public bool DisableOnParkedEvent;
        public bool DisableOnNotParkedEvent;

        private const float ConstParkingDelay = 1f;

        private const float MaximumParkingTime = 10.0f;

        /// <summary>
        /// A squared distance, so the vehicle counts as near a spot within 10 units of it.
        /// </summary>
        private const float TimeCountSqrDistance = 10 * 10;

        private float _currentParkingTime;
        private float _currentDelay;

        private bool _showed;

        [Tooltip("Check every frame")]
        public bool everyFrame;

        private VehicleVisualizer _vehicleVisualizer;
        private ParkingVisualizer[] _parkingVisualizers = null;

        /// <summary>
        /// Starting one full gap in the past lets the first wrong-direction warning show at once.
        /// </summary>
        private float _lastParkingWarningMessageTime = -PARKING_WARNING_MESSAGE_DELAY;

        public override void Reset()
        {
            ParkingVisualizers = new FsmOwnerDefault[1];
            VehicleVisualizer = new FsmOwnerDefault();
            SaveToVariable = new FsmGameObject { UseVariable = true};

            ParkingDelay = new FsmFloat() { UseVariable = false, Value = 0 };

            IndicatorIcon = IconEnum.None;

            everyFrame = true;

            EnableOnEnter = true;
            DisableOnExit = true;

            DisableOnParkedEvent = false;
            DisableOnNotParkedEvent = false;
        }

        public override void OnEnter()
        {
            _currentParkingTime = 0;
            _currentDelay = 0;

            // Clears an indicator left showing from an earlier run of this state.
            if (_showed)
            {
                _showed = false;
                UI_ParkingIndicator.Instance.Hide();
            }

            // The cache is sized only the first time, from the list length at that point, and is
            // refilled on each entry.
            if (_parkingVisualizers == null)
            {
                _parkingVisualizers = new ParkingVisualizer[ParkingVisualizers.Length];
            }

            _vehicleVisualizer = Fsm.GetOwnerDefaultTarget(VehicleVisualizer).GetComponent<VehicleVisualizer>();

            for (int i = 0; i < ParkingVisualizers.Length; i++)
            {
                _parkingVisualizers[i] = Fsm.GetOwnerDefaultTarget(ParkingVisualizers[i]).GetComponent<ParkingVisualizer>();
            }

            // Any positive delay is forced to exactly one second, while zero stays zero. With
            // zero, the indicator never shows and ParkedEvent fires on the first parked frame that
            // has a positive frame time.
            if (ParkingDelay.Value > Mathf.Epsilon)
            {
                ParkingDelay.UseVariable = false;
                ParkingDelay.Value = ConstParkingDelay;
            }

            if (EnableOnEnter)
            {
                foreach(var ps in _parkingVisualizers)
                {
                    ps.gameObject.SetActive(true);
                }
            }

            Action();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            Action();
        }

        public override void OnExit()
        {
            // Exit reads the targets from the owner list again, not from the cache, and hides each
            // one when DisableOnExit is set.
            foreach (FsmOwnerDefault ownerDefault in ParkingVisualizers)
            {
                GameObject visualObject = Fsm.GetOwnerDefaultTarget(ownerDefault);

                if (DisableOnExit)
                {
                    visualObject.SetActive(false);
                }
            }

            if (_showed)
            {
                _showed = false;
                UI_ParkingIndicator.Instance.Hide();
            }
        }

        private void Action()
        {
            // The timers are shared by all spots. If a later spot in the list is not parked in the
            // same pass, it resets the delay that an earlier spot just added to.
            foreach(ParkingVisualizer pv in _parkingVisualizers)
            {
                // An inactive spot is skipped; spots listed after it are still checked.
                if (!pv.gameObject.activeInHierarchy)
                {
                    continue;
                }

                Vector3 delta = _vehicleVisualizer.VehicleInstance.transform.position - pv.transform.position;

                // Time near a spot builds up. Moving more than 10 units away resets it to zero.
                if (delta.sqrMagnitude < TimeCountSqrDistance)
                {
                    _currentParkingTime += Time.deltaTime;
                }
                else
                {
                    _currentParkingTime = 0f;
                }

                ParkingState state = pv.ParkingInstance.IsParked(_vehicleVisualizer.VehicleInstance.VehiclePhysics,
                    pv.ParkingExtents, pv.ChangeVisualSize);

                if (state == ParkingState.Parked)
                {
                    _currentParkingTime -= Time.deltaTime;
                    _currentDelay += Time.deltaTime;

                    // The indicator is shown 4 units above the spot. It is shown again if
                    // something else hid it.
                    if (!UI_ParkingIndicator.Instance.IsVisible || !_showed)
                    {
                        if (ParkingDelay.Value > 0)
                        {
                            _showed = true;
                            UI_ParkingIndicator.Instance.Show(pv.transform.position + Vector3.up*4.0f, IndicatorIcon);
                        }
                    }

                    // The 0.05 lead makes the fill run slightly ahead. For example, with a 1
                    // second delay and 0.45 seconds parked, the fill is 0.5.
                    UI_ParkingIndicator.Instance.FillAmount = (_currentDelay + 0.05f)/ParkingDelay.Value;

                    // The event fires only once the parked time goes beyond the delay. It also
                    // needs a ParkedEvent to be set, so with no event set, no award is given
                    // either.
                    if (!FsmEvent.IsNullOrEmpty(ParkedEvent) && _currentDelay > ParkingDelay.Value)
                    {
                        if (_showed)
                        {
                            _showed = false;
                            UI_ParkingIndicator.Instance.Hide();
                        }

                        if (DisableOnParkedEvent)
                        {
                            pv.gameObject.SetActive(false);
                        }

                        if (!SaveToVariable.IsNone)
                        {
                            SaveToVariable.Value = pv.gameObject;
                        }

                        Fsm.Event(ParkedEvent);

                        //Show awards.
                        var parkingRewardGlobalVariables = ConfigHelper.LastSuccessConfig.GlobalVariables;
                        var parkingReward = parkingRewardGlobalVariables.ParkingReward;
                        var quality = pv.ParkingInstance.GetParkedQuality(_vehicleVisualizer.VehicleInstance.VehiclePhysics, 
                            pv.ParkingExtents, pv.ChangeVisualSize);
                        var bonusReward = Mathf.FloorToInt(parkingReward*
                            (quality == PlayerKeyBuilder.ParkedQuality.Perfect ?
                                1f : (quality == PlayerKeyBuilder.ParkedQuality.Good ?
                                0.5f : 0f)));

                        // The quality message is posted even when no bonus is given.
                        GameEventSystem.Instance.AddEvent(new ShowMessageEvent(
                            PlayerKeyBuilder.ParkedAwardMessageKey(quality)));

                        // If the bonus is zero, no experience is granted at all, not even the base
                        // reward.
                        if (bonusReward > 0)
                        {
                            var rewardItems = new List<ItemQuantity>();
                            rewardItems.Add(new ItemQuantity(ItemType.Experience, (uint)(parkingReward + bonusReward)));

                            PlayerManager.Instance.Player.AddAward(
                                new RoundedItemsAward(new LuxuryItemsAward(
                                    new ItemsAward(AwardType.MissionReward, null, rewardItems, false),
                                    false), false));
                        }
                    }                    
                }
                else
                {
                    if (_showed)
                    {
                        _showed = false;
                        UI_ParkingIndicator.Instance.Hide();
                    }

                    // Leaving the parked state restarts the delay, so the fill begins from zero
                    // next time.
                    _currentDelay = 0f;

                    if (DisableOnNotParkedEvent)
                    {
                        pv.gameObject.SetActive(false);
                    }

                    // The spot is saved before the event fires, so states that read the variable
                    // see the spot that failed.
                    if (!FsmEvent.IsNullOrEmpty(NotParkedEvent))
                    {
                        if (!SaveToVariable.IsNone)
                        {
                            SaveToVariable.Value = pv.gameObject;
                        }

                        Fsm.Event(NotParkedEvent);
                    }

                    if (state == ParkingState.WrongDirection)
                    {
                        // The wrong-direction warning shows at most once per four seconds of real
                        // time, which pausing does not stop.
                        if (Time.realtimeSinceStartup - _lastParkingWarningMessageTime > PARKING_WARNING_MESSAGE_DELAY)
                        {
                            GameEventSystem.Instance.AddEvent(new WarningMessageEvent("&message.parkingWrongDirection&"));

                            _lastParkingWarningMessageTime = Time.realtimeSinceStartup;
                        }
                    }
                    else
                    {
                        // Any other non-parked state clears the throttle, so the next
                        // wrong-direction case warns at once.
                        _lastParkingWarningMessageTime = -PARKING_WARNING_MESSAGE_DELAY;
                    }
                }
            }
        }
    }
}
