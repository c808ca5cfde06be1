/*
 * Card showing progress toward its next level: potential level, remaining cards, collected and
 * required counts, and a float progress. The collected count and the progress take an immediate
 * flag.
 */
namespace ParkingMania2.Economy.Visualization.Views.Cards
{
		public interface IAbstractUpgradableCardView : IAbstractCardView
		{
				void SetUnlockLabelState(UnlockLabelState state);

				void SetPotentialLevel(int level);

				void SetCardRemain(int count);

				void SetCollectedCardToNextLevel(int count, bool immediate);

				void SetRequiredCardToNextLevel(int count);

				void SetCollectedCardProgressToNextLevel(float cardProgress, bool immediate);
		}
}
