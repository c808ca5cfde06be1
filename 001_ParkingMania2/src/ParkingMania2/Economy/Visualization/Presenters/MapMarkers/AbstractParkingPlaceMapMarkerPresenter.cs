/*
 * Keeps a map marker view in step with a parking place model and with the selected-mission state
 * of the game's state machine. SetViewFields pushes position, angle, expiry timing, view state and
 * activity into the view. SubscribeEvents then wires model and state-machine events to handlers
 * that refresh only the field they affect, while a general model change re-runs the full refresh.
 * GetState compares the selected mission's start place with this model, so each presenter
 * re-evaluates its own state whenever the selected mission changes or its state activates or
 * deactivates. UnsubscribeEvents detaches exactly the handlers SubscribeEvents attached, then
 * calls the base.
 */
using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    public abstract class AbstractParkingPlaceMapMarkerPresenter<U> : AbstractMapMarkerPresenter<ParkingPlace, U>,
        IParkingPlaceMapMarkerPresenter
        where U : IAbstractParkingPlaceMapMarkerView
    {
        protected AbstractParkingPlaceMapMarkerPresenter(U view)
            : base(view)
        {
        }

        protected override void SetViewFields(ParkingPlace model)
        {
            base.SetViewFields(model);

            _view.SetPosition(model.Position);
            _view.SetAngle(model.Angle);
            _view.SetExpireTime(model.ExpireRemainTime);
            _view.SetExpireTimeLimit(model.ExpireTimeLimit);
            // GetState reads the state machine's selected mission, not only the model, so the
            // state shown depends on global selection at the moment of this call.
            _view.SetViewState(GetState());
            // Here activity is just the model's Visible flag; derived presenters such as the
            // mini-map one override GetActive with their own rule.
            _view.SetActive(GetActive());
        }

        protected override void SubscribeEvents(ParkingPlace model, U view)
        {
            // The base subscribes first, and in UnsubscribeEvents the base call comes last, so the
            // base's wiring encloses this class's.
            base.SubscribeEvents(model, view);

            model.ExpireRemainTimeChanged += OnExpireRemainTimeChanged;
            model.VisibilityChanged += OnParkingPlaceVisibilityChanged;
            model.Changed += OnParkingPlaceChanged;

            // These state-machine events are shared by every marker presenter; each handler added
            // here has a matching removal in UnsubscribeEvents, which is needed to detach this
            // presenter from them.
            FsmHelper.FsmInfo.SelectedMissionState.OnActivate += OnSelectedMissionStateActivate;
            FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate += OnSelectedMissionStateDeactivate;
            FsmHelper.FsmInfo.SelectedMissionState.MissionChanged += OnSelectedMissionStateMissionChanged;
        }

        protected override void UnsubscribeEvents(ParkingPlace model, U view)
        {
            model.ExpireRemainTimeChanged -= OnExpireRemainTimeChanged;
            model.VisibilityChanged -= OnParkingPlaceVisibilityChanged;
            model.Changed -= OnParkingPlaceChanged;

            FsmHelper.FsmInfo.SelectedMissionState.OnActivate -= OnSelectedMissionStateActivate;
            FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate -= OnSelectedMissionStateDeactivate;
            FsmHelper.FsmInfo.SelectedMissionState.MissionChanged -= OnSelectedMissionStateMissionChanged;

            base.UnsubscribeEvents(model, view);
        }

        protected virtual bool GetActive()
        {
            return _model.Visible;
        }

        /// <summary>Получает состояние маркера.</summary>
        /// <returns>Состояние маркера.</returns>
        protected virtual ParkingPlaceMapMarkerViewState GetState()
        {
            // With no selected mission, every parking place shows None, whatever its visibility.
            if (FsmHelper.FsmInfo.SelectedMissionState.Mission == null)
            {
                return ParkingPlaceMapMarkerViewState.None;
            }

            IFreerideMission freerideMission = FsmHelper.FsmInfo.SelectedMissionState.Mission as IFreerideMission;
            // The cast to object forces reference equality, so only this exact instance, as the
            // start place of a freeride mission, is Selected; a non-freeride mission or one
            // starting elsewhere gives Deselected.
            if (freerideMission != null && (object)freerideMission.StartPlace == _model)
            {
                return ParkingPlaceMapMarkerViewState.Selected;
            }

            return ParkingPlaceMapMarkerViewState.Deselected;
        }

        /// <summary>Получает тип маркера.</summary>
        /// <returns>Тип маркера.</returns>
        protected override string GetMarkerType()
        {
            // The marker type is the visibility enum's name, e.g. CampaignTarget gives
            // "CampaignTarget".
            return _model.Visiblity.ToString();
        }

        protected override bool GetCanBeClamped()
        {
            // Only ObjectTarget and ObjectKey markers stay unpinned when off the mini-map; every
            // listed value and any other value return true.
            switch (_model.Visiblity)
            {
                case ParkingPlaceVisibility.None:
                case ParkingPlaceVisibility.TaxiStartPlace:
                case ParkingPlaceVisibility.TaxiDestinationPlace:
                case ParkingPlaceVisibility.DeliveryStart:
                case ParkingPlaceVisibility.DeliveryDestination:
                case ParkingPlaceVisibility.CampaignStartPlace:
                case ParkingPlaceVisibility.CampaignTarget:
                case ParkingPlaceVisibility.PickupStartPlace:
                case ParkingPlaceVisibility.PickupDestination:
                case ParkingPlaceVisibility.GarbageStartPlace:
                case ParkingPlaceVisibility.GarbageDestination:
                    return true;
                case ParkingPlaceVisibility.ObjectTarget:
                case ParkingPlaceVisibility.ObjectKey:
                    return false;
            }

            return true;
        }

        protected virtual void OnExpireRemainTimeChanged(object sender, EventArgs eventArgs)
        {
            // Only the expiry time is pushed, not the whole view.
            SetViewField(() => _view.SetExpireTime(_model.ExpireRemainTime));
        }

        /// <summary>Метод, срабатывающий при изменении координат точки остановки.</summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Данные о событии.</param>
        protected virtual void OnParkingPlaceChanged(object sender, EventArgs e)
        {
            // Full refresh: re-reads position, angle, expiry, state and activity through
            // SetViewFields.
            SetViewFields();
        }

        protected virtual void OnParkingPlaceVisibilityChanged(object sender, MVPFramework.Events.SingleEventArgs<ParkingPlaceVisibility> data)
        {
            // Only the active flag is updated, and it is set on the view directly rather than
            // through SetViewField.
            _view.SetActive(GetActive());
        }

        /// <summary>Метод, вызываемый при изменении выбранной миссии.</summary>
        /// <param name="newMission">Новая выбранная миссия.</param>
        /// <param name="oldMission">Старая выбранная миссия.</param>
        protected virtual void OnSelectedMissionStateMissionChanged(IMission newMission, IMission oldMission)
        {
            // A new selection can move Selected from one marker to another, so each presenter
            // recomputes its own state.
            SetViewField(() => _view.SetViewState(GetState()));
        }

        /// <summary>Метод, вызываемый при активизации выбранной миссии.</summary>
        protected virtual void OnSelectedMissionStateActivate()
        {
            // Activation can make a selected mission available, so the state is recomputed rather
            // than assumed.
            SetViewField(() => _view.SetViewState(GetState()));
        }

        /// <summary>Метод, вызываемый при деактивизации выбранной миссии.</summary>
        protected virtual void OnSelectedMissionStateDeactivate()
        {
            // Recomputing on deactivation lets the state fall back to None once no mission is
            // selected.
            SetViewField(() => _view.SetViewState(GetState()));
        }
    }
}
