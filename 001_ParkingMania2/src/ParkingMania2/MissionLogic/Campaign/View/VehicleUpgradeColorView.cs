/*
 * Groups the skin color buttons for one upgrade. Its VehicleUpgradeColorPresenter supplies the
 * color views, whose transforms are parented under a single root.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public class VehicleUpgradeColorView : AbstractView, IVehicleUpgradeColorView
    {
        [SerializeField]
        private Transform _colorButtonsRoot;

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleUpgradeColorPresenter(this);
        }

        /// <summary>
        /// Each view must derive from AbstractView for the cast. Views are appended and do not
        /// replace existing children.
        /// </summary>
        public void SetVehicleSkinColorViews(IEnumerable<IAbstractVehicleSkinColorView> views)
        {
            _colorButtonsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }
    }
}
