using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Suitcase of a mission's award; the extra mark shows when it is the extra award.
    /// </summary>
    public class SuitcaseAwardView : AbstractView, ISuitcaseAwardView
    {
        #region Fields

        [SerializeField]
        private GameObject _extraMark;

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new SuitcaseAwardPresenter(this);
        }

        #region IAwardView

        public void SetIsExtra(bool isExtra)
        {
            _extraMark.SetActive(isExtra);
        }

        #endregion
    }
}
