/*
 * Control events for the mission and game lifecycle. Most carry no data. Mission events inherit a
 * settable Mission field, and the remaining events carry readonly flags about vehicle damage and
 * restart options.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.Missions;

    /// <summary>
    /// Holds the mission an event refers to. The field stays writable after construction.
    /// </summary>
    public abstract class AbstractMissionControlEvent : AbstractControlEvent
    {
        public IMission Mission;

        protected AbstractMissionControlEvent(IMission mission)
        {
            Mission = mission;
        }
    }

    public class MissionStartedControlEvent : AbstractControlEvent
    {
    }

    public class CancelMissionControlEvent : AbstractControlEvent
    {
    }

    public class MissionFinishedControlEvent : AbstractControlEvent
    {
    }

    public class GameFinishedControlEvent : AbstractControlEvent
    {
    }

	public class GameJobFinishedControlEvent : AbstractControlEvent
	{
	}

    /// <example>When we pressing on mission button which launch campaign</example>
    public class MissionSelectedControlEvent : AbstractMissionControlEvent
    {
        /// <summary>
        /// Is using in Visual.EventsRepository.TeleportToMissionStartControlEvent
        /// </summary>
        public bool IsParked;

        /// <summary>
        /// Both arguments are optional, so the event can be raised with no mission and IsParked
        /// false.
        /// </summary>
        public MissionSelectedControlEvent(IMission mission = null, bool isParked = false) : base(mission)
        {
            this.IsParked = isParked;
        }
    }

    /// <summary>
    /// Old name: MissionCanceledControlEvent
    /// </summary>
    public class MissionExpiredControlEvent : AbstractMissionControlEvent
    {
        public MissionExpiredControlEvent(IMission mission) : base(mission)
        {
        }
    }

    public class GarageButtonClickEvent : AbstractControlEvent
    {
    }

    public class GarageUpgradesButtonClickEvent : AbstractControlEvent
    {
    }

    public class GameVehicleBrokenControlEvent : AbstractControlEvent
    {
        public readonly bool IsVehicleBroken;

        public GameVehicleBrokenControlEvent(bool isVehicleBroken)
        {
            IsVehicleBroken = isVehicleBroken;
        }
    }

    /// <summary>
    /// Carries two independent flags: whether a restart is allowed, and whether the following
    /// mission is the next one.
    /// </summary>
    public class GameCanRestartControlEvent : AbstractControlEvent
    {
        public readonly bool CanRestart;
        public readonly bool IsNextMission;

        public GameCanRestartControlEvent(bool canRestart, bool isNextMission)
        {
            CanRestart = canRestart;
            IsNextMission = isNextMission;
        }
    }
}
