/*
 * Evaluates to the current player's luxury bonus as a float, read from the player manager on each
 * call.
 */
namespace ParkingMania2.Algorithms.Strings
{
	public class PlayerBonusForLuxuryExpression : AbstractExpession<float>
	{
        public PlayerBonusForLuxuryExpression( )
        {
        }

        public override float Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.BonusForLuxury;
        }
    }
}
