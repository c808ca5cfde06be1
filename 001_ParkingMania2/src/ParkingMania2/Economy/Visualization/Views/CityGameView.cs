using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// The city's part of the HUD: it holds a view for each mission of the city, whose presenters
    /// play the mission at its parking places.
    /// </summary>
    public class CityGameView : AbstractView, ICityGameView
    {
        [SerializeField] private Transform _missionViewsRoot;

        #region ICityGameView

        public void SetFreerideMissionsView(IEnumerable<IAbstractFreerideMissionView> views)
        {
            AddMissionViews(views);
        }

        public void AddFreerideMissionView(IAbstractFreerideMissionView view)
        {
            _missionViewsRoot.AddChild(view.ToAbstractView().transform);
        }

        public void SetTaxiMissionViews(IEnumerable<ITaxiMissionView> views)
        {
            AddMissionViews(views);
        }

        public void SetPizzaMissionViews(IEnumerable<IComplexMissionView> views)
        {
            AddMissionViews(views);
        }

        public void SetCampaignMissionViews(IEnumerable<ICampaignMissionView> views)
        {
            AddMissionViews(views);
        }

        public void SetPickupMissionViews(IEnumerable<IPickupMissionView> views)
        {
            AddMissionViews(views);
        }

        public void SetGarbageMissionViews(IEnumerable<IGarbageMissionView> views)
        {
            AddMissionViews(views);
        }

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new CityGamePresenter(this);
        }

        /// <summary>
        /// Views dropped from a group are destroyed by the presenter, so only the given ones are
        /// placed here.
        /// </summary>
        private void AddMissionViews(IEnumerable<IView> views)
        {
            _missionViewsRoot.AddChilds(views.Select(v => v.ToAbstractView().transform));
        }
    }
}
