/*
 * Boolean operator over command data, used to combine condition results. For AND and OR it can
 * return one operand directly when the other already reports OK. Otherwise it wraps both in a
 * BooleadCommandData, which defers the check to its IsOk.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Algorithms.Strings
{
    public class BooleanCommandDataOperator : IBinaryOperator<ICommandData, ICommandData>, IOperator
    {
        private BooleanOperation _operation;

        public BooleanCommandDataOperator(BooleanOperation operation)
        {
            _operation = operation;
        }

        public int Priority
        {
            get
            {
                // AND and XOR share priority 2 and OR gets 1; an unhandled operation gets -1.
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

        public ICommandData Apply(ICommandData first, ICommandData second)
        {
            switch (_operation)
            {
                case BooleanOperation.AND:
                    // With AND, an operand that is already OK adds nothing, so the other operand
                    // alone decides the result; if both are OK, the second is returned.
                    if (first.IsOk())
                        return second;
                    else if (second.IsOk())
                        return first;
                    break;
                case BooleanOperation.OR:
                    // With OR, an operand that is already OK decides the whole result, so it is
                    // returned unchanged.
                    if (first.IsOk())
                        return first;
                    else if (second.IsOk())
                        return second;
                    break;
            }

            // Reached for XOR, for any other operation, or when neither operand is OK; the
            // combined check then happens later through IsOk.
            return new BooleadCommandData(_operation, first, second);
        }
    }
}
