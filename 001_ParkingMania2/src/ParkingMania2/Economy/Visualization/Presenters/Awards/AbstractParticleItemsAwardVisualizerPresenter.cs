using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Awards;

namespace ParkingMania2.Economy.Visualization.Presenters.Awards
{
    /// <summary>
    /// Shows an items award through a particle visualizer: the item of the award and the quantity
    /// it gives. When the view reports the award applied, it is applied and taken off the player's
    /// pending awards.
    /// </summary>
    public abstract class AbstractParticleItemsAwardVisualizerPresenter<TModel, TView> : AbstractPresenter<TModel, TView>
        where TModel : ItemsAward
        where TView : IAbstractParticleItemsAwardVisualizerView
    {
        protected AbstractParticleItemsAwardVisualizerPresenter(TView view) : base(view) { }

        protected override void UpdateViewCache(TModel model)
        {
        }

        /// <summary>
        /// The visualizer shows one item: the award's first, with the quantity applying gives.
        /// </summary>
        protected override void SetViewFields(TModel model)
        {
            ItemQuantity item = model.Items.First();
            _view.SetItemType(item.ItemType);
            _view.SetQuantity(item.Quantity);
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);
            view.AwardApplied += OnAwardApplied;
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            view.AwardApplied -= OnAwardApplied;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnAwardApplied()
        {
            TModel award = _model;
            award.ApplyAward();
            PlayerManager.Instance.Player.RemoveAward(award);
        }
    }

    public class ParticleItemsAwardVisualizerPresenter : AbstractParticleItemsAwardVisualizerPresenter<ItemsAward, IParticleItemsAwardVisualizerView>
    {
        public ParticleItemsAwardVisualizerPresenter(IParticleItemsAwardVisualizerView view) : base(view) { }
    }

    /// <summary>
    /// Adds the luxury bonus of the player's vehicle and the extra quantity it gives.
    /// </summary>
    public class LuxuryParticleItemsAwardVisualizerPresenter : AbstractParticleItemsAwardVisualizerPresenter<LuxuryItemsAward, ILuxuryParticleItemsAwardVisualizerView>
    {
        public LuxuryParticleItemsAwardVisualizerPresenter(ILuxuryParticleItemsAwardVisualizerView view) : base(view) { }

        protected override void SetViewFields(LuxuryItemsAward model)
        {
            base.SetViewFields(model);
            _view.SetBonusMultiplier(model.BonusMultiplier);
            _view.SetExtraQuantity(model.ExtraQuantity);
        }
    }

    /// <summary>
    /// A rounded award wraps the luxury award of the game's missions and coins: the bonus is that
    /// award's, and the extra quantity is what the award gives beyond its base items.
    /// </summary>
    public class RoundedLuxuryParticleItemsAwardVisualizerPresenter : AbstractParticleItemsAwardVisualizerPresenter<RoundedItemsAward, IRoundedLuxuryParticleItemsAwardVisualizerView>
    {
        public RoundedLuxuryParticleItemsAwardVisualizerPresenter(IRoundedLuxuryParticleItemsAwardVisualizerView view) : base(view) { }

        protected override void SetViewFields(RoundedItemsAward model)
        {
            base.SetViewFields(model);
            LuxuryItemsAward luxuryAward = model.Award as LuxuryItemsAward;
            _view.SetBonusMultiplier(luxuryAward != null ? luxuryAward.BonusMultiplier : 1f);
            _view.SetExtraQuantity(model.Items.Sum(i => i.Quantity) - model.BaseItems.Sum(i => i.Quantity));
        }
    }
}
