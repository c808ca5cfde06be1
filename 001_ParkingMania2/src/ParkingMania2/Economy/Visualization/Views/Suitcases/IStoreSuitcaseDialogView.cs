/*
 * Suitcase dialog for the store. It adds award card views, set separately from the base card
 * views. It also adds an advertisement button with its own command data and active flag.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Suitcases
{
	public interface IStoreSuitcaseDialogView : IAbstractSuitcaseDialogView
	{
		IViewButton					AdvertisementButton { get; }

		void						SetAwardCardViews(IEnumerable<IAbstractCardView> views);
		void						SetCanShowAdvertisementCommandData(ICommandData commandData);
		void						SetAdvertisementButtonActive(bool active);
	}
}
