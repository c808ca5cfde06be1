using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Missions;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.Vehicles;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// A parking place in the city: its parking zone, the start or destination marker, the count
    /// of waiting passengers and the cargo lying on its platform. Once the player's vehicle has
    /// stood parked in the shown zone for the parking delay, PlayerParked is raised, once per stay.
    /// </summary>
    public class ParkingPlaceView : AbstractView, IParkingPlaceView
    {
        #region Fields

        [SerializeField] private ParkingObject _parkingObject;
        [SerializeField] private Vector2 _parkingExtents = Vector2.one;
        [SerializeField] private CargoPlatform _cargoPlatform;
        [SerializeField] private TextMeshProUGUI _peopleCountLabel;
        [SerializeField] private GameObject _startMarker;
        [SerializeField] private GameObject _destinationMarker;

        private float _parkingDelay;
        private float _parkedTime;
        private VehicleSaleInfo _vehicle;

        #endregion

        #region IParkingPlaceView

        public event EventHandler<SingleEventArgs<VehicleSaleInfo>> PlayerParked;

        public void SetParkingDelay(float parkingDelay)
        {
            _parkingDelay = parkingDelay;
        }

        public void SetVehicle(VehicleSaleInfo vehicle)
        {
            _vehicle = vehicle;
        }

        public void SetPeopleCount(int count)
        {
            _peopleCountLabel.gameObject.SetActive(count > 0);
            _peopleCountLabel.text = count.ToString();
        }

        public void SetMissionInfo(FreerideMissionType freerideMissionType, bool isDestination)
        {
            _startMarker.SetActive(!isDestination);
            _destinationMarker.SetActive(isDestination);
        }

        public void SetPosition(Vector3g position, float angle)
        {
            transform.position = position.ToVector3();
            transform.rotation = Quaternion.Euler(0f, angle, 0f);
        }

        public void SetCargoPlatformInfo(Vector3g shift, float length, float width)
        {
            _cargoPlatform.Shift = shift.ToVector3();
            _cargoPlatform.Length = length;
            _cargoPlatform.Width = width;
        }

        /// <summary>
        /// A place that no mission shows has no parking zone.
        /// </summary>
        public void SetVisibility(ParkingPlaceVisibility visibility)
        {
            _parkingObject.gameObject.SetActive(visibility != ParkingPlaceVisibility.None);
        }

        /// <summary>
        /// The cargo of the given views lies on the platform; cargo of views not given is taken off.
        /// </summary>
        public void SetWorldObjectViews(IEnumerable<IItemQuantityWorldObjectView> views)
        {
            var cargos = views.Select(v => ((ItemQuantityWorldObjectView)v).Cargo).ToList();
            foreach (var cargo in _cargoPlatform.CargoList.Except(cargos).ToList())
            {
                _cargoPlatform.RemoveCargo(cargo, false);
            }
            foreach (var cargo in cargos)
            {
                _cargoPlatform.AddPhysicsCargo(cargo, false, 0f);
            }
        }

        public void AddWorldObjectView(IItemQuantityWorldObjectView view)
        {
            _cargoPlatform.AddPhysicsCargo(((ItemQuantityWorldObjectView)view).Cargo, false, 0f);
        }

        public void RemoveWorldObjectView(IItemQuantityWorldObjectView view)
        {
            _cargoPlatform.RemoveCargo(((ItemQuantityWorldObjectView)view).Cargo, false);
        }

        public Vector3g GetPosition()
        {
            return transform.position.ToVector3g();
        }

        public float GetRotation()
        {
            return transform.rotation.eulerAngles.y;
        }

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new ParkingPlacePresenter(this);
        }

        /// <summary>
        /// The parked time counts while the player's vehicle stands parked in the zone and restarts
        /// when it leaves. It stops counting once past the delay, so the event is not raised again
        /// until the vehicle has left and parked anew.
        /// </summary>
        private void Update()
        {
            var vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
            if (vehicle == null || !_parkingObject.gameObject.activeInHierarchy ||
                _parkingObject.IsParked(vehicle.VehiclePhysics, _parkingExtents, false) != ParkingState.Parked)
            {
                _parkedTime = 0f;
                return;
            }

            if (_parkedTime > _parkingDelay)
            {
                return;
            }

            _parkedTime += Time.deltaTime;
            if (_parkedTime > _parkingDelay && PlayerParked != null)
            {
                PlayerParked(this, new SingleEventArgs<VehicleSaleInfo>(_vehicle));
            }
        }
    }
}
