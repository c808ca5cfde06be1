/*
 * Opens a dialog of a chosen type through the game event system and waits for it to close, then
 * sends ClosedEvent to the owning state machine. It never calls Finish itself, so the state moves
 * on only through that event or another transition. While the action is active it listens to the
 * event queue for a hide notice that matches DialogType, and to the current campaign mission's
 * MissionFinished. Both subscriptions are dropped on exit or when the mission ends. Subclasses
 * override ShowDialogByType to build other dialogs, and OnDialogHided or OnMissionFinished to
 * react differently.
 */
namespace ParkingMania2.MissionLogic.Actions
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    using HutongGames.PlayMaker;
    using ParkingMania2.Economy.Core.Fsm;
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Missions;
    using ParkingMania2.Engine;
    using ParkingMania2.Events;
    using ParkingMania2.MissionLogic.Campaign;

    [ActionCategory("PM2 Actions")]
    public class ShowDialog : FsmStateAction
    {
        #region Fields

        /// <summary>
        /// Holds a DialogType enum value. It names both the dialog that is opened and the type
        /// whose hide notice counts as the dialog closing.
        /// </summary>
        public FsmEnum DialogType;

        public FsmEvent ClosedEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Read fresh on each access, so Subscribe and Unsubscribe each use whichever mission is
        /// current at that moment; the value is null when no campaign mission is running.
        /// </summary>
        protected ICampaignMission CampaignMission
        {
            get
            {
                return GameEngine.Instance.LevelLogic.CurrentCampaignMission;
            }
        }

        #endregion

        #region Public Methods

        public override void Reset()
        {
            DialogType = new FsmEnum();
            DialogType.EnumType = typeof(DialogType);
            ClosedEvent = new FsmEvent(string.Empty);
        }

        public override void OnEnter()
        {
            // Because the subscription is made before the dialog is requested, any queue event
            // added from the AddEvent call onward is seen.
            this.Subscribe();
            ShowDialogByType((DialogType)DialogType.Value);
        }

        public override void OnExit()
        {
            this.Unsubscribe();
        }

        #endregion

        #region Methods

        private void Subscribe()
        {
            if (CampaignMission != null)
            {
                CampaignMission.MissionFinished += this.OnMissionFinished;
            }

            GameEventSystem.Instance.EventQueue.GameEventAdded += this.OnEventQueueGameEventAdded;
        }

        private void Unsubscribe()
        {
            if (CampaignMission != null)
            {
                CampaignMission.MissionFinished -= this.OnMissionFinished;
            }

            GameEventSystem.Instance.EventQueue.GameEventAdded -= this.OnEventQueueGameEventAdded;
        }

        protected virtual void ShowDialogByType(DialogType dialogType)
        {
            GameEventSystem.Instance.AddEvent(new ShowEmptyDialogControlEvent(dialogType));
        }

        /// <summary>
        /// Called for every event added to the queue, and ignores all other event types. Only a
        /// ShowedHidedDialogControlEvent of this action's dialog type with Show false counts as the
        /// dialog closing.
        /// </summary>
        protected void OnEventQueueGameEventAdded(ParkingMania2.Events.IGameEvent gameEvent)
        {
            ShowedHidedDialogControlEvent showedHidedDialogControlEvent = gameEvent as ShowedHidedDialogControlEvent;
            if (showedHidedDialogControlEvent != null
                && showedHidedDialogControlEvent.DialogType == (DialogType)DialogType.Value
                && !showedHidedDialogControlEvent.Show)
            {
                OnDialogHided();
            }
        }

        protected virtual void OnDialogHided()
        {
            // If no ClosedEvent is configured, nothing is sent and the state stays where it is.
            if (!FsmEvent.IsNullOrEmpty(ClosedEvent))
            {
                Fsm.Event(ClosedEvent);
            }
        }

        /// <summary>
        /// Ends both subscriptions when the mission finishes, so a dialog that closes after that no
        /// longer fires ClosedEvent.
        /// </summary>
        protected virtual void OnMissionFinished(IMission mission, bool completed)
        {
            this.Unsubscribe();
        }

        #endregion
    }
}
