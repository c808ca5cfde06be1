/*
 * Base contract for confirm dialogs. The confirm and close buttons are exposed both as button
 * objects and as click events, and Android back-button handling is included.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IAbstractConfirmDialogView : IAbstractDialogView, IAndroidBackButtonProcessView
	{
		event Action				ConfirmButtonClicked;
		event Action				CloseButtonClicked;

		IViewButton					ConfirmButton { get; }
		IViewButton					CloseButton { get; }
	}
}
