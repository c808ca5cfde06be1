using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// The award of the running mission.
    /// </summary>
    public class MissionInfoAwardView : AbstractView, IMissionInfoAwardView
    {
        [SerializeField] private Transform _awardViewRoot;

        /// <summary>
        /// An award of a kind that has no award view comes as null and shows nothing.
        /// </summary>
        public void SetAwardView(IAwardView view)
        {
            if (view != null)
            {
                _awardViewRoot.AddChild(view.ToAbstractView().transform);
            }
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new MissionInfoAwardPresenter(this);
        }
    }
}
