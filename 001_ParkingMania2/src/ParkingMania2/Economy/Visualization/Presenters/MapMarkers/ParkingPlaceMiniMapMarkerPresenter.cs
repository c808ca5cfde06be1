/*
 * Mini-map variant of the parking place presenter that replaces the base rule for activity (the
 * model's Visible flag) with a table keyed on the place's visibility kind.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>Класс презентера маркеров для точки парковки миссии, отображаемых на миниатюрной карте.</summary>
    /// <typeparam name="U">Тип представления данного презентера.</typeparam>
    public class ParkingPlaceMiniMapMarkerPresenter<U> : AbstractParkingPlaceMapMarkerPresenter<U>, IParkingPlaceMiniMapMarkerPresenter
        where U : IParkingPlaceMiniMapMarkerView
    {
        /// <summary>Создает новый экземпляр класса <see cref="ParkingPlaceMiniMapMarkerPresenter{U}"/>.</summary>
        /// <param name="view">Представление данного презентера.</param>
        public ParkingPlaceMiniMapMarkerPresenter(U view)
            : base(view)
        {
        }

        /// <summary>
        /// None and the start places of taxi, delivery, campaign and garbage missions are hidden on
        /// the mini-map; destinations, pickup start and object places are shown, and any unlisted
        /// value is hidden. SetViewFields and the visibility handler both call this, so this table
        /// decides activity whenever either runs.
        /// </summary>
        protected override bool GetActive()
        {
            switch (_model.Visiblity)
            {
                case ParkingPlaceVisibility.None:
                case ParkingPlaceVisibility.TaxiStartPlace:
                case ParkingPlaceVisibility.DeliveryStart:
                case ParkingPlaceVisibility.CampaignStartPlace:
                case ParkingPlaceVisibility.GarbageStartPlace:
                    return false;
                case ParkingPlaceVisibility.TaxiDestinationPlace:
                case ParkingPlaceVisibility.DeliveryDestination:
                case ParkingPlaceVisibility.CampaignTarget:
                case ParkingPlaceVisibility.PickupStartPlace:
                case ParkingPlaceVisibility.PickupDestination:
                case ParkingPlaceVisibility.GarbageDestination:
                case ParkingPlaceVisibility.ObjectTarget:
                case ParkingPlaceVisibility.ObjectKey:
                    return true;
                default:
                    return false;
            }
        }
    }
}
