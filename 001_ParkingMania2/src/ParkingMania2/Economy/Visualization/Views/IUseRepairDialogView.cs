/*
 * Confirm dialog given an ItemType, a long item capacity, and an ICommandData, passed as
 * commanData, for whether a repair is possible.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Persistance.Serialization.Processor;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.MissionLogic.Campaign.Commands;

// ReSharper disable once CheckNamespace

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IUseRepairDialogView : IAbstractConfirmDialogView
		{
				void SetItemType(ItemType itemType);

				void SetCanRepair(ICommandData commanData);

				void SetItemCapacity(long capacity);
		}
}
