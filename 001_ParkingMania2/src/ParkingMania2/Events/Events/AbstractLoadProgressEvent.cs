/*
 * Base for loading-progress events that carry a progress fraction and optional text. IsDone
 * becomes true once Progress reaches 1, and CreateAnalyticEvent returns null, so no analytics
 * event is built.
 */
using System;
using ParkingMania2.Economy.Core.Fsm;

namespace ParkingMania2.Events.Events
{
	public class AbstractLoadProgressEvent : AbstractControlEvent
	{
	    public readonly float Progress;
        public readonly string ProgressText;

		public AbstractLoadProgressEvent(float progress, string progressText = "")
		{
			Progress = progress;
			ProgressText = progressText;
		}

        public bool IsDone { get { return Progress >= 1f; } }

        public override GameAnalytics.AnalyticEvent CreateAnalyticEvent()
        {
            return null;
        }
    }
}
