/*
 * Item storage view specialized to repair-item card views. It adds an advertisements button with a
 * click event, an active flag, and command data saying whether an ad can be shown.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
	public interface IAbstractItemStorageRepairCardView : IBaseItemStorageView<IAbstractRepairItemsCardView>
	{
		event Action										AdvertisementsButtonClicked;

		void												SetAdvertisementButtonActive(bool active);
		void												SetCanShowAdvertisement(ICommandData commandData);
	}
}
