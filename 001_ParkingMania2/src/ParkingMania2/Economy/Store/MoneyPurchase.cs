using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Store
{
	/// <summary>
	/// Money pack bought with crystals; amounts come from the purchase expressions.
	/// </summary>
	[fsObject]
	public class MoneyPurchase : GamePurchaseForItems, IConfigurable
	{
		public override ItemType IncomingItemType
		{
			get { return ItemType.Money; }
		}

		public override PurchaseType PurchaseType
		{
			get { return PurchaseType.Money; }
		}

		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}
	}
}
