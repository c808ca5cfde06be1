/*
 * Base presenter for freeride missions. It keeps the start place view, shows the mission type,
 * state and the data of its CanStart, CanFinish and CanFail checks, and listens to the mission's
 * change events. Parking at the start place runs the mission's start command. A CanFinishChanged
 * event both updates the view and runs the finish command it carries. Subclasses such as the
 * garbage presenter add their own parking places on top of this flow.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Missions
{
    /// <summary>
    /// Base of freeride mission presenters. Parking at the start place starts the mission, and a
    /// mission that becomes finishable is finished.
    /// </summary>
    public abstract class AbstractFreerideMissionPresenter<TMission, TView> : AbstractPresenter<TMission, TView>
        where TMission : IFreerideMission
        where TView : IAbstractFreerideMissionView
    {
        /// <summary>
        /// Start place view, subscribed for PlayerParked and passed to the view.
        /// </summary>
        protected IParkingPlaceView _startPlaceView;

        protected AbstractFreerideMissionPresenter(TView view) : base(view) { }

        protected override void Initialize(TMission model, TView view)
        {
            base.Initialize(model, view);
            _startPlaceView = ViewFactory.GetOrCreateView<IEntity, IParkingPlaceView>(model.StartPlace);
        }

        protected override void Uninitialize(TMission model, TView view)
        {
            _startPlaceView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(TMission model)
        {
            // Fetched again on every cache update, so a changed StartPlace gets its view before
            // the fields are set.
            _startPlaceView = ViewFactory.GetOrCreateView<IEntity, IParkingPlaceView>(model.StartPlace);
        }

        protected override void SetViewFields(TMission model)
        {
            _view.SetStartPlaceView(_startPlaceView);
            _view.SetMissionType(model.FreerideMissionType);
            _view.SetMissionState(model.MissionState);
            // Each check is run here and only its CommandData is shown. The commands are run only
            // in the handlers below.
            _view.SetCanStart(model.CanStart().CommandData);
            _view.SetCanFinish(model.CanFinish().CommandData);
            _view.SetCanFail(model.CanFail().CommandData);
        }

        protected override void SubscribeEvents(TMission model, TView view)
        {
            base.SubscribeEvents(model, view);

            // Changed triggers a full refresh, while the three Can*Changed events update only
            // their own field.
            model.Changed += OnChanged;
            model.CanStartChanged += OnCanStartChanged;
            model.CanFinishChanged += OnCanFinishChanged;
            model.CanFailChanged += OnCanFailChanged;
            _startPlaceView.PlayerParked += OnStartPlaceParked;
        }

        protected override void UnsubscribeEvents(TMission model, TView view)
        {
            model.Changed -= OnChanged;
            model.CanStartChanged -= OnCanStartChanged;
            model.CanFinishChanged -= OnCanFinishChanged;
            model.CanFailChanged -= OnCanFailChanged;
            _startPlaceView.PlayerParked -= OnStartPlaceParked;

            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnChanged(object sender, System.EventArgs eventArgs)
        {
            SetViewFields();
        }

        protected virtual void OnCanStartChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanStart(commandResult.CommandData));
        }

        protected virtual void OnCanFinishChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanFinish(commandResult.CommandData));
            // Runs the command from the event right after the view update, so the finish command
            // is run as soon as the mission reports a change in whether it can finish.
            commandResult.Execute(false);
        }

        protected virtual void OnCanFailChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanFail(commandResult.CommandData));
        }

        protected virtual void OnStartPlaceParked(object sender, SingleEventArgs<VehicleSaleInfo> e)
        {
            // Runs whenever any vehicle parks at the start place, whatever the mission's state.
            // The sender and the vehicle are not used.
            _model.CanStart().Execute(false);
        }
    }
}
