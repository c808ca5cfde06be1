/*
 * Token carrying an operator, the counterpart of the expression token.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public class OperatorTokenInfo : ITokenInfo
    {
        public IOperator Operator;

        public OperatorTokenInfo(IOperator _operator)
        {
            Operator = _operator;
        }
    }
}
