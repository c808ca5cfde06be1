/*
 * Splits real-money buying into two steps. Executing the command only starts the platform purchase
 * by Id. Items are added only when the platform answer arrives through CompletePurchase, so
 * nothing is granted while the purchase is pending.
 */
using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.Engine.IAP;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Store
{
	/// <summary>
	/// Real-money purchase: buying starts the store purchase (IAPManager); the store's answer
	/// calls CompletePurchase, which adds the incoming items, or FailPurchase.
	/// </summary>
	public abstract class IAPGamePurchase : GamePurchase
	{
		public event Action<IGamePurchase, PurchaseResult> PurchaseFailed;

		/// <summary>
		/// Crystals unless a subclass overrides it; IncomingItemCount gives how many are added.
		/// </summary>
		public virtual ItemType IncomingItemType
		{
			get { return ItemType.Crystal; }
		}

		public override PurchaseType PurchaseType
		{
			get { return PurchaseType.IAP; }
		}

		protected override void Purchase()
		{
			IAPManager.Instance.InitiatePurchase(Id);
		}

		/// <summary>
		/// Items go into the inventory before base.CompletePurchase runs, so whatever that triggers
		/// already sees the new balance.
		/// </summary>
		public void CompletePurchase(PurchaseResult result)
		{
			PlayerManager.Instance.Player.Inventory.Add(IncomingItemType, IncomingItemCount());
			base.CompletePurchase();
		}

		/// <summary>
		/// Adds no items; it only hands the result to PurchaseFailed listeners such as GameStore.
		/// </summary>
		public void FailPurchase(PurchaseResult result)
		{
			if (PurchaseFailed != null)
				PurchaseFailed(this, result);
		}

		public override ICommand CreatePurchaseCommand()
		{
			return new IAPPurchaseCommand(this);
		}

		protected class IAPPurchaseCommand : AbstractPurchaseCommand<IAPGamePurchase>
		{
			/// <summary>
			/// Action is bound to Purchase, so executing the command starts the platform purchase
			/// rather than granting items directly.
			/// </summary>
			public IAPPurchaseCommand(IAPGamePurchase gamePurchase)
			{
				_gamePurchase = gamePurchase;
				Action = gamePurchase.Purchase;
			}
		}
	}
}
