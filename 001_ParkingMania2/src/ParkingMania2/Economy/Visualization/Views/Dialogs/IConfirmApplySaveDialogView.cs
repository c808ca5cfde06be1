/*
 * Confirm dialog for applying a save, given the meta info type of that save.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmApplySaveDialogView : IAbstractConfirmDialogView
	{
		void			SetMetaInfoType(PlayerMetaInfoType metaInfoType);
	}
}
