/*
 * Command data that combines two other command data under a boolean operation. IsOk is worked out
 * from both operands each time it is asked. Status reads and writes go only to the first operand.
 * Key joins both operands' keys around the operation name.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Algorithms.Strings
{
    public class BooleadCommandData : ICommandDataWithKey, ICommandData
    {
        private BooleanOperation _operation;

        public ICommandData First;
        public ICommandData Second;

        public BooleadCommandData(BooleanOperation operation, ICommandData first, ICommandData second)
        {
            _operation = operation;
            First = first;
            Second = second;
        }

        /// <summary>
        /// Status is delegated to First; Second's status is never read or changed through this
        /// property.
        /// </summary>
        public CommandStatus CommandStatus
        {
            get { return First.CommandStatus; }
            protected set { First.SetCommandStatus(value); }
        }

        public bool IsOk()
        {
            // Only AND, OR and XOR can report OK; every other operation reports not OK.
            switch (_operation)
            {
                case BooleanOperation.AND:
                    return First.IsOk() && Second.IsOk();
                case BooleanOperation.OR:
                    return First.IsOk() || Second.IsOk();
                case BooleanOperation.XOR:
                    return First.IsOk() ^ Second.IsOk();
                default:
                    return false;
            }
        }

        public void SetCommandStatus(CommandStatus commandStatus)
        {
            CommandStatus = commandStatus;
        }

        public string Key
        {
            // An operand without a key contributes "None"; for example, an AND of keyed operands
            // "a" and "b" gives "a_AND_b".
            get { return string.Format("{0}_{1}_{2}", First is ICommandDataWithKey ? ((ICommandDataWithKey)First).Key : "None", _operation, Second is ICommandDataWithKey ? ((ICommandDataWithKey)Second).Key : "None"); }
        }
    }
}
