/*
 * Command data with inverted success: IsOk is true exactly when the status is neither Ok nor
 * RequiredOk. Instances are cached per status in a dictionary separate from CommandData's, so
 * GetData here returns FailCommandData objects.
 */
using System.Collections.Generic;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class FailCommandData : CommandData
	{
		private static Dictionary<CommandStatus, FailCommandData> _instances = new Dictionary<CommandStatus, FailCommandData>();
		public new static CommandData Ok { get { return GetData(CommandStatus.Ok); } }

		public new static CommandData GetData(CommandStatus status)
		{
			if (!_instances.ContainsKey(status))
			{
				_instances[status] = new FailCommandData(status);
			}

			return _instances[status];
		}

		public FailCommandData(CommandStatus status) : base(status) { }

		public override bool IsOk()
		{
			return !base.IsOk();
		}
	}
}
