/*
 * A forwarding command that passes every call to a replaceable inner command and re-raises its
 * CanExecuteChanged. Dispose unhooks the inner command and swaps in the shared ImpossibleCommand,
 * without disposing the inner one.
 */
using System;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class CommandReference : ICommand
	{
		public ICommand Command;

		public CommandReference(ICommand command)
		{
			Command = command;

			command.CanExecuteChanged += CommandOnCanExecuteChanged;
		}

		private void CommandOnCanExecuteChanged(CommandResult commandResult)
		{
			if (CanExecuteChanged != null)
			{
				CanExecuteChanged.Invoke(commandResult);
			}
		}

		public event Action<CommandResult> CanExecuteChanged;

		public void Dispose()
		{
			Command.CanExecuteChanged -= CommandOnCanExecuteChanged;

			// From here on, calls reach ImpossibleCommand instead of the former command.
			Command = ImpossibleCommand.Instance;
		}

		public CommandResult CanExecute()
		{
			return Command.CanExecute();
		}

		public void Execute(bool instantExecute = true)
		{
			Command.Execute(instantExecute);
		}
	}
}
