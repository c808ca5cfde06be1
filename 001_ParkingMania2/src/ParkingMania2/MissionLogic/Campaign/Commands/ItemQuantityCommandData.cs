/*
 * Data for an item requirement: the item type, the Total needed and the Delta still missing.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Events;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class ItemQuantityCommandData : CommandData
	{
		public ItemType ItemType { get; protected set; }
		public long Delta { get; protected set; }
		/// <summary>
		/// Example: a Total of 150 and a Delta of 50 give a Current of 100.
		/// </summary>
		public long Current { get { return Total - Delta; } }
		public long Total { get; protected set; }

		public ItemQuantityCommandData(CommandStatus commandStatus, ItemType itemType, long delta, long total) : base(commandStatus)
		{
			ItemType = itemType;
			Delta = delta;
			Total = total;
		}

		public ItemQuantityCommandData(CommandStatus commandStatus, ItemType itemType, long delta) : this(commandStatus, itemType, delta, delta)
		{
		}

		/// <summary>
		/// The status follows the shortfall: any positive delta means NotEnoughItems, and zero or
		/// less means RequiredOk, which CommandData.IsOk counts as success.
		/// </summary>
		public ItemQuantityCommandData(ItemType itemType, long delta, long total) : this(delta > 0 ? CommandStatus.NotEnoughItems : CommandStatus.RequiredOk, itemType, delta, total)
		{
		}

		public override int GetHashCode()
		{
			// The long fields are cast to int before the XOR, which drops their high bits; equal
			// objects still hash alike.
			return base.GetHashCode() ^ (int)ItemType ^ (int)Delta ^ (int)Total;
		}

		public override bool Equals(object obj)
		{
			ItemQuantityCommandData itemQuantityCommandData = obj as ItemQuantityCommandData;
			if (itemQuantityCommandData != null)
			{
				return base.Equals(obj) && (ItemType.Equals(itemQuantityCommandData.ItemType) && Delta.Equals(itemQuantityCommandData.Delta) && Total.Equals(itemQuantityCommandData.Total));
			}

			return false;
		}
	}
}
