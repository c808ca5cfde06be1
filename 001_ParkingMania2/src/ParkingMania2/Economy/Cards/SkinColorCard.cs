/*
 * A card that unlocks one vehicle colour when applied, and merges only with another colour card
 * holding an equal colour.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Cards
{
	[fsObject]
	public class SkinColorCard : AbstractCard
	{
		public VehicleUpgradeColor Color;

		public SkinColorCard() {}

		public SkinColorCard(VehicleUpgradeColor color) : this(color, CardKind.Common) {}
		public SkinColorCard(VehicleUpgradeColor color, int cardCount) : this(color, CardKind.Common, cardCount) {}
		public SkinColorCard(VehicleUpgradeColor color, CardKind cardKind) : this(color, cardKind, 1) {}
		public SkinColorCard(VehicleUpgradeColor color, CardKind cardKind, int count) : base(cardKind, count)
		{
			Color = color;
		}

		public override void Apply()
		{
			base.Apply();

			Color.Unlock();
		}

		public override bool CanMerge(ICard otherCard)
		{
			// Checks the class itself and skips base.CanMerge, so matching rests on Color.Equals
			// alone.
			return otherCard is SkinColorCard && Color.Equals(((SkinColorCard) otherCard).Color);
		}

		/// <summary>
		/// Empty: merging keeps this card's state as it is.
		/// </summary>
		public override void Merge(ICard otherCard)
		{
		}
	}
}
