using System;
using ParkingMania2.Economy.Existing;
using UnityEngine;

namespace ParkingMania2.Vehicles.Upgrades
{
    /// <summary>
    /// Part fitted to a vehicle; the vehicle keeps one per Type. UpgradeDestroyed tells the vehicle
    /// to uninstall it when its object goes away.
    /// </summary>
    public abstract class AbstractUpgrade : MonoBehaviour
    {
        public event Action<AbstractUpgrade> UpgradeDestroyed;

        [SerializeField]
        private UpgradeType _type;

        public UpgradeType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        protected virtual void OnDestroy()
        {
            if (UpgradeDestroyed != null)
            {
                UpgradeDestroyed(this);
            }
        }
    }
}
