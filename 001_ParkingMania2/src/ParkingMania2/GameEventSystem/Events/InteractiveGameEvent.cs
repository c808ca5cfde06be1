/*
 * Message events that can wait for a player response, plus the mission-offer events built on them.
 * InteractiveGameEvent stores a MessageEventType flag set and derives its display Duration from
 * it. AbstractMissionAvailableEvent adds the offered mission, and the four concrete offers fix
 * their text, GameEventType.Freeride and the Accept and Cancel flags.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.GameEventSystem.Events
{
	public class InteractiveGameEvent : ShowMessageEvent
    {
        public readonly MessageEventType MessageType;
        
		public InteractiveGameEvent(string message, GameEventType eventType, MessageEventType messageType) : base(message, eventType)
		{
            MessageType = messageType;
		}

        public override float Duration
        {
            get
            {
                // With no flags set, the base duration applies. Any set that contains Cancel gives
                // 5, so every mission offer here expires after 5. Flags without Cancel give
                // positive infinity, so the event never expires by duration.
                if (MessageType == default(MessageEventType))
                    return base.Duration;
                else if ((MessageType & MessageEventType.Cancel) == MessageEventType.Cancel)
                {
                    return 5f;
                }
                return float.PositiveInfinity;
            }
        }
	}

    public abstract class AbstractMissionAvailableEvent<T>: InteractiveGameEvent where T: IMission
    {
        /// <summary>
        /// Being a public field, Mission is also picked up as a parameter by CreateAnalyticEvent's
        /// reflection.
        /// </summary>
        public T Mission;
        protected AbstractMissionAvailableEvent(T mission, string message, GameEventType eventType, MessageEventType messageType) : base(message, eventType, messageType)
        {
            Mission = mission;
        }
    }

    public class TaxiMissionAvailableEvent : AbstractMissionAvailableEvent<TaxiMission>
    {
        public TaxiMissionAvailableEvent(TaxiMission mission) : base(mission,
            "New taxi mission available " , GameEventType.Freeride, MessageEventType.Accept | MessageEventType.Cancel)
        {
        }
    }

    public class PizzaMissionAvailableEvent : AbstractMissionAvailableEvent<ComplexMission>
    {
        public PizzaMissionAvailableEvent(ComplexMission mission) : base(mission,
            "New pizza delivery mission available ", GameEventType.Freeride, MessageEventType.Accept | MessageEventType.Cancel)
        {
        }
    }

    public class PickupMissionAvailableEvent : AbstractMissionAvailableEvent<PickupMission>
    {
        public PickupMissionAvailableEvent(PickupMission mission) : base(mission,
            "New pickup delivery mission available ", GameEventType.Freeride, MessageEventType.Accept | MessageEventType.Cancel)
        {
        }
    }

    public class CampaignMissionAvailableEvent : AbstractMissionAvailableEvent<BaseCampaignMission>
    {
        public CampaignMissionAvailableEvent(BaseCampaignMission mission)
            : base(mission, "Campaign mission available", GameEventType.Freeride, MessageEventType.Accept | MessageEventType.Cancel)
        {
        }
    }
}
