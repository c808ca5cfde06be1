using FullSerializer;

namespace ParkingMania2.Economy.Cards
{
	/// <summary>
	/// Base of all cards: a kind and a count of cards. Applying a card counts it as granted to the
	/// player; subclasses then add what the card gives.
	/// </summary>
	[fsObject]
	public class AbstractCard : AbstractEntity, ICard
	{
		public AbstractCard() : this(CardKind.Common, 1) {}

		public AbstractCard(CardKind cardKind, int count)
		{
			CardKind = cardKind;
			Count = count;
		}

		public CardKind CardKind { get; set; }

		public int Count { get; set; }

		public virtual void Apply()
		{
			PlayerManager.Instance.Player.IncrementCardsGranted(this, Count);
		}

		/// <summary>
		/// Only cards of the same class merge; subclasses add their own target check.
		/// </summary>
		public virtual bool CanMerge(ICard otherCard)
		{
			return otherCard != null && otherCard.GetType() == GetType();
		}

		public virtual void Merge(ICard otherCard)
		{
			Count += otherCard.Count;
		}
	}
}
