/*
 * Base for control events, tagging each with GameEventType.Control.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
	using ParkingMania2.Events.Events;
	using ParkingMania2.Events;

	public class AbstractControlEvent : AbstractGameEvent, IControlEvent
	{
		public AbstractControlEvent() : base(GameEventType.Control){}
	}
}
