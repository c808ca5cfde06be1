/*
 * One upgrade step holds its card requirement, and Accumulate folds the previous step into it.
 */
namespace ParkingMania2.Economy.Cards
{
    public interface IUpgradeLevel
    {
        int RequiredCards { get; }

        void Accumulate(IUpgradeLevel previous);
    }
}
