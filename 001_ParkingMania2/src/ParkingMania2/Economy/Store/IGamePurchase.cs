/*
 * Declares a purchasable entity with a name. Its CanPurchase result has a matching
 * CanPurchaseChanged event, and PurchaseCompleted passes the purchase itself. PurchaseType lists
 * four kinds.
 */
using System;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Store
{
		public enum PurchaseType
		{
				Suitcase,
				Money,
				IAP,
				Card
		}

		public interface IGamePurchase : IEntity
		{
				CommandResult CanPurchase();

				event Action<CommandResult> CanPurchaseChanged;

				event Action<IGamePurchase> PurchaseCompleted;

				string Name { get; set; }
		}
}
