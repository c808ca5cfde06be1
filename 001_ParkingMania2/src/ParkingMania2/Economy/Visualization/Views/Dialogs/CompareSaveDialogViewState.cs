namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Three states that ICompareSaveDialogView.SetViewState accepts for the save comparison
	/// dialog.
	/// </summary>
	public enum CompareSaveDialogViewState
	{
		LoadSaveWithFade,
		LoadSave,
		ChooseSave
	}
}
