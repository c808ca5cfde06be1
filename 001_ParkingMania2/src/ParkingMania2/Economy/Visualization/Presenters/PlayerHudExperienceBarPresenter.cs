/*
 * Drives the HUD experience bar from the player's Upgradable levels. It keeps the base bar's item
 * display for experience and adds the level fields. These are set at once when the view fields are
 * first filled, and are recomputed without the immediate flag whenever the level or the collected
 * cards change. The level handlers are subscribed after the base ones and removed before them.
 */
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// HUD experience bar: as the top panel's experience bar, the player's experience and the part
    /// of the current level reached, between the experience the current level began at and the
    /// experience the next one needs.
    /// </summary>
    public class PlayerHudExperienceBarPresenter : AbstractPlayerItemBarPresenter<IPlayerHudExperienceBarView>
    {
        public PlayerHudExperienceBarPresenter(IPlayerHudExperienceBarView view) : base(view)
        {
        }

        protected override ItemType GetItemType()
        {
            return ItemType.Experience;
        }

        protected override void SetViewFields(Player model)
        {
            base.SetViewFields(model);
            SetLevelFields(true);
        }

        protected override void SubscribeEvents(Player model, IPlayerHudExperienceBarView view)
        {
            base.SubscribeEvents(model, view);
            model.Upgradable.LevelChanged += OnLevelChanged;
            model.Upgradable.CardsCollectedChanged += OnCardsCollectedChanged;
        }

        protected override void UnsubscribeEvents(Player model, IPlayerHudExperienceBarView view)
        {
            model.Upgradable.LevelChanged -= OnLevelChanged;
            model.Upgradable.CardsCollectedChanged -= OnCardsCollectedChanged;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Spent is the sum of RequiredCards over the levels before CurrentLevelIndex, and the
        /// view's required value is spent plus what the next level needs. Example: levels needing
        /// 10, 20 and 30 with index 2 give spent 30; with 30 still required and 15 collected,
        /// required shows 60 and progress 0.5.
        /// </summary>
        protected void SetLevelFields(bool immediate)
        {
            var spent = _model.Upgradable.Levels
                .TakeWhile((level, i) => i < _model.Upgradable.CurrentLevelIndex)
                .Sum(l => l.RequiredCards);
            var required = _model.Upgradable.RequiredToNextLevel;
            _view.SetSpentExperience(spent);
            _view.SetRequiredExperience(spent + required);
            // A zero requirement shows a full bar instead of dividing by zero.
            _view.SetLevelProgress(required == 0 ? 1f : _model.Upgradable.CollectedAfterLastLevel / (float)required, immediate);
        }

        protected virtual void OnLevelChanged(int level)
        {
            SetViewField(() => SetLevelFields(false));
        }

        protected virtual void OnCardsCollectedChanged(int cardsCollected)
        {
            SetViewField(() => SetLevelFields(false));
        }
    }
}
