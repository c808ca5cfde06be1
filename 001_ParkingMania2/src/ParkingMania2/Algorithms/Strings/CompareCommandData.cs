/*
 * Command data that records one comparison between two arguments, together with its status. The
 * constructor normalises the order so that a constant argument ends up second, mirroring the
 * operation to keep the meaning. Key names the first argument plus the operator symbol. Equality
 * and hashing include both arguments and the operation on top of the base data.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Algorithms.Strings
{
    public class CompareCommandData<TArgument> : CommandData, ICommandDataWithKey
    {
        /// <summary>
        /// Symbol appended to Key; each of the six comparisons has an entry here.
        /// </summary>
        private static Dictionary<CompareOperation, string> _operationKeys = new Dictionary<CompareOperation, string>()
        {
            { CompareOperation.EQUAL, "=" },
            { CompareOperation.NOT_EQUAL, "!=" },
            { CompareOperation.GREATER, ">" },
            { CompareOperation.GREATER_OR_EQUAL, ">=" },
            { CompareOperation.LOWER, "<" },
            { CompareOperation.LOWER_OR_EQUAL, "<=" },
        };

        public readonly CompareOperation Operation;

        public readonly TArgument First;
        public readonly TArgument Second;

        public CompareCommandData(CommandStatus commandStatus, CompareOperation operation, TArgument first, TArgument second)
            : base(commandStatus)
        {
            First = first;
            Operation = operation;
            Second = second;

            // Only First is checked. If it is a constant, the pair is swapped and the operation
            // mirrored, so 5 < Level becomes Level > 5.
            if (First is IConstantExpression)
            {
                Operation = ReverseOperation(Operation);
                TArgument temp = First;
                First = Second;
                Second = temp;
            }
        }

        public string Key
        {
            // Gives, for example, "PlayerLevel>" when First has a name, and "None" otherwise;
            // Second never appears in the key.
            get { return First is IExpressionWithName ? ((IExpressionWithName)First).Name + _operationKeys[Operation] : "None"; }
        }

        public override int GetHashCode()
        {
            // XOR is order-free, so swapped arguments with the same operation hash alike, while
            // Equals still tells them apart.
            return base.GetHashCode( ) ^ First.GetHashCode( ) ^ Second.GetHashCode( ) ^ Operation.GetHashCode( );
        }

        public override bool Equals(object obj)
        {
            CompareCommandData<TArgument> other = obj as CompareCommandData<TArgument>;
            // The base data must also compare equal, because base.Equals gets the same object.
            return other != null && base.Equals( obj ) && First.Equals( other.First ) && Second.Equals( other.Second ) && Operation.Equals( other.Operation );
        }

        /// <summary>
        /// Mirrors a comparison so that swapping its operands keeps the meaning; EQUAL and
        /// NOT_EQUAL are symmetric and are returned unchanged.
        /// </summary>
        public static CompareOperation ReverseOperation(CompareOperation operation)
        {
            switch (operation)
            {
                case CompareOperation.GREATER:
                    return CompareOperation.LOWER;
                case CompareOperation.GREATER_OR_EQUAL:
                    return CompareOperation.LOWER_OR_EQUAL;
                case CompareOperation.LOWER:
                    return CompareOperation.GREATER;
                case CompareOperation.LOWER_OR_EQUAL:
                    return CompareOperation.GREATER_OR_EQUAL;
                default:
                    return operation;
            }
        }
    }
}
