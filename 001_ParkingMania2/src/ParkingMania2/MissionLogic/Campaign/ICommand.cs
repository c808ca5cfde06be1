/*
 * A disposable command that reports whether it can run, announces changes to that answer, and
 * executes, instantly by default.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;
using System;

namespace ParkingMania2.MissionLogic.Campaign
{
    public interface ICommand : IDisposable
    {
        event Action<CommandResult> CanExecuteChanged;

        CommandResult CanExecute();

        void Execute(bool instantExecute = true);
    }
}
