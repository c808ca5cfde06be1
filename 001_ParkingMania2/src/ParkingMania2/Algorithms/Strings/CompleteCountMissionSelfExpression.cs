/*
 * Named live value giving how many times the wrapped mission has been completed, read from the
 * mission each time Value is accessed.
 */
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Algorithms.Strings
{
	public class CompleteCountMissionSelfExpression : SelfExpression<long>, IExpressionWithName
	{
        /// <summary>
        /// Every instance reports this same name, whichever mission it wraps.
        /// </summary>
        public const string CompleteCountMissionKey = "mission_complete_count";

        private IMission _mission;

        public CompleteCountMissionSelfExpression( IMission mission )
        {
            _mission = mission;
        }

        public string Name
        {
            get { return CompleteCountMissionKey; }
        }

        public override long Value
        {
            get { return _mission.CompleteCount; }
        }
    }
}
