using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Award of a suitcase: adds AwardItems (one Suitcase item) to the storage (the player's
	/// inventory when none is set) and gives the player a suitcase generated for SuitcaseType,
	/// VehicleKind and SuitcaseConfigurationId. A cleared award gives nothing.
	/// </summary>
	[fsObject]
	public class SuitcaseAward : AbstractAward
	{
		public IItemStorage _storage;

		public SuitcaseAward() : this(AwardType.None, SuitcaseType.FreerideMission, VehicleKind.Universal, 0)
		{}

		public SuitcaseAward(SuitcaseType suitcaseType, VehicleKind vehicleKind, int suitcaseConfigurationId)
			: this(AwardType.None, suitcaseType, vehicleKind, suitcaseConfigurationId)
		{}

		public SuitcaseAward(AwardType awardType, SuitcaseType suitcaseType, VehicleKind vehicleKind, int suitcaseConfigurationId)
			: base(awardType)
		{
			SuitcaseType = suitcaseType;
			VehicleKind = vehicleKind;
			SuitcaseConfigurationId = suitcaseConfigurationId;
			AwardItems = new List<ItemQuantity> {new ItemQuantity(ItemType.Suitcase, 1)};
		}

		public VehicleKind VehicleKind { get; set; }

		public SuitcaseType SuitcaseType { get; set; }

		public int SuitcaseConfigurationId { get; set; }

		public List<ItemQuantity> AwardItems { get; set; }

		public override bool IsExtra { get; set; }

		public override void Clear()
		{
			AwardItems.Clear();
		}

		protected override void ApplyAwardOnce()
		{
			if (AwardItems.Count == 0)
				return;

			var player = PlayerManager.Instance.Player;
			var storage = _storage ?? player.Inventory;
			foreach (var item in AwardItems)
			{
				storage.Add(item);
			}

			var suitcase = CreateSuitcase();
			if (suitcase != null)
				player.AddSuitcase(suitcase);
		}

		protected virtual Suitcase CreateSuitcase()
		{
			return PlayerManager.Instance.Player.CardGenerator.GenerateSuitcaseByType(AwardType, SuitcaseType, VehicleKind, SuitcaseConfigurationId);
		}
	}
}
