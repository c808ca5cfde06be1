using System.Linq;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>Класс презентера маркеров для контейнера миссий, отбражаемых на мировой карте и информэкране.</summary>
    /// <typeparam name="U">Тип представления данного презентера.</typeparam>
    public class MissionPackWorldMapMarkerPresenter<U> : AbstractMissionPackMapMarkerPresenter<U>, IMissionPackWorldMapMarkerPresenter where U : IMissionPackWorldMapMarkerView
    {
        /// <summary>Создает новый экземпляр класса <see cref="MissionPackWorldMapMarkerPresenter{U}"/>.</summary>
        /// <param name="view">Представление данного презентера.</param>
        public MissionPackWorldMapMarkerPresenter(U view)
            : base(view)
        { }

        /// <summary>Подписывает презентер на события видимых данных модели и представления (кнопки, тексты, слайдеры).</summary>
        /// <param name="model">Модель контейнера заданий.</param>
        /// <param name="view">Представление данного презентера.</param>
        protected override void SubscribeEvents(MissionPack model, U view)
        {
            // View click events are attached after the base subscriptions and detached before
            // them.
            base.SubscribeEvents(model, view);

            view.Clicked += OnViewClicked;
            view.LongClicked += OnLongClicked;
        }

        /// <summary>Отписывает презентер от событий видимых данных модели и представления (кнопки, тексты, слайдеры).</summary>
        /// <param name="model">Модель контейнера заданий.</param>
        /// <param name="view">Представление данного презентера.</param>
        protected override void UnsubscribeEvents(MissionPack model, U view)
        {
            view.Clicked -= OnViewClicked;
            view.LongClicked -= OnLongClicked;

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>Получает признак того, что в данный момах можно выбрать контейнер миссий.</summary>
        /// <returns>Признак того, что в данный момах можно выбрать контейнер миссий.</returns>
        private ICommandData GetCanSelectCommandData()
        {
            if (_model.IsSelected)
            {
                return CommandData.GetData(CommandStatus.MissionPackAlreadySelected);
            }

            if (_model.IsComplete && !float.IsPositiveInfinity(_model.ExpireTimeLimit))
            {
                return CommandData.GetData(CommandStatus.MissionPackExpired);
            }

            if (GetState() == MissionPackMapMarkerViewState.Locked)
            {
                return CommandData.GetData(CommandStatus.MissionPackIsLocked);
            }

            return CommandData.Ok;
        }

        /// <summary>Метод, вызывающийся при клике по представлению.</summary>
        private void OnViewClicked()
        {
            // This is a debug shortcut for clicking a selected pack. It starts and finishes the
            // pack's selected mission, or the job mission when none is selected, then announces
            // the next mission. Normal selection still runs afterwards.
            if (HelperFunctions.IsDebugMode && PlayerManager.Settings.CompleteMissionByClick && _model.IsSelected)
            {
                IMission mission = _model.SelectedMission ?? PlayerManager.Instance.Player.GetJobMission(false);
                ((AbstractMission)mission).StartCommand.Execute(true);
                ((AbstractMission)mission).FinishCommand.Execute(true);

                IMission departMission = null;
                if (!_model.IsComplete)
                {
                    departMission = _model.FirstAvailableMission() ?? _model.Missions.LastOrDefault();
                }
                GameEventSystem.Instance.AddEvent(new MissionSelectedControlEvent(departMission, false));
            }

            ICommandData commandData = GetCanSelectCommandData();
            // AlreadySelected is handled like Ok, so clicking the selected pack re-sends the
            // selection event.
            if (commandData.IsOk() || commandData.CommandStatus == CommandStatus.MissionPackAlreadySelected)
            {
                // The depart mission is the first available mission, or else the last one. It
                // stays null for a completed pack.
                IMission departMission = null;
                if (!_model.IsComplete)
                {
                    departMission = _model.FirstAvailableMission() ?? _model.Missions.LastOrDefault();
                }

                PlayerManager.Instance.Player.City.SetSelectedMissionPack(_model);
                GameEventSystem.Instance.AddEvent(new MissionSelectedControlEvent(departMission, false));
            }
            else
            {
                VehicleSaleInfo vehicleSaleInfo = PlayerManager.Instance.Player.Garage.GetVehicleById(_model.GetRequiredVehicleId());
                // The purchase dialog only opens for a locked pack whose vehicle is known. Any
                // other refusal shows a warning instead.
                if (vehicleSaleInfo != null && commandData.CommandStatus == CommandStatus.MissionPackIsLocked)
                {
                    GameEventSystem.Instance.AddEvent(new ShowConfirmVehiclePurchaseDialogControlEvent(vehicleSaleInfo.CardPurchase));
                }
                else
                {
                    // TempParameters is a shared static buffer. It is cleared so keys from earlier
                    // callers do not reach this warning.
                    TextParameters.TempParameters.Clear();
                    TextParameters.TempParameters["#TEXT1#"] = GarageKeyBuilder.BuildVehicleNameKey(_model.GetRequiredVehicleId());
                    GameEventSystem.Instance.AddEvent(new WarningMessageEvent(MapKeyBuilder.BuildGamePurchaseButtonKey(commandData), TextParameters.TempParameters));
                }
            }
        }

        /// <summary>Метод, вызывающийся при долгом клике по представлению.</summary>
        private void OnLongClicked()
        {
        }
    }
}
