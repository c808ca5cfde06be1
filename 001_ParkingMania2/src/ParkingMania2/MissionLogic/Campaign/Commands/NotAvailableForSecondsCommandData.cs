/*
 * Data for the NotAvailableForSeconds status that carries the remaining time. Equality includes
 * that float, so each changed time is a new result and raises CanExecuteChanged in
 * AbstractCommand.
 */
namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class NotAvailableForSecondsCommandData : CommandData
	{
		public float RemainTime { get; protected set; }

		public NotAvailableForSecondsCommandData(float remainTime) : base(CommandStatus.NotAvailableForSeconds)
		{
			RemainTime = remainTime;
		}

		public override int GetHashCode()
		{
			return RemainTime.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			NotAvailableForSecondsCommandData notAvailableForSecondsCommandData = obj as NotAvailableForSecondsCommandData;
			if (notAvailableForSecondsCommandData != null)
			{
				return base.Equals(obj) && (RemainTime.Equals(notAvailableForSecondsCommandData.RemainTime));
			}

			return false;
		}
	}
}
