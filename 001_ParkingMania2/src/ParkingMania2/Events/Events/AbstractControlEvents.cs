using ParkingMania2.Economy.Core.Fsm;

namespace ParkingMania2.Events.Events

{
    /// <summary>
    /// Fired at the Instant Off Scene Loading begin.
    /// </summary>
    public class InstantLoadStartEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Fired at the Instant In Scene Loading begin.
    /// </summary>
    public class InstantUnloadStartEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Fired in loading progress.
    /// </summary>
    public class InstantLoadProgressEvent : AbstractLoadProgressEvent
    {
		/// <summary>
		/// Passes progress through unchanged. It inherits IsDone at 1 or more and produces no
		/// analytic event.
		/// </summary>
		public InstantLoadProgressEvent(float progress, string progressText = "") : base(progress, progressText)
		{
		}
    }

    /// <summary>
    /// Fired in the end of Loading.
    /// </summary>
    public class InstantLoadEndEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Fired in the end of Unloading.
    /// </summary>
    public class InstantUnloadEndEvent : AbstractControlEvent
    {
    }
}
