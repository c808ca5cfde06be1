/*
 * Comparison operator that yields command data instead of a bool. The outcome is stored in a
 * CompareCommandData: RequiredOk when the comparison holds, ConditionIsFalse when it does not.
 * Both operands and the operation are kept for later keys and equality checks.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;

namespace ParkingMania2.Algorithms.Strings
{
    public class CompareCommandDataOperator<TArgument> : IBinaryOperator<ICommandData, TArgument>, IOperator
    {
        private CompareOperation _operation;

        public CompareCommandDataOperator(CompareOperation operation)
        {
            _operation = operation;
        }

        public int Priority
        {
            // Every comparison has priority 3, which sits between the boolean (1–2) and arithmetic
            // (6–8) operators.
            get { return 3; }
        }

        public ICommandData Apply(TArgument first, TArgument second)
        {
            // A first argument that is not IComparable is never compared, and the shared OK
            // command data is returned instead.
            IComparable comparableFirst = first as IComparable;

            if (comparableFirst == null)
                return CommandData.Ok;

            // The first argument's CompareTo decides. For a SelfExpression<long> holding level 7,
            // comparing it with a boxed long 5 reads the live Value and gives a positive result.
            int compareRes = comparableFirst.CompareTo(second);

            // Each case returns RequiredOk only when its test holds; a false test or an unhandled
            // operation falls through to the ConditionIsFalse result below.
            switch (_operation)
            {
                case CompareOperation.EQUAL:
                    if (compareRes == 0)
                        return new CompareCommandData<TArgument>(CommandStatus.RequiredOk, _operation, first, second);
                    break;
                case CompareOperation.NOT_EQUAL:
                    if (compareRes != 0)
                        return new CompareCommandData<TArgument>(CommandStatus.RequiredOk, _operation, first, second);
                    break;
                case CompareOperation.GREATER:
                    if (compareRes > 0)
                        return new CompareCommandData<TArgument>(CommandStatus.RequiredOk, _operation, first, second);
                    break;
                case CompareOperation.GREATER_OR_EQUAL:
                    if (compareRes >= 0)
                        return new CompareCommandData<TArgument>(CommandStatus.RequiredOk, _operation, first, second);
                    break;
                case CompareOperation.LOWER:
                    if (compareRes < 0)
                        return new CompareCommandData<TArgument>(CommandStatus.RequiredOk, _operation, first, second);
                    break;
                case CompareOperation.LOWER_OR_EQUAL:
                    if (compareRes <= 0)
                        return new CompareCommandData<TArgument>(CommandStatus.RequiredOk, _operation, first, second);
                    break;
            }
            // The constructor may swap the operands when the first is a constant, so the stored
            // order can differ from the order of this call.
            return new CompareCommandData<TArgument>(CommandStatus.ConditionIsFalse, _operation, first, second);
        }
    }
}
