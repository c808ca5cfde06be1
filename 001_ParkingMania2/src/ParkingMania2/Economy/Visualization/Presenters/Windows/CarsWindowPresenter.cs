/*
 * Shows the player's garage as groups of vehicles, one group per VehicleKind. Initialize gets one
 * menu view per VehicleSaleInfo, and SetViewFields groups the sale infos, counts unlocked
 * purchases and totals, and attaches the menu view with the matching Id. Garage change and
 * purchase events push the groups again. Activating the cars window state or its purchase
 * confirmation dialog state starts every tutorial that reports it can start. The menu views must
 * exist before SetViewFields runs, and Uninitialize destroys them.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class CarsWindowPresenter : AbstractWindowPresenter<ICarsWindowView>
    {
        /// <summary>
        /// One view per sale info, in garage order; null from Uninitialize until the next
        /// Initialize.
        /// </summary>
        protected List<IVehicleSaleInfoGarageMenuView> _vehicleSaleInfoGarageMenuViews;

        public CarsWindowPresenter(ICarsWindowView view) : base(view) { }

        protected override void Initialize(Player model, ICarsWindowView view)
        {
            base.Initialize(model, view);

            // Runs after base.Initialize and reads _model rather than the model argument.
            _vehicleSaleInfoGarageMenuViews = GetOrCreateVehicleSaleInfoGarageMenuViews(_model.Garage.VehiclesSaleInfos);
        }

        protected override void Uninitialize(Player model, ICarsWindowView view)
        {
            foreach (var v in _vehicleSaleInfoGarageMenuViews)
            {
                v.DestroyView();
            }

            // The views are destroyed and released before base.Uninitialize runs.
            _vehicleSaleInfoGarageMenuViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
        }

        protected override void SetViewFields(Player model)
        {
            _view.SetVehicleGroups(GetVehicleGroupDatas());
        }

        protected override void SubscribeEvents(Player model, ICarsWindowView view)
        {
            base.SubscribeEvents(model, view);

            model.Garage.Changed += OnChanged;
            model.Garage.VehiclePurchased += OnVehiclePurchased;
            FsmHelper.FsmInfo.CarsWindowState.OnActivate += OnCarsWindowStateActivate;
            // Each handler added here is removed in UnsubscribeEvents; a handler left attached
            // would keep being called after teardown.
            FsmHelper.FsmInfo.CarsConfirmVehiclePurchaseDialogState.OnActivate += OnCarsConfirmVehiclePurchaseDialogStateActivate;
        }

        protected override void UnsubscribeEvents(Player model, ICarsWindowView view)
        {
            base.UnsubscribeEvents(model, view);

            model.Garage.Changed -= OnChanged;
            model.Garage.VehiclePurchased -= OnVehiclePurchased;
            FsmHelper.FsmInfo.CarsWindowState.OnActivate -= OnCarsWindowStateActivate;
            FsmHelper.FsmInfo.CarsConfirmVehiclePurchaseDialogState.OnActivate -= OnCarsConfirmVehiclePurchaseDialogStateActivate;
        }

        protected List<IVehicleSaleInfoGarageMenuView> GetOrCreateVehicleSaleInfoGarageMenuViews(IEnumerable<VehicleSaleInfo> vehicleSaleInfos)
        {
            return vehicleSaleInfos.Select(ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoGarageMenuView>).ToList();
        }

        /// <summary>
        /// A view the factory returns again is kept, and only old views missing from the new list
        /// are destroyed.
        /// </summary>
        protected void UpdateVehicleSaleInfoGarageMenuViews(IEnumerable<VehicleSaleInfo> vehicleSaleInfos)
        {
            var oldViews = _vehicleSaleInfoGarageMenuViews;
            var newViews = GetOrCreateVehicleSaleInfoGarageMenuViews(vehicleSaleInfos);

            foreach (var v in oldViews)
            {
                if (!newViews.Contains(v))
                    v.DestroyView();
            }

            _vehicleSaleInfoGarageMenuViews = newViews;
        }

        private IEnumerable<VehicleGroupData> GetVehicleGroupDatas()
        {
            // Example: two Sedan infos, one purchased and unlocked and one locked, plus one
            // purchased and unlocked Truck, give Sedan 1 of 2 and Truck 1 of 1. A sale info with
            // no view of the same Id gets a null entry in its group.
            return _model.Garage.VehiclesSaleInfos
                         .GroupBy(x => x.VehicleKind, x => x)
                         .Select(x => x)
                         .Where(tuples => tuples.Any())
                         .Select(group => new VehicleGroupData
                         {
                             VehicleKind = group.First().VehicleKind,
                             UnlockedCount = group.Count(x => !x.IsLocked && x.IsPurchased),
                             TotalCount = group.Count(),
                             VehicleSaleInfoGarageMenuViews = group.Select(x =>
                                 _vehicleSaleInfoGarageMenuViews.FirstOrDefault(y => x.Id == y.Id)).ToList()
                         }).ToList();
        }

        protected virtual void TryStartTutorial()
        {
            // Tutorials are not started while the window view is inactive.
            if (!_view.IsViewActive)
                return;

            foreach (var pair in _model.Tutorials)
            {
                if (pair.Value.CanStart)
                {
                    // Each tutorial that can start gets its own event, so one call may queue more
                    // than one.
                    GameEventSystem.Instance.AddEvent(new InTutorialControlEvent(new StartTutorialControlEvent(pair.Key)));
                }
            }
        }

        protected virtual void OnChanged(object sender, System.EventArgs eventArgs)
        {
            SetViewFields();
        }

        /// <summary>
        /// A purchase rebuilds the whole group list, just as a general garage change does.
        /// </summary>
        protected virtual void OnVehiclePurchased(VehicleSaleInfo obj)
        {
            SetViewFields();
        }

        protected virtual void OnCarsConfirmVehiclePurchaseDialogStateActivate()
        {
            TryStartTutorial();
        }

        protected virtual void OnCarsWindowStateActivate()
        {
            TryStartTutorial();
        }
    }
}
