/*
 * Shows a ComplexAward by giving its view one visualizer per contained award. The ViewCacheList
 * reads _model.Awards each time it refreshes, so UpdateViewCache followed by SetViewFields picks
 * up awards added or removed since the last refresh. A nested complex award gets a complex award
 * visualizer view of its own.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views.Awards;

namespace ParkingMania2.Economy.Visualization.Presenters.Awards
{
    /// <summary>
    /// Visualizes a complex award through the visualizers of the awards it holds.
    /// GetOrCreateAwardVisualizerView picks the visualizer that fits an award.
    /// </summary>
    public class ComplexAwardVisualizerPresenter : AbstractPresenter<ComplexAward, IComplexAwardVisualizerView>
    {
        protected ViewCacheList<IAward, IAbstractAwardVisualizerView> _awardViews;

        public ComplexAwardVisualizerPresenter(IComplexAwardVisualizerView view) : base(view) { }

        /// <summary>
        /// The more specific items awards are checked first; an award of any other kind has no
        /// visualizer and gets null.
        /// </summary>
        public static IAbstractAwardVisualizerView GetOrCreateAwardVisualizerView(IAward award)
        {
            if (award is ComplexAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IComplexAwardVisualizerView>(award);
            }
            if (award is RoundedItemsAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IRoundedLuxuryParticleItemsAwardVisualizerView>(award);
            }
            if (award is LuxuryItemsAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, ILuxuryParticleItemsAwardVisualizerView>(award);
            }
            if (award is ItemsAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IParticleItemsAwardVisualizerView>(award);
            }
            return null;
        }

        /// <summary>
        /// Created after base.Initialize. The lambda reads _model.Awards only when the list
        /// refreshes, and the list builds views through GetOrCreateAwardVisualizerView and hands
        /// them to _view.SetAwardViews.
        /// </summary>
        protected override void Initialize(ComplexAward model, IComplexAwardVisualizerView view)
        {
            base.Initialize(model, view);
            _awardViews = new ViewCacheList<IAward, IAbstractAwardVisualizerView>(() => _model.Awards, SetViewField,
                _view.SetAwardViews, null, GetOrCreateAwardVisualizerView);
        }

        /// <summary>
        /// The views are destroyed and the list dropped before base.Uninitialize, so a later
        /// Initialize builds a fresh list.
        /// </summary>
        protected override void Uninitialize(ComplexAward model, IComplexAwardVisualizerView view)
        {
            _awardViews.DestroyViews();
            _awardViews = null;
            base.Uninitialize(model, view);
        }

        /// <summary>
        /// Must run before SetViewFields, which sends the cached views to the view.
        /// </summary>
        protected override void UpdateViewCache(ComplexAward model)
        {
            _awardViews.UpdateViewsCache();
        }

        protected override void SetViewFields(ComplexAward model)
        {
            _awardViews.SetViews();
        }
    }
}
