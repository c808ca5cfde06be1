/*
 * Pairs a command with the data from a check of it. Execute runs the command only when that data
 * counts as success, and defers it by default, unlike AbstractCommand.Execute. Equality and hash
 * follow the data only.
 */
namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class CommandResult
	{
		private ICommand _command;

		public ICommandData CommandData { get; protected set; }

		public CommandResult(ICommand command, ICommandData commandData)
		{
			_command = command;

			CommandData = commandData;
		}

		public void Execute(bool instantExecute = false)
		{
			if (IsOk())
			{
				_command.Execute(instantExecute);
			}
		}

		public bool IsOk()
		{
			return CommandData.IsOk();
		}

		public override int GetHashCode()
		{
			return CommandData.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			CommandResult commandResult = obj as CommandResult;
			return commandResult != null && CommandData.Equals(commandResult.CommandData);
		}
	}
}
