/*
 * Dialog whose single added event fires from the complete-tutorial button.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface ISkipTutorialDialogView : IAbstractDialogView
	{
		event Action							CompleteTutorialButtonClicked;
	}
}
