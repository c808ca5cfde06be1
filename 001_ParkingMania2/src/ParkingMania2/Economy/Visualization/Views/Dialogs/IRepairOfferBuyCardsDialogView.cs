/*
 * Card-buying offer dialog for repairs that adds an advertisements button. Callers get its click
 * event, an active flag, and command data saying whether an ad can be shown.
 */
using System;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IRepairOfferBuyCardsDialogView : IAbstractOfferBuyCardsDialogView
	{
		event Action				AdvertisementsButtonClicked;

		void						SetAdvertisementsButtonActive(bool active);
		void						SetCanShowAdvertisement(ICommandData commandData);
	}
}
