/*
 * Named live value for the time since the wrapped mission's parent mission finished, as reported
 * by the mission and cast to long.
 */
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Algorithms.Strings
{
	public class TimeSinceFinishParentMissionSelfExpression : SelfExpression<long>, IExpressionWithName
	{
        /// <summary>
        /// Every instance reports this same name, whichever mission it wraps.
        /// </summary>
        public const string TimeSinceFinishParentKey = "time_since_finished";

        private IMission _mission;

        public TimeSinceFinishParentMissionSelfExpression( IMission mission )
        {
            _mission = mission;
        }

        public string Name
        {
            get { return TimeSinceFinishParentKey; }
        }

        public override long Value
        {
            get { return (long) _mission.GetTimeSinceParentMissionFinished( ); }
        }
    }
}
