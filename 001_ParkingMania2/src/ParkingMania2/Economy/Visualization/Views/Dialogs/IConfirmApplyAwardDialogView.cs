/*
 * Confirm dialog for applying an award, told which award type it applies.
 */
using ParkingMania2.Economy.Award;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmApplyAwardDialogView : IAbstractConfirmDialogView
	{
		void			SetAwardType(AwardType awardType);
	}
}
