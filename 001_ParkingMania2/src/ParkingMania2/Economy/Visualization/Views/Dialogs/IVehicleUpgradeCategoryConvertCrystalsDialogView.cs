/*
 * Crystal conversion offer dialog for an upgrade category that adds a locked flag.
 */
namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IVehicleUpgradeCategoryConvertCrystalsDialogView : IAbstractOfferConvertCrystalsDialogView
	{
		void				SetIsLocked(bool isLocked);
	}
}
