/*
 * A card for one upgradable component of one car: applying it adds Count cards to that component's
 * upgrade progress.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Cards
{
	[fsObject]
	public class VehicleUpgradeCard : AbstractCard
	{
		public VehicleComponent UpgradeCategory;

		public VehicleUpgradeCard()
		{
		}

		public VehicleUpgradeCard(VehicleComponent upgradeCategory) : this(upgradeCategory, CardKind.Common)
		{
		}
		public VehicleUpgradeCard(VehicleComponent upgradeCategory, int cardCount) : this(upgradeCategory, CardKind.Common, cardCount)
		{
		}
		public VehicleUpgradeCard(VehicleComponent upgradeCategory, CardKind cardKind) : this(upgradeCategory, cardKind, 1)
		{
		}
		public VehicleUpgradeCard(VehicleComponent upgradeCategory, CardKind cardKind, int count) : base(cardKind, count)
		{
			UpgradeCategory = upgradeCategory;
		}

		public override void Apply()
		{
			base.Apply();

			UpgradeCategory.Upgradable.AddCards(Count);
		}

		public override bool CanMerge(ICard otherCard)
		{
			// The base check runs first, so the casts below only happen after base.CanMerge
			// accepts the other card.
			if (!base.CanMerge(otherCard))
				return false;

			// Car id and component type must both match, so the same component type on two
			// different cars does not merge.
			return UpgradeCategory.CarId == ((VehicleUpgradeCard) otherCard).UpgradeCategory.CarId && UpgradeCategory.ComponentType == ((VehicleUpgradeCard) otherCard).UpgradeCategory.ComponentType;
		}
	}
}
