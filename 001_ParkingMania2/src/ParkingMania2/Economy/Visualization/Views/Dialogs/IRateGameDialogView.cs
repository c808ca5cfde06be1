/*
 * Confirm dialog for rating the game that adds a needs-improvements button event.
 */
using System;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IRateGameDialogView : IAbstractConfirmDialogView
	{
		event Action		NeedImprovementsButtonClicked;
	}
}
