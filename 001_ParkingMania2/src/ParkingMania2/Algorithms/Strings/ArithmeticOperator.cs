/*
 * Binary float operator for add, subtract, multiply, divide and remainder, with a priority for
 * ordering it among the other operators.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public class ArithmeticOperator : IBinaryOperator<float, float>, IOperator
    {
        private ArithmeticOperation _operation;

        public ArithmeticOperator(ArithmeticOperation operation)
        {
            _operation = operation;
        }

        public int Priority
        {
            // Add and subtract get 6 and every other operation gets 8; both are above the
            // comparison (3) and boolean (1–2) priorities.
            get { return (_operation == ArithmeticOperation.ADD || _operation == ArithmeticOperation.SUBTRACT) ? 6 : 8; }
        }

        public float Apply(float first, float second)
        {
            switch (_operation)
            {
                case ArithmeticOperation.ADD:
                    return first + second;
                case ArithmeticOperation.SUBTRACT:
                    return first - second;
                case ArithmeticOperation.MULTIPLY:
                    return first * second;
                case ArithmeticOperation.DIVIDE:
                    // This is float division, so dividing by zero gives infinity or NaN rather
                    // than throwing.
                    return first / second;
                case ArithmeticOperation.MOD:
                    return first % second;
            }
            // Reached only for an operation value outside the five handled cases.
            return 0f;
        }
    }
}
