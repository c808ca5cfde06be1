using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>Класс презентера маркеров для простого объекта мира, отбражаемых на миниатюрной карте.</summary>
    public class SimpleWorldObjectMiniMapMarkerPresenter : AbstractMapMarkerPresenter<SimpleWorldObject, ISimpleWorldObjectMiniMapMarkerView>,
        ISimpleWorldObjectMiniMapMarkerPresenter
    {
        /// <summary>Создает новый экземпляр класса <see cref="SimpleWorldObjectMiniMapMarkerPresenter"/>.</summary>
        /// <param name="view">Представление презентера.</param>
        public SimpleWorldObjectMiniMapMarkerPresenter(ISimpleWorldObjectMiniMapMarkerView view)
            : base(view)
        { }

        /// <summary>Изменяет поля представления.</summary>
        /// <param name="model">Модель маркера простого объякта мира.</param>
        protected override void SetViewFields(SimpleWorldObject model)
        {
            base.SetViewFields(model);

            // Position and angle come straight from the world object.
            _view.SetPosition(model.Position);
            _view.SetAngle(model.Angle);
        }

        /// <summary>Получает тип маркера.</summary>
        /// <returns>Тип маркера.</returns>
        protected override string GetMarkerType()
        {
            // The icon name is the marker type, so objects with the same icon look alike.
            return _model.IconName;
        }

        /// <summary>Получает флаг того, что маркер может быть закреплен по краю миникарты, если находится за её пределами.</summary>
        /// <returns>Флаг того, что маркер может быть закреплен по краю миникарты, если находится за её пределами.</returns>
        protected override bool GetCanBeClamped()
        {
            // Markers with the "ObjectTarget" icon are not clamped, matching the ObjectTarget rule
            // for parking places.
            return _model.IconName != "ObjectTarget";
        }
    }
}
