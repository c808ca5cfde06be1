/*
 * Named live value giving how many missions the current player has passed, read from the player
 * each time Value is accessed.
 */
using ParkingMania2.Economy;

using ParkingMania2.Economy.Items;

namespace ParkingMania2.Algorithms.Strings
{
	public class PlayerMissionPassedSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public PlayerMissionPassedSelfExpression()
        {
        }

        public string Name
        {
            get { return "PlayerMissionPassed"; }
        }

        public override long Value
        {
            get {
                return ParkingMania2.Economy.PlayerManager.Instance.Player.MissionsPassed;
            }
        }
    }
}
