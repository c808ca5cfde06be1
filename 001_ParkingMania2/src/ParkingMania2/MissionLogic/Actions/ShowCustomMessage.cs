/*
 * Queues a character message whose text is looked up directly by TextKey, and keeps the state
 * running until the message's duration plus one second has passed. OnEnter sends the event and
 * records the close time, and OnUpdate compares Time.time against that time before calling Finish.
 * The speaker tag is TagOverride when it is set, otherwise the current campaign mission's tag.
 */
namespace ParkingMania2.MissionLogic.Actions
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    using HutongGames.PlayMaker;
    using ParkingMania2.Engine;
    using ParkingMania2.Events;
    using ParkingMania2.Events.Events;
    using ParkingMania2.LocalizationSystem;
    using ParkingMania2.MissionLogic.Campaign;
    using UnityEngine;

    [ActionCategory("PM2 Actions")]
    public class ShowCustomMessage : FsmStateAction
    {
        #region Fields

        [HideInInspector]
        public FsmString TextKey;

        [HideInInspector]
        public FsmString TagOverride;

        /// <summary>
        /// The game time (Time.time) at which the action finishes; it is set once in each OnEnter.
        /// </summary>
        private float _messagesClosedTime;

        #endregion

        #region Properties

        public string Localization
        {
            get
            {
                // Key is resolved through the localization singleton on every read; the result is
                // not cached.
                return ParkingMania2.LocalizationSystem.Localization.Instance.GetLangText(Key);
            }
        }

        public string Key
        {
            get
            {
                return TextKey.Value;
            }
        }

        #endregion

        #region Public Methods

        public override void Reset()
        {
            base.Reset();

            TextKey = new FsmString();
            TagOverride = new FsmString();
        }

        public override void OnEnter()
        {
            ICampaignMission mission = GameEngine.Instance.LevelLogic.CurrentCampaignMission;

            // When TagOverride is null or empty, a current campaign mission must exist, because
            // its MissionInfo.Tag is used instead.
            ShowCharacterMessageEvent showCharacterMessageEvent = new ShowCharacterMessageEvent(
                this.Localization, 
                !string.IsNullOrEmpty(this.TagOverride.Value) ? this.TagOverride.Value : mission.MissionInfo.Tag);

            GameEventSystem.Instance.AddEvent(showCharacterMessageEvent);
            // For example, entering at Time.time 10 with a Duration of 4 gives a close time of 15,
            // so the action finishes on the first update at or after 15.
            _messagesClosedTime = Time.time + showCharacterMessageEvent.Duration + 1f;
        }

        public override void OnUpdate()
        {
            if (_messagesClosedTime <= Time.time)
            {
                Finish();
            }
        }

        #endregion
    }
}
