/*
 * Expression that returns the value it was built with; its IConstantExpression marker is what
 * CompareCommandData checks when ordering operands.
 */
namespace ParkingMania2.Algorithms.Strings
{
	public class ConstantExpression<T> : AbstractExpession<T>, IConstantExpression
	{
        private T _value;

        public ConstantExpression( T value )
        {
            _value = value;
        }

        public override T Evaluate()
        {
            return _value;
        }
    }
}
