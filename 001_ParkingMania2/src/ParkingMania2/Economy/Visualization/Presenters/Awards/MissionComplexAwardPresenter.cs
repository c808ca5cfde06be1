/*
 * Builds the mission-award views for a ComplexAward once, when the presenter is initialized. It
 * then sends that fixed list to the view together with the IsExtra flag. Awards with no matching
 * view kind are left out. UpdateViewCache is empty, so awards added to the model later get no view
 * until the presenter is initialized again.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Awards;

namespace ParkingMania2.Economy.Visualization.Presenters.Awards
{
    /// <summary>
    /// Mission award made of several awards, each shown by the mission award view of its kind.
    /// </summary>
    public class MissionComplexAwardPresenter : AbstractPresenter<ComplexAward, IMissionComplexAwardView>
    {
        protected List<IAwardView> _awardViews;

        public MissionComplexAwardPresenter(IMissionComplexAwardView view) : base(view) { }

        /// <summary>
        /// The views the missions menu tooltip uses; an award of any other kind gets none.
        /// </summary>
        public static IAwardView GetOrCreateAwardView(IAward award)
        {
            if (award is SuitcaseAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, ISuitcaseAwardView>(award);
            }
            if (award is ItemsAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IMissionItemsAwardView>(award);
            }
            if (award is ComplexAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IMissionComplexAwardView>(award);
            }
            return null;
        }

        protected override void Initialize(ComplexAward model, IMissionComplexAwardView view)
        {
            base.Initialize(model, view);
            // Null results are filtered out, so the list holds only real views for Uninitialize
            // and SetAwardViews.
            _awardViews = model.Awards.Select(GetOrCreateAwardView).Where(awardView => awardView != null).ToList();
        }

        protected override void Uninitialize(ComplexAward model, IMissionComplexAwardView view)
        {
            // Every view built in Initialize is destroyed here before the list is cleared.
            _awardViews.ForEach(awardView => awardView.DestroyView());
            _awardViews = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(ComplexAward model)
        {
        }

        protected override void SetViewFields(ComplexAward model)
        {
            _view.SetIsExtra(model.IsExtra);
            _view.SetAwardViews(_awardViews);
        }
    }
}
