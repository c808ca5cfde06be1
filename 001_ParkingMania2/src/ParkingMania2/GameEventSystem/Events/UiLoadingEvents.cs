/*
 * Marker events for the start and end of UI loading, plus a progress event that hands its progress
 * value and optional text to its base.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Events.Events;

namespace ParkingMania2.GameEventSystem.Events {

	public class UILoadStartEvent : AbstractControlEvent {
		public UILoadStartEvent() {
		}
    }

	public class UILoadEndEvent : AbstractControlEvent {
		public UILoadEndEvent() {
		}
	}

	public class UILoadProgressEvent : AbstractLoadProgressEvent {
		public UILoadProgressEvent( float progress, string progressText = "" ) : base( progress, progressText ) {
		}		
	}
}
