/*
 * Shows a mission's award through a view chosen by the award's runtime type. A ViewCache tracks
 * the mission's current award and the view made for it. The cached view is handed to the
 * presenter's view each time fields are set, and destroyed on uninitialize.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Awards;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Shows a mission's award through the award view of its kind, as the mission tooltip does.
    /// </summary>
    public class MissionInfoAwardPresenter : AbstractPresenter<IMission, IMissionInfoAwardView>
    {
        protected ViewCache<IAward, IAwardView> _awardView;

        public MissionInfoAwardPresenter(IMissionInfoAwardView view) : base(view)
        {
        }

        protected override void Initialize(IMission model, IMissionInfoAwardView view)
        {
            base.Initialize(model, view);
            // The getter reads MissionAward afresh, so a replaced award gets a new view on the
            // next cache update.
            _awardView = new ViewCache<IAward, IAwardView>(() => _model.MissionAward, GetOrCreateAwardView);
        }

        protected override void Uninitialize(IMission model, IMissionInfoAwardView view)
        {
            _awardView.DestroyView();
            _awardView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(IMission model)
        {
            _awardView.UpdateViewCache();
        }

        protected override void SetViewFields(IMission model)
        {
            // Passes whatever the cache holds, which is null for award types the factory method
            // does not know.
            _view.SetAwardView(_awardView.View);
        }

        protected virtual IAwardView GetOrCreateAwardView(IAward award)
        {
            // Checked in order: suitcase, items, complex. The first matching type decides the
            // view, and any other award type gets null.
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
    }
}
