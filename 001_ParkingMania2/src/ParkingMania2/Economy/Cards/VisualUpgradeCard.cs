/*
 * A card that unlocks one visual vehicle upgrade when applied, and pairs only with another visual
 * upgrade card holding an equal upgrade.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Cards
{
	[fsObject]
	public class VisualUpgradeCard : AbstractCard
	{
		public VehicleUpgrade Upgrade;

		public VisualUpgradeCard() {}

		public VisualUpgradeCard(VehicleUpgrade upgrade) : this(upgrade, CardKind.Common) {}
		public VisualUpgradeCard(VehicleUpgrade upgrade, int cardCount) : this(upgrade, CardKind.Common, cardCount) {}
		public VisualUpgradeCard(VehicleUpgrade upgrade, CardKind cardKind) : this(upgrade, cardKind, 1) {}
		public VisualUpgradeCard(VehicleUpgrade upgrade, CardKind cardKind, int count) : base(cardKind, count)
		{
			Upgrade = upgrade;
		}

		public override void Apply()
		{
			base.Apply();

			Upgrade.Unlock();
		}

		public override bool CanMerge(ICard otherCard)
		{
			// Matching ignores base.CanMerge and relies on Upgrade.Equals.
			return otherCard is VisualUpgradeCard && Upgrade.Equals(((VisualUpgradeCard) otherCard).Upgrade);
		}

		/// <summary>
		/// Empty: merging leaves this card's state unchanged.
		/// </summary>
		public override void Merge(ICard otherCard)
		{
		}
	}
}
