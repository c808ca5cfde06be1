using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// A message waiting in a visualizer queue: how long it is shown and when it arrived (real
    /// time), which orders the queues.
    /// </summary>
    public abstract class AbstractMsgIncome
    {
        protected AbstractMsgIncome(float duration)
        {
            Duration = duration;
            IncomeTime = Time.realtimeSinceStartup;
        }

        public float Duration { get; private set; }

        public float IncomeTime { get; private set; }
    }
}
