/*
 * Drives a three-lamp traffic light and rewards the player for driving through its trigger on
 * green. Each instance registers itself in a shared static list while it is alive, and hooks the
 * enter callback of a TriggerEventsObject on its collider. Every frame it lights only the lamp
 * renderer that matches CurrentState. A crossing pays experience only when the player's vehicle
 * enters while the light is green and is heading roughly along the collider's yaw. A flag then
 * blocks further rewards until the State setter changes the light.
 */
using System.Collections.Generic;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.Vehicles;
using UnityEngine;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Visualization;

namespace ParkingMania2.Traffic
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class TrafficLight : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance: entries are added in Awake and removed in OnDestroy, so the
        /// list holds only lights that are still alive.
        /// </summary>
        public static List<TrafficLight> TrafficLights = new List<TrafficLight>();

        /// <summary>
        /// Writing this field directly updates the lamps on the next frame but does not clear
        /// _playerCrossOnGreenLight; only the State setter does that.
        /// </summary>
        public TrafficLightState CurrentState = TrafficLightState.Red;
        public Collider TrafficLightCollider;
        public Renderer GreenLightObject;
        public Renderer YellowLightObject;
        public Renderer RedLightObject;

        private TriggerEventsObject _triggerEventsObject;
        /// <summary>
        /// Set after a rewarded crossing, so re-entering the trigger during the same green phase
        /// pays nothing more.
        /// </summary>
        private bool _playerCrossOnGreenLight;

        public enum TrafficLightState
        {
            Green,
            Yellow,
            Red
        };

        private void Awake()
        {
            TrafficLights.Add(this);
            // All lamps start dark; the first Update lights the one for CurrentState.
            GreenLightObject.enabled = false;
            YellowLightObject.enabled = false;
            RedLightObject.enabled = false;

            if (TrafficLightCollider != null)
            {
                // Moves the collider onto the triggers layer, and reuses an existing
                // TriggerEventsObject instead of adding a second one before subscribing.
                TrafficLightCollider.gameObject.layer = Layers.LayerTriggers;
                _triggerEventsObject = TrafficLightCollider.gameObject.GetComponent<TriggerEventsObject>();

                if (_triggerEventsObject == null)
                    _triggerEventsObject = TrafficLightCollider.gameObject.AddComponent<TriggerEventsObject>();

                _triggerEventsObject.OnTriggerEnterDelegate += OnTriggerObjectEnter;
            }
        }

        private void OnDestroy()
        {
            TrafficLights.Remove(this);

            // Lights without a collider never subscribed, so there is nothing to unhook for them.
            if (_triggerEventsObject != null)
                _triggerEventsObject.OnTriggerEnterDelegate -= OnTriggerObjectEnter;
        }

        private void Update()
        {
            UpdateVisualState();
        }

        public TrafficLightState State
        {
            get => CurrentState;

            set
            {
                // Assigning the current state again keeps the reward flag, so a repeated Green
                // assignment does not reopen the reward.
                if (!Equals(CurrentState, value))
                {
                    CurrentState = value;
                    _playerCrossOnGreenLight = false;
                }
            }
        }

        /// <summary>
        /// A renderer is written only when its enabled flag differs from the wanted value, so a
        /// steady state costs three reads per frame.
        /// </summary>
        private void UpdateVisualState()
        {
            if (CurrentState == TrafficLightState.Yellow)
            {
                if (GreenLightObject.enabled)
                    GreenLightObject.enabled = false;

                if (!YellowLightObject.enabled)
                    YellowLightObject.enabled = true;

                if (RedLightObject.enabled)
                    RedLightObject.enabled = false;
            }

            if (CurrentState == TrafficLightState.Red)
            {
                if (GreenLightObject.enabled)
                    GreenLightObject.enabled = false;

                if (YellowLightObject.enabled)
                    YellowLightObject.enabled = false;

                if (!RedLightObject.enabled)
                    RedLightObject.enabled = true;
            }

            if (CurrentState == TrafficLightState.Green)
            {
                if (!GreenLightObject.enabled)
                    GreenLightObject.enabled = true;

                if (YellowLightObject.enabled)
                    YellowLightObject.enabled = false;

                if (RedLightObject.enabled)
                    RedLightObject.enabled = false;
            }
        }

        private void OnTriggerObjectEnter(Collider other, GameObject eventSource)
        {
            if (!GameInfo.IsInGame)
                return;

            Vehicle playerVehicle = WorldContainer.Instance.CurrentPlayerVehicle;

            // All three are required: the entering collider's rigidbody must be the current player
            // vehicle, the light must be green, and this green phase must not have paid yet.
            if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == playerVehicle.gameObject &&
                CurrentState == TrafficLightState.Green && !_playerCrossOnGreenLight)
            {
                if (WillCollideByAngle(playerVehicle.transform.rotation.eulerAngles))
                {
                    GameEventSystem.Instance.AddEvent(new ShowMessageEvent("&message.crossroad&"));
                    // The base experience comes from the last successful config; the award is
                    // wrapped first in LuxuryItemsAward and then in RoundedItemsAward before the
                    // player receives it.
                    int experienceQuantity =
                        ConfigHelper.LastSuccessConfig.GlobalVariables.GreenLightReward;
                    ItemsAward itemsAward = new ItemsAward(AwardType.TrafficLightReward, null,
                        new List<ItemQuantity>()
                        {
                            new ItemQuantity(ItemType.Experience, experienceQuantity)
                        });
                    itemsAward = new LuxuryItemsAward(itemsAward);
                    itemsAward = new RoundedItemsAward(itemsAward);
                    PlayerManager.Instance.Player.AddAward(itemsAward);

                    _playerCrossOnGreenLight = true;
                }
            }
        }

        /// <summary>
        ///     Cross by angle
        /// </summary>
        public bool WillCollideByAngle(Vector3 eulerCar)
        {
            Vector3 eulerCorrida = TrafficLightCollider.transform.rotation.eulerAngles;

            // Passes when the car's yaw is less than 90 degrees from the collider's yaw, so a car
            // driving against the collider's forward direction gets nothing.
            return GetAbsMinAngleDiff(eulerCar.y - eulerCorrida.y) < 90;
        }

        /// <summary>
        ///     Normalize angle diff
        /// </summary>
        private static float GetAbsMinAngleDiff(float angleDiff)
        {
            // Folds a yaw difference into 0..180. For a car at 350 and a collider at 10, the raw
            // difference is 340, the absolute value is 340, and 360 - 340 = 20, which passes the
            // under-90 test. Inputs come from eulerAngles in 0..360, so one fold is enough.
            angleDiff = Mathf.Abs(angleDiff);

            if (angleDiff > 180)
                angleDiff = 360 - angleDiff;

            return angleDiff;
        }
    }
}
