/*
 * Fills the tooltip for a vehicle component and points it at that component's existing menu
 * button. While the component is locked, the card progress comes from the vehicle's Upgradable;
 * once unlocked, it comes from the component's own. The level figures and vehicle parameters are
 * always filled. Six change events on the component, its Upgradable and the vehicle's Upgradable
 * all trigger a rebuild of every field. Unsubscription has to detach from the same objects, so
 * model.Vehicle and its Upgradable must be the same instances between subscribe and unsubscribe.
 */
using System;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Presenter;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// Tooltip of a vehicle component, pointing at the component's menu button. While the
    /// component is locked the card figures come from its vehicle, as on the button. The upgrade
    /// parameters are the vehicle's with this component at its next level.
    /// </summary>
    public class VehicleComponentMenuTooltipDialogPresenter : AbstractTooltipDialogPresenter<VehicleComponent, IVehicleComponentMenuTooltipDialogView>
    {
        public VehicleComponentMenuTooltipDialogPresenter(IVehicleComponentMenuTooltipDialogView view) : base(view)
        {
        }

        protected override ITooltipTarget GetTarget()
        {
            // Uses GetView rather than GetOrCreateView, so the target is the menu button view
            // already registered for this component.
            return ViewFactory.GetView<IEntity, IVehicleComponentMenuButtonView>(_model);
        }

        protected override void UpdateViewCache(VehicleComponent model)
        {
        }

        protected override void SetViewFields(VehicleComponent model)
        {
            base.SetViewFields(model);
            _view.SetComponentType(model.ComponentType);
            _view.SetLocked(model.IsLocked);
            _view.SetRequiredVehicleLevel(model.UnlockLevel);
            // The current and maximum vehicle levels are always shown. The locked check only
            // changes the three card figures below.
            _view.SetCurrentVehicleLevel(model.Vehicle.Upgradable.CurrentLevelIndex);
            _view.SetMaxVehicleLevel(model.Vehicle.Upgradable.MaxLevel);
            // The locked check is repeated for each card figure so that all three come from the
            // same Upgradable, either the vehicle's or the component's.
            _view.SetRemainCardsToNextLevel(model.IsLocked ? model.Vehicle.Upgradable.RemainToNextLevel : model.Upgradable.RemainToNextLevel);
            _view.SetRequiredCardsToNextLevel(model.IsLocked ? model.Vehicle.Upgradable.RequiredToNextLevel : model.Upgradable.RequiredToNextLevel);
            _view.SetCollectedCardsToNextLevel(model.IsLocked ? model.Vehicle.Upgradable.CollectedAfterLastLevel : model.Upgradable.CollectedAfterLastLevel);
            _view.SetCurrentLevel(model.Upgradable.CurrentLevelIndex);
            _view.SetMaxLevel(model.Upgradable.MaxLevel);
            _view.SetVehicleParameters(model.Vehicle.VehicleParams);
            // Computed from the live model on every refresh, so a level change shows up the next
            // time the fields are set.
            _view.SetVehicleUpgradeParameters(GetVehicleUpgradeParameters());
        }

        protected override void SubscribeEvents(VehicleComponent model, IVehicleComponentMenuTooltipDialogView view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
            model.Unlocked += OnChanged;
            // Level and card changes on either Upgradable, as well as Changed and Unlocked, all
            // end in a full SetViewFields.
            model.Upgradable.LevelChanged += OnLevelOrCardsChanged;
            model.Upgradable.CardsCollectedChanged += OnLevelOrCardsChanged;
            model.Vehicle.Upgradable.LevelChanged += OnLevelOrCardsChanged;
            model.Vehicle.Upgradable.CardsCollectedChanged += OnLevelOrCardsChanged;
        }

        protected override void UnsubscribeEvents(VehicleComponent model, IVehicleComponentMenuTooltipDialogView view)
        {
            model.Changed -= OnChanged;
            model.Unlocked -= OnChanged;
            model.Upgradable.LevelChanged -= OnLevelOrCardsChanged;
            model.Upgradable.CardsCollectedChanged -= OnLevelOrCardsChanged;
            model.Vehicle.Upgradable.LevelChanged -= OnLevelOrCardsChanged;
            model.Vehicle.Upgradable.CardsCollectedChanged -= OnLevelOrCardsChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// An unlocked component swaps its current level's parameters for its next level's (its
        /// last at max level); a locked one adds its current level's.
        /// </summary>
        private VehicleParameters GetVehicleUpgradeParameters()
        {
            // A component with no current level contributes a default-constructed
            // VehicleParameters in the subtraction or addition below.
            var oldParams = _model.Upgradable.CurrentLevel != null
                ? _model.Upgradable.CurrentLevel.LevelParams
                : new VehicleParameters();
            if (_model.IsLocked)
            {
                // A locked component's current-level parameters are not removed. They are added on
                // top of the vehicle's parameters.
                return _model.Vehicle.VehicleParams + oldParams;
            }

            // At max level NextLevel is null, so the last level is used. For example, with a
            // vehicle figure of 10, a current level adding 2 and a next level adding 3, the result
            // is 10 - 2 + 3 = 11.
            var newParams = _model.Upgradable.NextLevel == null
                ? _model.Upgradable.LastLevel.LevelParams
                : _model.Upgradable.NextLevel.LevelParams;
            return _model.Vehicle.VehicleParams - oldParams + newParams;
        }

        private void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }

        /// <summary>
        /// The level or card count passed in is ignored; every field is re-read from the model.
        /// </summary>
        private void OnLevelOrCardsChanged(int value)
        {
            SetViewFields();
        }
    }
}
