/*
 * Generic base for presenters that show a vehicle's level bar, where TModel is any VehicleSaleInfo
 * and TView any level bar view. SetViewFields writes the star level, maximum stars, remaining
 * cards, upgraded and maximum component counts, progress and the possible-upgrade badge. It
 * subscribes to the vehicle's own level and card events, and to the level and potential-level
 * events of each component present at subscribe time. Each handler refreshes only the fields its
 * event can change, and subclasses may override the remaining-card count and the handlers.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel
{
    /// <summary>
    /// Base of the vehicle level bars: the vehicle's star level, the cards it still needs and how
    /// many component levels of the maximum are upgraded.
    /// </summary>
    public abstract class AbstractVehicleSaleInfoLevelBarPresenter<TModel, TView> : AbstractPresenter<TModel, TView>
        where TModel : VehicleSaleInfo
        where TView : IAbstractVehicleSaleInfoLevelBarView
    {
        protected AbstractVehicleSaleInfoLevelBarPresenter(TView view) : base(view) { }

        protected override void UpdateViewCache(TModel model)
        {
        }

        protected override void SetViewFields(TModel model)
        {
            _view.SetCurrentLevel(model.VehicleStarCount);
            _view.SetMaxLevel(model.VehicleStarMaxCount);
            _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
            // A full refresh passes true as the second argument, while the event handlers pass
            // false for the same setters.
            _view.SetCurrentUpgradeComponentCount(model.GetComponentUpgradedCount(), true);
            _view.SetMaxUpgradeComponentCount(model.GetComponentMaxUpgradedCount());
            _view.SetLevelProgress(GetLevelProgress(), true);
            // The badge is shown only when the garage reports a nonzero count, and that count is
            // also passed for display.
            _view.SetUpgradePossibleUpgradeActive(GetPossibleUpgradeCount() != 0, GetPossibleUpgradeCount());
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);

            model.Upgradable.LevelChanged += OnVehicleLevelChanged;
            model.Upgradable.CardsCollectedChanged += OnCardsCollectedChanged;
            // Only components present now are subscribed; UnsubscribeEvents walks the same
            // collection, so it must still hold these components then or their handlers stay
            // attached.
            foreach (var vehicleComponent in model.Components)
            {
                vehicleComponent.Upgradable.LevelChanged += OnVehicleComponentLevelChanged;
                vehicleComponent.Upgradable.PotentialLevelChanged += OnVehicleComponentPotentialLevelChanged;
            }
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            model.Upgradable.LevelChanged -= OnVehicleLevelChanged;
            model.Upgradable.CardsCollectedChanged -= OnCardsCollectedChanged;
            foreach (var vehicleComponent in model.Components)
            {
                vehicleComponent.Upgradable.LevelChanged -= OnVehicleComponentLevelChanged;
                vehicleComponent.Upgradable.PotentialLevelChanged -= OnVehicleComponentPotentialLevelChanged;
            }

            base.UnsubscribeEvents(model, view);
        }

        protected virtual int GetRemainCardsToNextLevel()
        {
            return _model.Upgradable.RemainToNextLevel;
        }

        /// <summary>
        /// Upgraded component levels as a share of all component levels: 3 of 12 gives 0.25.
        /// </summary>
        protected float GetLevelProgress()
        {
            var max = _model.GetComponentMaxUpgradedCount();
            // The float cast keeps the fraction, where integer division would give 0 for 3 of 12;
            // a zero maximum returns 0 instead of dividing by zero.
            return max == 0 ? 0f : _model.GetComponentUpgradedCount() / (float)max;
        }

        protected ulong GetPossibleUpgradeCount()
        {
            // Queries the player's garage through the PlayerManager singleton, so a player must be
            // loaded.
            return PlayerManager.Instance.Player.Garage.GetPossibleUpgradeCount(_model);
        }

        protected virtual void OnVehicleLevelChanged(int level)
        {
            // A level change also refreshes the remaining cards, because that count is measured to
            // the next level.
            SetViewField(() =>
            {
                _view.SetCurrentLevel(_model.VehicleStarCount);
                _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel());
            });
        }

        protected virtual void OnCardsCollectedChanged(int cardsCollected)
        {
            SetViewField(() => _view.SetRemainCardsToNextLevel(GetRemainCardsToNextLevel()));
        }

        /// <summary>
        /// A component level change moves the upgraded count, the progress and possibly the badge;
        /// the maximum count and star level are not touched.
        /// </summary>
        protected virtual void OnVehicleComponentLevelChanged(int currentLevelIndex)
        {
            SetViewField(() =>
            {
                _view.SetCurrentUpgradeComponentCount(_model.GetComponentUpgradedCount(), false);
                _view.SetLevelProgress(GetLevelProgress(), false);
                _view.SetUpgradePossibleUpgradeActive(GetPossibleUpgradeCount() != 0, GetPossibleUpgradeCount());
            });
        }

        protected virtual void OnVehicleComponentPotentialLevelChanged(int newPotentialLevelIndex, int oldPotentialLevelIndex)
        {
            // A change in potential level affects only the badge.
            SetViewField(() => _view.SetUpgradePossibleUpgradeActive(GetPossibleUpgradeCount() != 0, GetPossibleUpgradeCount()));
        }
    }
}
