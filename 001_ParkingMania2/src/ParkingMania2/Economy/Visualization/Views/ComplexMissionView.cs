using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// A mission made up of child missions, such as a pizza round of deliveries; it keeps the
    /// views of its child missions.
    /// </summary>
    public class ComplexMissionView : AbstractFreerideMissionView, IComplexMissionView
    {
        protected IEnumerable<IView> _childMissionViews;

        public void SetChildMissionViews(IEnumerable<IView> views)
        {
            _childMissionViews = views;
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new ComplexMissionPresenter(this);
        }
    }
}
