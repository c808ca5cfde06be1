/*
 * Experience bar that adds level progress with an immediate flag, plus spent and required
 * experience amounts.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IPlayerExperienceBarView : IAbstractPlayerItemBarView, IItemContainerBarView, IView
		{
				void SetLevelProgress(float levelProgress, bool immediate);

				void SetSpentExperience(long quantity);

				void SetRequiredExperience(long quantity);
		}
}
