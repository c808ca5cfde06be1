/*
 * Three control events with no data: reset progress, reset the tutorial and quit the application.
 * Each is created with GameEventType.Current and so starts in the New state.
 */
using ParkingMania2.Events;
using ParkingMania2.Events.Events;

namespace ParkingMania2.Scripts.GameEventSystem.Events
    {
        public class ResetProgressEvent : AbstractGameEvent
        {
            public ResetProgressEvent() : base(GameEventType.Current)
            {
            }
		}

        public class ResetTutorialEvent : AbstractGameEvent
		{
			public ResetTutorialEvent() : base(GameEventType.Current)
			{
			}
		}

        public class ApplicationQuitEvent : AbstractGameEvent
		{
			public ApplicationQuitEvent() : base(GameEventType.Current)
			{
			}
		}
	}
