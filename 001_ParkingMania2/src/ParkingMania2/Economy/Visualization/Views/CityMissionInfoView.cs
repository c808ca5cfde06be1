/*
 * HUD view that holds the city's mission info views, placing each one's transform under
 * _missionInfoViewsRoot for the CityMissionInfoPresenter it creates.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// The HUD's information about the city's running missions: their timers and awards.
    /// </summary>
    public class CityMissionInfoView : AbstractView, ICityMissionInfoView
    {
        [SerializeField] private Transform _missionInfoViewsRoot;

        public void SetMissionInfoViews(IEnumerable<IMissionInfoView> views)
        {
            // The sequence is read by AddChilds, and each view is converted with ToAbstractView to
            // reach its transform.
            _missionInfoViewsRoot.AddChilds(views.Select(v => v.ToAbstractView().transform));
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new CityMissionInfoPresenter(this);
        }
    }
}
