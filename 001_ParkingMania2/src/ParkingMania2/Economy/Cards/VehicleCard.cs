/*
 * A card tied to one vehicle: applying it adds Count cards to that vehicle's upgrade progress. Two
 * such cards merge when base.CanMerge agrees and their vehicle ids match, and the merging itself
 * is left to the base.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Cards
{
	[fsObject]
	public class VehicleCard : AbstractCard
	{
		public VehicleSaleInfo Vehicle;

		public VehicleCard() {}

		public VehicleCard(VehicleSaleInfo vehicle) : this(vehicle, CardKind.Common) {}
		public VehicleCard(VehicleSaleInfo vehicle, int cardCount) : this(vehicle, CardKind.Common, cardCount) {}
		public VehicleCard(VehicleSaleInfo vehicle, CardKind cardKind) : this(vehicle, cardKind, 1) {}
		public VehicleCard(VehicleSaleInfo vehicle, CardKind cardKind, int count) : base(cardKind, count)
		{
			Vehicle = vehicle;
		}

		public override void Apply()
		{
			base.Apply();

			Vehicle.Upgradable.AddCards(Count);
		}

		public override bool CanMerge(ICard otherCard)
		{
			return base.CanMerge(otherCard) && Vehicle.Id == ((VehicleCard) otherCard).Vehicle.Id;
		}
	}
}
