/*
 * Status-only command data, shared per status through a static cache, which also serves as the
 * base for the richer data types. Equality and hashing go by status alone, and both Ok and
 * RequiredOk count as success.
 */
using System.Collections.Generic;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class CommandData : ICommandData
	{
		/// <summary>
		/// GetData hands out the same instance for a status each time, so SetCommandStatus on one
		/// of these changes it for every holder.
		/// </summary>
		private static Dictionary<CommandStatus, CommandData> _instances = new Dictionary<CommandStatus, CommandData>();
		public static CommandData Ok { get { return GetData(CommandStatus.Ok); } }
		public CommandStatus CommandStatus { get; protected set; }
		
		public static CommandData GetData(CommandStatus status)
		{
			if (!_instances.ContainsKey(status))
			{
				_instances[status] = new CommandData(status);
			}

			return _instances[status];
		}

		protected CommandData(CommandStatus commandStatus)
		{
			CommandStatus = commandStatus;
		}

		public virtual bool IsOk()
		{
			return CommandStatus == CommandStatus.Ok || CommandStatus == CommandStatus.RequiredOk;
		}

		public void SetCommandStatus(CommandStatus commandStatus)
		{
			CommandStatus = commandStatus;
		}

		public override int GetHashCode()
		{
			return (int)CommandStatus;
		}

		/// <summary>
		/// Returns second when first succeeds, otherwise first. Merging Ok with NotEnoughItems
		/// yields the NotEnoughItems data in either order.
		/// </summary>
		public static ICommandData Merge(ICommandData first, ICommandData second)
		{
			if (first.IsOk())
			{
				return second;
			}

			if (second.IsOk())
			{
				return first;
			}

			return first;
		}

		public override bool Equals(object obj)
		{
			// Subclass instances also pass this cast, so base equality compares only the status;
			// the subclasses add their own fields on top.
			CommandData commandData = obj as CommandData;
			if (commandData != null)
			{
				return CommandStatus.Equals(commandData.CommandStatus);
			}

			return false;
		}

		public override string ToString()
		{
			return $"{GetType().Name}:{CommandStatus}";
		}
	}
}
