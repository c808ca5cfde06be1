using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Items of a mission's award, one item view each under the items root; the extra mark shows
    /// when it is the extra award.
    /// </summary>
    public class MissionItemsAwardView : AbstractView, IMissionItemsAwardView
    {
        #region Fields

        [SerializeField]
        private Transform _itemViewsRoot;

        [SerializeField]
        private GameObject _extraMark;

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new MissionItemsAwardPresenter(this);
        }

        #region IMissionItemsAwardView

        public void SetIsExtra(bool isExtra)
        {
            _extraMark.SetActive(isExtra);
        }

        public void SetItemViews(IEnumerable<IItemQuantityView> views)
        {
            foreach (IItemQuantityView view in views)
            {
                _itemViewsRoot.AddChild(view.ToAbstractView().transform, false);
            }
        }

        #endregion
    }
}
