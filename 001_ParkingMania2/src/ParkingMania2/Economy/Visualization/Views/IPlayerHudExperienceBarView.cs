/*
 * HUD experience bar with the same progress, spent and required setters, and able to show and
 * hide.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IPlayerHudExperienceBarView : IAbstractPlayerHudItemBarView, IItemContainerBarView, IView
		{
				void SetLevelProgress(float levelProgress, bool immediate);

				void SetSpentExperience(long quantity);

				void SetRequiredExperience(long quantity);
		}
}
