/*
 * Token carrying an expression that is already built, the counterpart of the operator token.
 */
namespace ParkingMania2.Algorithms.Strings
{
	public class ExpressionTokenInfo : ITokenInfo
	{
        public IExpression Expression;

        public ExpressionTokenInfo( IExpression expression )
        {
            Expression = expression;
        }
    }
}
