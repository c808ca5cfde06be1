/*
 * Evaluates to the current player's level, fetched through the player manager each time.
 */
namespace ParkingMania2.Algorithms.Strings
{
	public class PlayerLevelExpression : AbstractExpession<long>
	{
        public PlayerLevelExpression( )
        {
        }

        public override long Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.GetLevel( );
        }
    }
}
