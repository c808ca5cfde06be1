/*
 * A command that does nothing. Execute and Dispose are no-ops, CanExecuteChanged is never raised
 * here, and CanExecute always returns one shared result with status None.
 */
using System;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class EmptyCommand : ICommand
	{
		public static ICommand Command = new EmptyCommand();
		public static CommandResult Result = new CommandResult(Command, CommandData.GetData(CommandStatus.None));

		public EmptyCommand()
		{
		}

		public void Dispose()
		{
		}

		public event Action<CommandResult> CanExecuteChanged;

		public CommandResult CanExecute()
		{
			return Result;
		}

		public void Execute(bool instantExecute = true)
		{
		}
	}
}
