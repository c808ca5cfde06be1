/*
 * Registers each instance with the engine's level logic on Awake and removes it on destroy;
 * WasActive is a settable flag it carries.
 */
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class HidableObject : MonoBehaviour
    {
        public bool WasActive { get; set; }

        private void Awake()
        {
            GameEngine.Instance.LevelLogic.AddHidableObject(this);
        }

        private void OnDestroy()
        {
            GameEngine.Instance.LevelLogic.RemoveHidableObject(this);
        }
    }
}
