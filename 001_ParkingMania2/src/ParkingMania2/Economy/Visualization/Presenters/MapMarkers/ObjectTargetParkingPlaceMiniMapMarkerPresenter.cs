using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>Класс презентера маркеров для точки парковки цели объекта миссии в кампании, отображаемых на миниатюрной карте.</summary>
    public class ObjectTargetParkingPlaceMiniMapMarkerPresenter : ParkingPlaceMiniMapMarkerPresenter<IObjectTargetParkingPlaceMiniMapMarkerView>,
        IObjectTargetParkingPlaceMiniMapMarkerPresenter
    {
        /// <summary>Создает новый экземпляр класса <see cref="ObjectTargetParkingPlaceMiniMapMarkerPresenter"/>.</summary>
        /// <param name="view">Представление данного презентера.</param>
        public ObjectTargetParkingPlaceMiniMapMarkerPresenter(IObjectTargetParkingPlaceMiniMapMarkerView view)
            : base(view)
        { }
    }
}
