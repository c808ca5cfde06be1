using System.Linq;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>Класс презентера маркеров для точек парковки миссии контейнера миссий 'Кампания', отображаемых на миниатюрной карте.</summary>
    public class CampaignParkingPlaceMiniMapMarkerPresenter : ParkingPlaceMiniMapMarkerPresenter<ICampaignParkingPlaceMiniMapMarkerView>, ICampaignParkingPlaceMiniMapMarkerPresenter
    {
        /// <summary>Создает новый экземпляр класса <see cref="CampaignParkingPlaceMiniMapMarkerPresenter"/>.</summary>
        /// <param name="view">Представление данного презентера.</param>
        public CampaignParkingPlaceMiniMapMarkerPresenter(ICampaignParkingPlaceMiniMapMarkerView view)
            : base(view)
        { }

        /// <summary>Изменяет поля представления.</summary>
        /// <param name="model">Модель точки парковки миссии.</param>
        protected override void SetViewFields(ParkingPlace model)
        {
            base.SetViewFields(model);

            // Campaign mission info is added after the base parking-place fields.
            _view.SetMissionInfo(GetMissionInfo());
        }

        /// <summary>Получает информацию о миссии контейнера миссий 'Кампания', чьей точкой парковки является текущая модель.</summary>
        /// <returns>Информация о миссии контейнера миссий 'Кампания', чьей точкой парковки является текущая модель.</returns>
        private MissionInfo GetMissionInfo()
        {
            // This picks the first campaign mission among this place's missions whose StartPlace
            // is this place.
            BaseCampaignMission baseCampaignMission = _model.Missions.FirstOrDefault(m => m is BaseCampaignMission && (m as BaseCampaignMission).StartPlace == _model) as BaseCampaignMission;
            return baseCampaignMission.MissionInfo;
        }
    }
}
