/*
 * Comparison operator that returns a plain bool from IComparable<T>.CompareTo, with the same
 * priority as the command-data comparison.
 */
using ParkingMania2.Economy;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Algorithms.Strings
{
    public class CompareOperator<TArgument> : IBinaryOperator<bool, TArgument>, IOperator where TArgument : System.IComparable<TArgument>
    {
        private CompareOperation _operation;

        public CompareOperator(CompareOperation operation)
        {
            _operation = operation;
        }

        public int Priority
        {
            get { return 3; }
        }

        public bool Apply(TArgument first, TArgument second)
        {
            // Only the sign of CompareTo matters; comparing 3 with 5 gives a negative value, so
            // LOWER and LOWER_OR_EQUAL are true.
            int compareRes = first.CompareTo(second);

            switch (_operation)
            {
                case CompareOperation.EQUAL:
                    return compareRes == 0;
                case CompareOperation.NOT_EQUAL:
                    return compareRes != 0;
                case CompareOperation.GREATER:
                    return compareRes > 0;
                case CompareOperation.GREATER_OR_EQUAL:
                    return compareRes >= 0;
                case CompareOperation.LOWER:
                    return compareRes < 0;
                case CompareOperation.LOWER_OR_EQUAL:
                    return compareRes <= 0;
            }
            // An operation outside the six comparisons yields false.
            return false;
        }
    }
}
