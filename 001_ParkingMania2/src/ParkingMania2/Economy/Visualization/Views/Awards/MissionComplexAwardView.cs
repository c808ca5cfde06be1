using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Mission award made of several awards, their views side by side under the awards root; the
    /// extra mark shows when it is the extra award.
    /// </summary>
    public class MissionComplexAwardView : AbstractView, IMissionComplexAwardView
    {
        #region Fields

        [SerializeField]
        private Transform _awardViewsRoot;

        [SerializeField]
        private GameObject _extraMark;

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new MissionComplexAwardPresenter(this);
        }

        #region IMissionComplexAwardView

        public void SetIsExtra(bool isExtra)
        {
            _extraMark.SetActive(isExtra);
        }

        public void SetAwardViews(IEnumerable<IAwardView> views)
        {
            foreach (IAwardView view in views)
            {
                _awardViewsRoot.AddChild(view.ToAbstractView().transform, false);
            }
        }

        #endregion
    }
}
