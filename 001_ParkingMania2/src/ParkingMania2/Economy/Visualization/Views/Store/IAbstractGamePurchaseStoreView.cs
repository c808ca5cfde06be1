/*
 * Base store entry for a game purchase. It has a purchase button event of type EventHandler, the
 * purchase id, command data saying whether buying is allowed, and the incoming item count.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
	public interface IAbstractGamePurchaseStoreView : IView
	{
		event EventHandler			PurchaseButtonClicked;

		void						SetGamePurchaseId(string gamePurchaseId);
		void						SetCanPurchase(ICommandData commandData);

		void						SetIncomingItemCount(long count);
	}
}
