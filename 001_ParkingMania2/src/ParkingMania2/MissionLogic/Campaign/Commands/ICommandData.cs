/*
 * Holds a CommandStatus that can be set after creation and checked through IsOk.
 */
namespace ParkingMania2.MissionLogic.Campaign.Commands
{
    public interface ICommandData
    {
        CommandStatus CommandStatus { get; }

        void SetCommandStatus(CommandStatus commandStatus);

        bool IsOk();
    }
}
