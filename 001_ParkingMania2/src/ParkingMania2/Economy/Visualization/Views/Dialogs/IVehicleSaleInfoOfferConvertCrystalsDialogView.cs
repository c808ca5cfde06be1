/*
 * Crystal conversion offer dialog that also receives one id through SetCardId.
 */
namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IVehicleSaleInfoOfferConvertCrystalsDialogView : IAbstractOfferConvertCrystalsDialogView
	{
		void				SetCardId(string carId);
	}
}
