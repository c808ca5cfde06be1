/*
 * Resolves the Location that a scene object names, through GameEngine, and keeps it cached.
 */
using ParkingMania2.Engine;

using UnityEngine;

namespace ParkingMania2
{
    /// <summary>
    /// LocationInitializer holds the location <see cref="Engine.Location"/>
    /// </summary>
    public class LocationInitializer : MonoBehaviour
    {

        private Location _location;

        [SerializeField]
        public string LocationName = "BoxCity";

        /// <summary>
        /// Re-resolves only when the cached location's name no longer matches LocationName. If
        /// Awake found nothing, the getter keeps returning null.
        /// </summary>
        public Location Location
        {
            get
            {
                if (_location != null && ! _location.Name.Equals( LocationName ))
                {
                    _location = GameEngine.GetLocationByName(LocationName);
                }
                return _location;
            }
        }

        private void Awake()
        {
            _location = GameEngine.GetLocationByName(LocationName);
        }

        public static void Destroy(GameObject gameObject)
        {
        }
    }
}
