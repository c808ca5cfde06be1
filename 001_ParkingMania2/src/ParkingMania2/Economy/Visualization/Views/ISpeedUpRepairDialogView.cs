/*
 * Dialog composed of a vehicle repair view and an item storage repair card view. It raises
 * CloseButtonClicked and also implements IAndroidBackButtonProcessView.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Items;

// ReSharper disable once CheckNamespace

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface ISpeedUpRepairDialogView : IAbstractDialogView, IAndroidBackButtonProcessView
		{
				event Action CloseButtonClicked;

				void SetVehicleSaleInfoRepairView(IVehicleSaleInfoRepairView view);

				void SetItemStorageRepairCardView(IItemStorageRepairCardView view);
		}
}
