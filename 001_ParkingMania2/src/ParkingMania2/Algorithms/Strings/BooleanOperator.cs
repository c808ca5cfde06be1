/*
 * Boolean binary operator over plain bool values, using the same priorities as the command-data
 * boolean operator.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public class BooleanOperator : IBinaryOperator<bool, bool>, IOperator
    {
        private BooleanOperation _operation;

        public BooleanOperator(BooleanOperation operation)
        {
            _operation = operation;
        }

        public int Priority
        {
            get
            {
                // AND and XOR share priority 2, OR gets 1, and anything else gets -1.
                switch (_operation)
                {
                    case BooleanOperation.AND:
                        return 2;
                    case BooleanOperation.XOR:
                        return 2;
                    case BooleanOperation.OR:
                        return 1;
                }
                return -1;
            }
        }

        public bool Apply(bool first, bool second)
        {
            switch (_operation)
            {
                case BooleanOperation.AND:
                    // Both operands arrive already evaluated, so && and || skip no work here.
                    return first && second;
                case BooleanOperation.OR:
                    return first || second;
                case BooleanOperation.XOR:
                    return first ^ second;
            }
            // An operation other than AND, OR or XOR returns the first operand unchanged.
            return first;
        }
    }
}
