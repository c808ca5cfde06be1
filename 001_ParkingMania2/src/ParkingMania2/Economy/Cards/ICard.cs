/*
 * A card entity has a rarity and a count, can be applied, and can merge with another card when
 * CanMerge allows it.
 */
namespace ParkingMania2.Economy.Cards
{
    public interface ICard : IEntity
    {
        CardKind CardKind { get; }
        int Count { get; }

        void Apply();

        bool CanMerge(ICard otherCard);
        void Merge(ICard otherCard);
    }
}
