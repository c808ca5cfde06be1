/*
 * A command with no action, so as an AbstractCommand its CanExecute returns null and Execute does
 * nothing. Its own check would report UnknownError. A single shared Instance is exposed.
 */
namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class ImpossibleCommand : AbstractCommand
	{
		public static ImpossibleCommand Instance = new ImpossibleCommand();
		private static readonly CommandResult Result = new CommandResult(null, CommandData.GetData(CommandStatus.UnknownError));

		protected ImpossibleCommand()
		{
		}

		protected override void SubscribeEvents()
		{
		}

		protected override void UnsubscribeEvents()
		{
		}

		protected override ICommandData InternalCanExecute()
		{
			return Result.CommandData;
		}
	}
}
