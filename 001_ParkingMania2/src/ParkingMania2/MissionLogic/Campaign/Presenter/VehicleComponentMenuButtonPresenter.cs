/*
 * Presents one vehicle component as a menu button: type, selection, lock, level, count of new
 * children and card progress toward the next level. While the component is locked, card progress
 * comes from the vehicle's own upgradable; once unlocked, it comes from the component's
 * upgradable. The presenter therefore listens to both upgradables, and the unlock event switches
 * every card figure over. Clicking the button does not select the component itself: it queues a
 * SelectVehicleComponentControlEvent, and the highlight changes only when the model raises
 * SelectionChanged.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.Economy.Core.Fsm;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class VehicleComponentMenuButtonPresenter : AbstractPresenter<VehicleComponent, IVehicleComponentMenuButtonView>
    {
        public VehicleComponentMenuButtonPresenter(IVehicleComponentMenuButtonView view) 
            : base(view)
        {
        }

        /// <summary>
        /// There are no cached subviews, so there is nothing to refresh.
        /// </summary>
        protected override void UpdateViewCache(VehicleComponent model)
        {
        }

        protected override void SetViewFields(VehicleComponent model)
        {
            _view.SetComponentType(model.ComponentType);
            _view.SetIsSelected(_model.IsSelected);
            _view.SetLocked(_model.IsLocked);
            _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
            _view.SetCollectedCardsToNextLevel(GetCollectedCardsToNextLevel());
            _view.SetRequiredCardsToNextLevel(GetRequiredCardsToNextLevel());
            _view.SetCurrentLevel(model.Upgradable.CurrentLevelIndex);
            _view.SetMaxLevel(model.Upgradable.MaxLevel);
            _view.SetNewChildCount((ulong)model.NewCount);
        }

        /// <summary>
        /// Vehicle upgradable events are needed because the card figures of a locked component come
        /// from the vehicle.
        /// </summary>
        protected override void SubscribeEvents(VehicleComponent model, IVehicleComponentMenuButtonView view)
        {
            base.SubscribeEvents(model, view);
            _model.Unlocked += OnUnlocked;
            _model.Changed += OnChanged;
            _model.SelectionChanged += OnSelectionChanged;
            _model.Upgradable.CardsCollectedChanged += OnUpgradableCardsCollectedChanged;
            _model.Upgradable.LevelChanged += OnUpgradableLevelChanged;
            _model.NewCountChanged += ModelOnNewCountChanged;
            _model.Vehicle.Upgradable.LevelChanged += OnVehicleLevelChanged;
            _model.Vehicle.Upgradable.CardsCollectedChanged += OnVehicleCardsCollectedChanged;
            _view.SelectButtonClicked += OnSelectButtonClicked;
        }

        /// <summary>
        /// Removes every handler added in SubscribeEvents, including the view's click event, before
        /// base teardown.
        /// </summary>
        protected override void UnsubscribeEvents(VehicleComponent model, IVehicleComponentMenuButtonView view)
        {
            _model.Unlocked -= OnUnlocked;
            _model.Changed -= OnChanged;
            _model.SelectionChanged -= OnSelectionChanged;
            _model.Upgradable.CardsCollectedChanged -= OnUpgradableCardsCollectedChanged;
            _model.Upgradable.LevelChanged -= OnUpgradableLevelChanged;
            _model.NewCountChanged -= ModelOnNewCountChanged;
            _model.Vehicle.Upgradable.LevelChanged -= OnVehicleLevelChanged;
            _model.Vehicle.Upgradable.CardsCollectedChanged -= OnVehicleCardsCollectedChanged;
            _view.SelectButtonClicked -= OnSelectButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Gate checked before a click is turned into a selection event; it returns Ok here, and
        /// subclasses can hide it with their own check.
        /// </summary>
        protected ICommandData CanSelected()
        {
            return CommandData.Ok;
        }

        /// <summary>
        /// Example: while locked, a vehicle needing 10 cards with 4 collected gives 6 here; after
        /// unlocking, the component's own remainder is shown instead.
        /// </summary>
        protected int GetRemainCardsToNextLevel()
        {
            return _model.IsLocked
                       ? _model.Vehicle.Upgradable.RemainToNextLevel
                       : _model.Upgradable.RemainToNextLevel;
        }

        /// <summary>
        /// Follows the same rule: vehicle progress while locked, component progress once unlocked.
        /// </summary>
        protected int GetCollectedCardsToNextLevel()
        {
            return _model.IsLocked
                       ? _model.Vehicle.Upgradable.CollectedAfterLastLevel
                       : _model.Upgradable.CollectedAfterLastLevel;
        }

        /// <summary>
        /// Uses the same lock rule as the other two card getters, so the three figures always come
        /// from one source.
        /// </summary>
        protected int GetRequiredCardsToNextLevel()
        {
            return _model.IsLocked
                       ? _model.Vehicle.Upgradable.RequiredToNextLevel
                       : _model.Upgradable.RequiredToNextLevel;
        }

        private void OnChanged(object sender, System.EventArgs eventArgs)
        {
            SetViewFields();
        }

        /// <summary>
        /// Uses the count carried by the event and sets it directly, without going through
        /// SetViewField.
        /// </summary>
        private void ModelOnNewCountChanged(VehicleComponent vehicleComponent, int i)
        {
            _view.SetNewChildCount((ulong)i);
        }

        private void OnSelectionChanged(object sender, SingleEventArgs<bool> singleEventArgs)
        {
            SetViewField(() => _view.SetIsSelected(_model.IsSelected));
        }

        /// <summary>
        /// Unlocking switches the card source from the vehicle to the component, so lock state and
        /// all three card figures are refreshed together.
        /// </summary>
        private void OnUnlocked(object sender, System.EventArgs eventArgs)
        {
            SetViewField(() =>
                             {
                                 _view.SetLocked(_model.IsLocked);
                                 _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
                                 _view.SetCollectedCardsToNextLevel(
                                     GetCollectedCardsToNextLevel());
                                 _view.SetRequiredCardsToNextLevel(
                                     GetRequiredCardsToNextLevel());
                             });
        }

        /// <summary>
        /// The selection goes through the game event system; the view changes later through
        /// OnSelectionChanged once the model reports it.
        /// </summary>
        private void OnSelectButtonClicked()
        {
            if (CanSelected().IsOk())
            {
                GameEventSystem.Instance.AddEvent(
                    new SelectVehicleComponentControlEvent(_model));
            }
        }

        /// <summary>
        /// A component level change updates the level shown and all card figures, since the
        /// requirement for the next level can change with the level.
        /// </summary>
        private void OnUpgradableLevelChanged(int level)
        {
            SetViewField(() =>
                             {
                                 _view.SetCurrentLevel(_model.Upgradable.CurrentLevelIndex);
                                 _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
                                 _view.SetCollectedCardsToNextLevel(
                                     GetCollectedCardsToNextLevel());
                                 _view.SetRequiredCardsToNextLevel(
                                     GetRequiredCardsToNextLevel());
                             });
        }

        /// <summary>
        /// Collecting cards refreshes only the remaining and collected figures; the required figure
        /// is left as it is.
        /// </summary>
        private void OnUpgradableCardsCollectedChanged(int cardsCollected)
        {
            SetViewField(() =>
                             {
                                 _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
                                 _view.SetCollectedCardsToNextLevel(
                                     GetCollectedCardsToNextLevel());
                             });
        }

        /// <summary>
        /// Vehicle level changes matter only for the card figures, which read the vehicle while the
        /// component is locked; the component's own level display is not touched.
        /// </summary>
        private void OnVehicleLevelChanged(int level)
        {
            SetViewField(() =>
                             {
                                 _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
                                 _view.SetCollectedCardsToNextLevel(
                                     GetCollectedCardsToNextLevel());
                                 _view.SetRequiredCardsToNextLevel(
                                     GetRequiredCardsToNextLevel());
                             });
        }

        /// <summary>
        /// Vehicle card changes refresh the same two figures as component card changes; the getters
        /// still pick the source by lock state.
        /// </summary>
        private void OnVehicleCardsCollectedChanged(int cardsCollected)
        {
            SetViewField(() =>
                             {
                                 _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
                                 _view.SetCollectedCardsToNextLevel(
                                     GetCollectedCardsToNextLevel());
                             });
        }
    }
}
