/*
 * Queues a character message and keeps the state running until the message's duration plus one
 * second has passed. The text key is scoped by the Mission component found on the state machine's
 * owner or above it. The speaker tag is TagOverride when it is set, otherwise the current campaign
 * mission's tag. OnUpdate compares Time.time against the stored close time and calls Finish once
 * that time is reached.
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
    public class ShowMessage : FsmStateAction
    {
        #region Fields

        [HideInInspector]
        public FsmString TextKey;

        [HideInInspector]
        public FsmString TagOverride;

        private float _messagesClosedTime;

        #endregion

        #region Properties

        public string Localization
        {
            get
            {
                return ParkingMania2.LocalizationSystem.Localization.Instance.GetLangText(Key);
            }
        }

        public string Key
        {
            get
            {
                // GetComponentsInParent starts at the owner itself and walks upward, including
                // inactive objects, so [0] is the nearest Mission. The owner must have a Mission
                // on itself or on an ancestor.
                Mission mission = base.Fsm.Owner.gameObject.GetComponentsInParent<Mission>(true)[0];

                // For a mission Key of "Harbor" and a TextKey of "Intro", the lookup key is
                // "Harbor.Intro".
                return mission.Key + "." + TextKey.Value;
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
            // For example, entering at Time.time 20 with a Duration of 3 gives a close time of 24.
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
