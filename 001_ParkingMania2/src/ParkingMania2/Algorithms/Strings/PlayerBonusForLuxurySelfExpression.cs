/*
 * Named live value exposing the current player's luxury bonus as a float; the name is fixed and
 * the value is read again on every access.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class PlayerBonusForLuxurySelfExpression : SelfExpression<float>, IExpressionWithName
    {
        public PlayerBonusForLuxurySelfExpression()
        {
        }

        public string Name
        {
            get { return "PlayerBonusForLuxury"; }
        }

        public override float Value
        {
            get { return ParkingMania2.Economy.PlayerManager.Instance.Player.BonusForLuxury; }
        }
    }
}
