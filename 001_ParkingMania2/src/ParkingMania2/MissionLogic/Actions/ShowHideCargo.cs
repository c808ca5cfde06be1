/*
 * Loads or unloads cargo on a vehicle over a set delay while a world-space progress indicator
 * fills above the vehicle. OnEnter finds the vehicle and collects the cargo visualizers; when
 * unloading it also collects the matching cargo slot visualizers. It then shows the indicator.
 * Each OnUpdate advances the timer, turns the progress into the number of cargo items that should
 * be handled by now, and processes only the items not yet done. Loading deactivates each cargo
 * object, while unloading activates it and moves it onto the slot with the same index. The
 * indicator is hidden when the timer runs out or when the state is left early.
 */
namespace ParkingMania2.MissionLogic.Actions
{
    using HutongGames.PlayMaker;
    using ParkingMania2.MissionLogic.Helpers;
    using ParkingMania2.UGUI.World;
    using ParkingMania2.Vehicles;
    using UnityEngine;

    [ActionCategory("PM2 Actions")]
    public class ShowHideCargo : FsmStateAction
    {
        #region Fields

        [UIHint(UIHint.Variable)]
        [CheckForComponent(typeof(VehicleVisualizer))]
        [HutongGames.PlayMaker.Tooltip("VehicleVisualizator to show or hide cargo")]
        public FsmOwnerDefault VehicleVisualizer;

        [RequiredField]
        public FsmBool Add;

        public FsmOwnerDefault Cargos;

        public FsmOwnerDefault CargoPlaces;

        public FsmFloat CargoDelay;

        /// <summary>
        /// The height above the vehicle's position, in world units, at which the indicator appears;
        /// Reset does not assign it.
        /// </summary>
        [HasFloatSlider(1f, 10f)]
        public FsmFloat UppendIndicator;

        /// <summary>
        /// Cargo visualizers collected from the Cargos target. Their order sets the order in which
        /// items are handled, and pairs each item with the slot of the same index.
        /// </summary>
        private ObjectVisualizer[] _cargos;

        /// <summary>
        /// Filled only when unloading, and it must have at least as many entries as there are cargo
        /// items.
        /// </summary>
        private ObjectVisualizer[] _cargoPlaces;

        private CargoPlatform _platform;

        private float _currentDelay;

        /// <summary>
        /// The number of cargo items already handled; items below this index are not touched again.
        /// </summary>
        private int _lastIndex;

        #endregion

        #region Public Methods

        public override void Reset()
        {
            VehicleVisualizer = new FsmOwnerDefault();
            Cargos = new FsmOwnerDefault();
            CargoPlaces = new FsmOwnerDefault();

            Add = new FsmBool();
            Add.UseVariable = false;
            Add.Value = true;

            CargoDelay = new FsmFloat();
            CargoDelay.UseVariable = false;
            CargoDelay.Value = 3f;
        }

        public override void OnEnter()
        {
            VehicleVisualizer vehicleVisualizer = Fsm.GetOwnerDefaultTarget(this.VehicleVisualizer).GetComponent<VehicleVisualizer>();
            Vehicle vehicle = vehicleVisualizer.GetComponentInChildren<Vehicle>();

            _currentDelay = 0f;
            _lastIndex = 0;
            // Passing true includes inactive children, so cargo that is currently hidden is still
            // found.
            _cargos = Fsm.GetOwnerDefaultTarget(this.Cargos).GetComponentsInChildren<ObjectVisualizer>(true);

            Vector3 indicatorPosition = vehicle.transform.position + (Vector3.up * this.UppendIndicator.Value);

            UI_ParkingIndicator.Instance.Show(indicatorPosition, this.Add.Value ? IconEnum.AddCargo : IconEnum.RemoveCargo);

            if (!this.Add.Value)
            {
                _cargoPlaces = Fsm.GetOwnerDefaultTarget(this.CargoPlaces).GetComponentsInChildren<ObjectVisualizer>(true);
            }
        }

        public override void OnUpdate()
        {
            _currentDelay = _currentDelay + Time.deltaTime;

            int activeChildCount = 0;
            if (CargoDelay.Value > 0)
            {
                UI_ParkingIndicator.Instance.FillAmount = _currentDelay / this.CargoDelay.Value;
                // For example, with a CargoDelay of 3 and six cargo items, the fill is 0.5 at 1.5
                // seconds and items 0 to 2 are handled. Later frames start processing from index
                // 3.
                activeChildCount = Mathf.FloorToInt(UI_ParkingIndicator.Instance.FillAmount * _cargos.Length);
            }
            else
            {
                // A zero or negative delay handles all cargo in the first update, and the action
                // finishes once the elapsed time is past the delay.
                UI_ParkingIndicator.Instance.FillAmount = 1.0f;
                activeChildCount = _cargos.Length;
            }

            for (int i = _lastIndex; i < activeChildCount; ++i)
            {
                Cargo cargoInstance = _cargos[i].Instance.GetComponent<Cargo>();
                cargoInstance.gameObject.SetActive(!this.Add.Value);

                if (!Add.Value)
                {
                    cargoInstance.CachedTransform.position = _cargoPlaces[i].transform.position;
                    cargoInstance.CachedTransform.rotation = _cargoPlaces[i].transform.rotation;
                }
            }

            this._lastIndex = activeChildCount;

            // The action keeps running until the elapsed time is strictly greater than CargoDelay.
            if (_currentDelay <= this.CargoDelay.Value)
            {
                return;
            }

            BeforeExit();
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();

            // Hides the indicator as well when the state is left before the timer ends.
            BeforeExit();
        }

        #endregion

        #region Methods

        private void BeforeExit()
        {
            UI_ParkingIndicator.Instance.Hide();
        }

        #endregion
    }
}
