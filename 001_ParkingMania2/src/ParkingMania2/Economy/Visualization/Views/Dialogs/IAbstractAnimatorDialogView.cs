using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	/// <summary>
	/// Dialog driven by an animator.
	/// </summary>
	public interface IAbstractAnimatorDialogView : IAbstractDialogView
	{
	}
}
