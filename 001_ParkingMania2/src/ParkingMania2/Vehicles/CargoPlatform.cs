using System.Collections.Generic;
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2.Vehicles
{
    /// <summary>
    /// Load area of a vehicle, or a fixed platform when no vehicle is above it. In its own space
    /// the area is centred on Shift, Width wide along x and Length long along z, with Shift.y its
    /// floor. Cargo is laid out in the order added: rows across the width from the front, then
    /// the next row back, then a layer higher.
    /// </summary>
    public class CargoPlatform : MonoBehaviour
    {
        private const string AddCargoSound = "AddCargo";

        [SerializeField]
        private Vector3 _shift;
        [SerializeField]
        private float _width = 2f;
        [SerializeField]
        private float _length = 2f;

        private readonly List<Cargo> _cargoList = new List<Cargo>();
        private Transform _cachedTransform;
        private Vehicle _vehicle;
        private bool _vehicleSearched;

        public Vehicle Vehicle
        {
            get
            {
                if (!_vehicleSearched)
                {
                    _vehicle = GetComponentInParent<Vehicle>();
                    _vehicleSearched = true;
                }
                return _vehicle;
            }
        }

        public bool IsVehiclePlatform
        {
            get { return Vehicle != null; }
        }

        public Transform CachedTransform
        {
            get { return _cachedTransform != null ? _cachedTransform : (_cachedTransform = transform); }
        }

        public Vector3 Shift
        {
            get { return _shift; }
            set { _shift = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public List<Cargo> CargoList
        {
            get { return _cargoList; }
        }

        /// <summary>
        /// While set, adding cargo plays no sound.
        /// </summary>
        public bool IgnorePlaySoundOnAddCargo { get; set; }

        /// <summary>
        /// Puts the cargo in the next free place, moving with the platform, and attaches it; force
        /// pulls it back to its place, breakable lets it drop off.
        /// </summary>
        public void AddPhysicsCargo(Cargo cargo, bool breakable, float force)
        {
            if (cargo == null || _cargoList.Contains(cargo))
            {
                return;
            }
            if (cargo.OriginalParent == null)
            {
                cargo.OriginalParent = cargo.CachedTransform.parent;
            }
            _cargoList.Add(cargo);
            cargo.CachedTransform.SetParent(CachedTransform, true);
            PlaceCargo(cargo, _cargoList.Count - 1, false);
            cargo.Attach(breakable, force, this);
            if (!IgnorePlaySoundOnAddCargo && GameEngine.Instance != null)
            {
                GameEngine.Instance.SoundManager.PlaySound(AddCargoSound);
            }
        }

        /// <summary>
        /// False when the cargo is not on this platform. Otherwise it is detached and given back
        /// to its original parent, keeping its motion only with keepVelocity.
        /// </summary>
        public bool RemoveCargo(Cargo cargo, bool keepVelocity)
        {
            if (!_cargoList.Remove(cargo))
            {
                return false;
            }
            cargo.Detach();
            // A cargo being destroyed has no transform left to move.
            if (cargo != null)
            {
                cargo.CachedTransform.SetParent(cargo.OriginalParent, true);
                if (!keepVelocity && cargo.CachedRigidbody != null)
                {
                    cargo.CachedRigidbody.velocity = Vector3.zero;
                    cargo.CachedRigidbody.angularVelocity = Vector3.zero;
                }
            }
            return true;
        }

        /// <summary>
        /// Puts every cargo back in its place, as after the vehicle was moved.
        /// </summary>
        public void UpdateCargoPositions(bool keepVelocity)
        {
            for (int i = 0; i < _cargoList.Count; i++)
            {
                if (_cargoList[i] != null)
                {
                    PlaceCargo(_cargoList[i], i, keepVelocity);
                }
            }
        }

        private void PlaceCargo(Cargo cargo, int index, bool keepVelocity)
        {
            float cargoWidth = Mathf.Max(cargo.Width, 0.01f);
            float cargoLength = Mathf.Max(cargo.Length, 0.01f);
            int columns = Mathf.Max(1, Mathf.FloorToInt(_width/cargoWidth));
            int rows = Mathf.Max(1, Mathf.FloorToInt(_length/cargoLength));
            int layer = index/(columns*rows);
            int row = index%(columns*rows)/columns;
            int column = index%columns;
            var place = new Vector3(
                _shift.x - columns*cargoWidth*0.5f + cargoWidth*(column + 0.5f),
                _shift.y + cargo.Height*(layer + 0.5f),
                _shift.z + rows*cargoLength*0.5f - cargoLength*(row + 0.5f));

            var cargoTransform = cargo.CachedTransform;
            cargoTransform.rotation = CachedTransform.rotation;
            // The cargo's Shift point, its centre, goes to the place.
            cargoTransform.position = CachedTransform.TransformPoint(place) - cargoTransform.TransformVector(cargo.Shift);
            var body = cargo.CachedRigidbody;
            if (body != null && !keepVelocity)
            {
                body.velocity = IsVehiclePlatform ? Vehicle.GetSpeed() : Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }
    }
}
