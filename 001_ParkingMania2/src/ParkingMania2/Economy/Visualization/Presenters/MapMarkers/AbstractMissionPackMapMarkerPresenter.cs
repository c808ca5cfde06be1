using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>Класс презентера видов маркеров для контейнера миссий.</summary>
    /// <typeparam name="U">Тип представления данного презентера.</typeparam>
    public abstract class AbstractMissionPackMapMarkerPresenter<U> : AbstractMapMarkerPresenter<MissionPack, U>,
        IAbstractMissionPackMapMarkerPresenter where U : IAbstractMissionPackMapMarkerView
    {
        /// <summary>Создает новый экземпляр класса <see cref="AbstractMissionPackMapMarkerPresenter{U}"/>.</summary>
        /// <param name="view">Представление данного презентера.</param>
        protected AbstractMissionPackMapMarkerPresenter(U view)
            : base(view)
        { }

        /// <summary>Изменяет поля представления.</summary>
        /// <param name="model">Модель контейнера заданий.</param>
        protected override void SetViewFields(MissionPack model)
        {
            // Base fields are written first so the mission-pack fields below are set after them.
            base.SetViewFields(model);

            // Mission-pack markers take their position from the pack info and always use angle 0,
            // so they never rotate on the map.
            _view.SetPosition(model.MissionPackInfo.Position);
            _view.SetAngle(0);
            _view.SetExpireTime(model.ExpireRemainTime);
            _view.SetExpireTimeLimit(model.ExpireTimeLimit);
            _view.SetMissionPackInfo(model.MissionPackInfo);
            // The new-content badge stays on until the pack has been shown, and it carries the
            // pack's NewCount.
            _view.SetNotificationActive(GetNotificationActive(), GetNewCount());
            _view.SetCompletedMissionCount(model.CompletedMissionCount());
            _view.SetTotalMissionCount(model.MissionsCount());
            _view.SetIsCompleted(model.IsComplete);
            _view.SetRequiredVehicleId(model.GetRequiredVehicleId());
            // State is computed last from lock, city selection and completion together; see
            // GetState for which one wins.
            _view.SetViewState(GetState());
            _view.SetCanPurchaseCommandData(GetCanPurchaseCommandData());
            _view.SetActive(GetActive());
        }

        /// <summary>Подписывает презентер на события видимых данных модели и представления (кнопки, тексты, слайдеры).</summary>
        /// <param name="model">Модель контейнера заданий.</param>
        /// <param name="view">Представление данного презентера.</param>
        protected override void SubscribeEvents(MissionPack model, U view)
        {
            // Base subscriptions are made first here and removed last in UnsubscribeEvents, so
            // this class's handlers are only attached while the base ones are.
            base.SubscribeEvents(model, view);

            model.Completed += OnCompleted;
            model.LockedChanged += OnLockedChanged;
            model.MissionStarted += OnMissionStarted;
            model.MissionFinished += OnMissionFinished;
            model.ExpireRemainTimeChanged += OnExpireRemainTimeChanged;
            model.IsSelectedChanged += OnIsSelectedChanged;
            model.Changed += OnChanged;
            model.IsShowedChanged += OnIsShowedChanged;

            // Garage and city events are global, not per pack, so every pack marker listens to
            // them and must detach in UnsubscribeEvents.
            PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            PlayerManager.Instance.Player.Garage.SelectedVehicleChanged += OnSelectedVehicleChanged;
            PlayerManager.Instance.Player.Garage.VehicleUnlocked += OnVehicleUnlocked;
            PlayerManager.Instance.Player.City.SelectedMissionPackChanged += OnSelectedMissionPackChanged;

            // Entering or leaving the selected-mission FSM state re-evaluates GetActive.
            FsmHelper.FsmInfo.SelectedMissionState.OnActivate += OnSelectedMissionStateActivate;
            FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate += OnSelectedMissionStateDeactivate;

            // This only subscribes when the garage knows the required vehicle. Packs without one
            // get no purchase-state updates.
            VehicleSaleInfo vehicleSaleInfo = PlayerManager.Instance.Player.Garage.GetVehicleById(model.GetRequiredVehicleId());
            if (vehicleSaleInfo != null)
            {
                vehicleSaleInfo.CardPurchase.CanPurchaseChanged += OnVehicleCanPurchaseChanged;
            }
        }

        /// <summary>Отписывает презентер от событий видимых данных модели и представления (кнопки, тексты, слайдеры).</summary>
        /// <param name="model">Модель контейнера заданий.</param>
        /// <param name="view">Представление данного презентера.</param>
        protected override void UnsubscribeEvents(MissionPack model, U view)
        {
            // This mirrors every subscription made in SubscribeEvents. A handler left attached
            // would keep this presenter reachable from the model and the global singletons.
            model.Completed -= OnCompleted;
            model.LockedChanged -= OnLockedChanged;
            model.MissionStarted -= OnMissionStarted;
            model.MissionFinished -= OnMissionFinished;
            model.ExpireRemainTimeChanged -= OnExpireRemainTimeChanged;
            model.IsSelectedChanged -= OnIsSelectedChanged;
            model.Changed -= OnChanged;
            model.IsShowedChanged -= OnIsShowedChanged;

            PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            PlayerManager.Instance.Player.Garage.SelectedVehicleChanged -= OnSelectedVehicleChanged;
            PlayerManager.Instance.Player.Garage.VehicleUnlocked -= OnVehicleUnlocked;
            PlayerManager.Instance.Player.City.SelectedMissionPackChanged -= OnSelectedMissionPackChanged;

            FsmHelper.FsmInfo.SelectedMissionState.OnActivate -= OnSelectedMissionStateActivate;
            FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate -= OnSelectedMissionStateDeactivate;

            // The vehicle is looked up again by the required id, the same way SubscribeEvents
            // found it.
            VehicleSaleInfo vehicleSaleInfo = PlayerManager.Instance.Player.Garage.GetVehicleById(model.GetRequiredVehicleId());
            if (vehicleSaleInfo != null)
            {
                vehicleSaleInfo.CardPurchase.CanPurchaseChanged -= OnVehicleCanPurchaseChanged;
            }

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>Получает флаг того, что данный маркер может быть активным.</summary>
        /// <returns>Флаг того, что данный маркер может быть активным.</returns>
        protected virtual bool GetActive()
        {
            // All pack markers are hidden while the selected vehicle has any active mission.
            return !PlayerManager.SelectedVehicleSaleInfo.IsAnyActiveMission;
        }

        /// <summary>Получает состояние маркера.</summary>
        /// <returns>Состояние маркера.</returns>
        protected virtual MissionPackMapMarkerViewState GetState()
        {
            if (_model.IsLocked)
            {
                return MissionPackMapMarkerViewState.Locked;
            }

            if (PlayerManager.Instance.Player.City.GetSelectedMissionPack() == null)
            {
                return MissionPackMapMarkerViewState.None;
            }

            if (_model.IsSelected)
            {
                return MissionPackMapMarkerViewState.Selected;
            }

            if (_model.IsComplete)
            {
                return MissionPackMapMarkerViewState.Completed;
            }

            return MissionPackMapMarkerViewState.Deselected;
        }

        /// <summary>Получает тип маркера.</summary>
        /// <returns>Тип маркера.</returns>
        protected override string GetMarkerType()
        {
            // The pack tag is the marker type, so packs sharing a tag share a marker look.
            return _model.MissionPackInfo.MissionPackTag;
        }

        /// <summary>Получает флаг того, что маркер может быть закреплен по краю миникарты, если находится за её пределами.</summary>
        /// <returns>Флаг того, что маркер может быть закреплен по краю миникарты, если находится за её пределами.</returns>
        protected override bool GetCanBeClamped()
        {
            // Locked packs are not pinned to the minimap edge when off screen.
            return !_model.IsLocked;
        }

        /// <summary>Получает флаг активности индикатора новых данных маркера.</summary>
        /// <returns>Флаг того, что индикатор новых данных маркера активен.</returns>
        protected bool GetNotificationActive()
        {
            return !_model.IsShowed;
        }

        /// <summary>Получает счетчик новых данных маркера.</summary>
        /// <returns>Счетчик новых данных маркера.</returns>
        protected ulong GetNewCount()
        {
            // The view takes the count as ulong.
            return (ulong)_model.NewCount;
        }

        /// <summary>Получает признак того, что в данный момах можно выбрать машину для миссии.</summary>
        /// <returns>Признак того, что в данный момах можно выбрать машину для миссии.</returns>
        protected virtual ICommandData GetCanPurchaseCommandData()
        {
            // If no required vehicle is found, the result is Ok, so the view sees nothing to
            // purchase.
            VehicleSaleInfo vehicleSaleInfo = PlayerManager.Instance.Player.Garage.GetVehicleById(_model.GetRequiredVehicleId());
            return vehicleSaleInfo == null
                ? CommandData.Ok
                : vehicleSaleInfo.CardPurchase.CanPurchase().CommandData;
        }

        /// <summary>Изменяет выбранный контейнер заданий в игроке. Вызывается, когда выбранный контейнер заданий меняется в игроке.</summary>
        /// <param name="newMissionPack">Новый выбранный контейнер заданий.</param>
        /// <param name="oldMissionPack">Старый выбранный контейнер заданий.</param>
        protected virtual void OnSelectedMissionPackChanged(IMissionPack newMissionPack, IMissionPack oldMissionPack)
        {
            // The whole state is recomputed, because a change of the city's selected pack can move
            // this marker between None, Selected and Deselected.
            SetViewField(() => _view.SetViewState(GetState()));
        }

        /// <summary>Вызывается, когда машина разблокируется.</summary>
        /// <param name="vehicleSaleInfo">Машина.</param>
        protected virtual void OnVehicleUnlocked(VehicleSaleInfo vehicleSaleInfo)
        {
            // The whole state is recomputed here rather than a single field.
            SetViewField(() => _view.SetViewState(GetState()));
        }

        /// <summary>Метод, вызываемый при изменении флага блокировки для контейнера заданий.</summary>
        /// <param name="missionPack">Контейнер заданий.</param>
        /// <param name="isLocked">Флаг блокировки для контейнера заданий.</param>
        protected virtual void OnLockedChanged(IMissionPack missionPack, bool isLocked)
        {
            SetViewField(() =>
            {
                // Locking changes both the state and whether the marker may be clamped, so both
                // are refreshed.
                _view.SetViewState(GetState());
                _view.SetCanBeClamped(GetCanBeClamped());
            });
        }

        /// <summary>Метод, вызываемый при изменении флага того, что индикатор новых данных маркера активен.</summary>
        /// <param name="isShowed">Флаг того, что индикатор новых данных маркера активен.</param>
        protected virtual void OnIsShowedChanged(bool isShowed)
        {
            SetViewField(() => _view.SetNotificationActive(GetNotificationActive(), GetNewCount()));
        }

        /// <summary>Метод-хэндлер, срабатывающий при завершении контейнера миссий.</summary>
        protected virtual void OnCompleted()
        {
            SetViewField(() =>
            {
                // Completion affects the Completed state and the completion flag, so both are
                // refreshed.
                _view.SetViewState(GetState());
                _view.SetIsCompleted(_model.IsComplete);
            });
        }

        /// <summary>Метод, вызываемый при начале выполнении текущей миссии.</summary>
        /// <param name="missionPack">Контейнер заданий.</param>
        /// <param name="mission">Миссия.</param>
        /// <param name="arg3">Третий аргумент.</param>
        protected virtual void OnMissionStarted(IMissionPack missionPack, IMission mission, float arg3)
        {
        }

        /// <summary>Метод, вызываемый при завершении выполнения текущей миссии.</summary>
        /// <param name="missionPack">Контейнер заданий.</param>
        /// <param name="mission">Миссия.</param>
        /// <param name="arg3">Третий аргумент.</param>
        protected virtual void OnMissionFinished(IMissionPack missionPack, IMission mission, bool arg3)
        {
            // Only the completed count is refreshed. The state follows the Completed event
            // instead.
            SetViewField(() => _view.SetCompletedMissionCount(_model.CompletedMissionCount()));
        }

        /// <summary>Метод-хэндлер, срабатывающий при изменении значения оставшегося времени до конца жизни данного контейнера миссий.</summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="eventArgs">Данные о событии.</param>
        protected virtual void OnExpireRemainTimeChanged(object sender, EventArgs eventArgs)
        {
            SetViewField(() => _view.SetExpireTime(_model.ExpireRemainTime));
        }

        /// <summary>Метод-хэндлер, срабатывающий при изменении флага выбранности данного контейнера заданий.</summary>
        /// <param name="missionPack">Контейнер заданий.</param>
        /// <param name="b">Флаг выбранности данного контейнера заданий.</param>
        protected virtual void OnIsSelectedChanged(IMissionPack missionPack, bool b)
        {
            SetViewField(() => _view.SetViewState(GetState()));
        }

        /// <summary>Метод, срабатывающий при изменении данного контейнера заданий.</summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        protected virtual void OnChanged(object sender, EventArgs e)
        {
            // A general change refreshes every field, including position and pack info.
            SetViewFields();
        }

        /// <summary>Вызывается, когда изменяется выбранная машина в гараже.</summary>
        /// <param name="newVehicleSaleInfo">Выбранная машина.</param>
        /// <param name="oldVehicleSaleInfo">Ранее выбранная машина.</param>
        protected virtual void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo)
        {
            // Only visibility depends on the selected vehicle, so only SetActive is refreshed.
            _view.SetActive(GetActive());
        }

        /// <summary>Вызывается, когда выбирается машина в гараже.</summary>
        /// <param name="vehicleSaleInfo">Выбранная машина.</param>
        /// <param name="eventArgs">Данные о событии.</param>
        protected virtual void OnSelectedVehicleChanged(VehicleSaleInfo vehicleSaleInfo, EventArgs eventArgs)
        {
            _view.SetActive(GetActive());
        }

        /// <summary>Вызывается, когда активация стейта 'FsmSelectedMission'.</summary>
        protected virtual void OnSelectedMissionStateActivate()
        {
            _view.SetActive(GetActive());
        }

        /// <summary>Вызывается, когда делактивируется стейт 'FsmSelectedMission'.</summary>
        protected virtual void OnSelectedMissionStateDeactivate()
        {
            _view.SetActive(GetActive());
        }

        /// <summary>Вызывается, когда меняется состояние возможности покупки.</summary>
        /// <param name="commandResult">Результат покупки.</param>
        private void OnVehicleCanPurchaseChanged(CommandResult commandResult)
        {
            // Purchase data is recomputed from the vehicle, not taken from the event argument.
            SetViewField(() => _view.SetCanPurchaseCommandData(GetCanPurchaseCommandData()));
        }
    }
}
