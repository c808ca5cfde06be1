/*
 * Confirm dialog offering a crystal conversion. It adds an earn click event and separate command
 * data for converting and for buying.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IAbstractOfferConvertCrystalsDialogView : IAbstractConfirmDialogView
	{
		event Action		EarnButtonClicked;

		void				SetCanConvert(ICommandData commandData);
		void				SetCanBuy(ICommandData commandData);
	}
}
