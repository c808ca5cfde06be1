/*
 * Daily mission counter whose target is tied to a required ItemType.
 */
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IDailyMissionItemCounterProgressView : IAbstractDailyMissionCounterProgressView, IAbstractDailyMissionElementProgressView, IView
		{
				void SetRequiredItemType(ItemType itemType);
		}
}
