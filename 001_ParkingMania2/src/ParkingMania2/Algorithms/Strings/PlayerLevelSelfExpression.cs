/*
 * Named live value for the current player's level under a fixed name, worked out again through
 * GetLevel on every access.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class PlayerLevelSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public PlayerLevelSelfExpression()
        {
        }

        public string Name
        {
            get { return "PlayerLevel" ; }
        }

        public override long Value
        {
            get { return ParkingMania2.Economy.PlayerManager.Instance.Player.GetLevel(); }
        }
    }
}
