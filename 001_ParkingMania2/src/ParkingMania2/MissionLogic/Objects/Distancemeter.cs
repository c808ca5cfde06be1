/*
 * Keeps one shared, normally inactive object that holds a list of target transforms and distance
 * settings for a mission. The Instance getter finds or creates it. Mission code fills the list
 * with SetTargets, AddTargets and RemoveTargets. When the player's city raises MissionFinished,
 * Reset hides the object, zeroes Distance and empties the list.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy;
using ParkingMania2.Engine;
using ParkingMania2.Geometry.Primitives;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class Distancemeter : MonoBehaviour
    {
        private static Distancemeter _instance;
        private static bool _isInited;
        [HideInInspector] public bool ColorOnly;
        [HideInInspector] public float Distance;
        [HideInInspector] public float MaxDistance = 100.0f;
        [HideInInspector] public float MinDistance = 30.0f;
        [HideInInspector] public List<Transform> Targets = new List<Transform>();

        /// <summary>
        /// Looks up an existing component in the scene first. It creates a new one at most once,
        /// because _isInited is set before creation and never cleared. Adding the component to the
        /// new active object runs Awake at once, which already deactivates it; the object is then
        /// parented under the game engine's transform.
        /// </summary>
        public static Distancemeter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Distancemeter>();
                }

                if (_instance == null && !_isInited)
                {
                    _isInited = true;
                    _instance = new GameObject("Distancemeter").AddComponent<Distancemeter>();
                    _instance.gameObject.SetActive(false);
                    _instance.transform.parent = GameEngine.Instance.transform;
                }

                return _instance;
            }
        }

        private void Awake()
        {
            // Taking over _instance here means a scene-placed copy becomes the shared one even if
            // Instance was never called.
            _instance = this;
            PlayerManager.Instance.Player.City.MissionFinished += OnMissionFinished;
            Reset();
        }

        private void OnDestroy()
        {
            PlayerManager.Instance.Player.City.MissionFinished -= OnMissionFinished;
        }

        public void Reset()
        {
            gameObject.SetActive(false);
            Distance = 0.0f;
            // The list is copied with ToArray first because RemoveTargets removes from Targets
            // while walking its argument.
            RemoveTargets(Targets.ToArray());
        }

        /// <summary>
        /// A null argument still clears the list, so SetTargets(null) empties it.
        /// </summary>
        public void SetTargets(Transform[] targets)
        {
            Targets.Clear();

            if (targets == null) return;

            Targets.AddRange(targets);
        }

        public void AddTargets(Transform[] targets)
        {
            if (targets == null) return;

            // Duplicates are kept; each later Remove drops only one occurrence.
            Targets.AddRange(targets);
        }

        public void RemoveTargets(Transform[] targets)
        {
            if (targets == null) return;

            foreach (Transform target in targets)
            {
                Targets.Remove(target);
            }
        }

        private void OnMissionFinished(IMission mission, bool arg3)
        {
            Reset();
        }
    }
}
