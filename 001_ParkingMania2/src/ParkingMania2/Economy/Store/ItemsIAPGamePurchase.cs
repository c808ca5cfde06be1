using System;
using FullSerializer;
using ParkingMania2.Economy.Config;

namespace ParkingMania2.Economy.Store
{
	/// <summary>
	/// Real-money pack of items (crystals) with the store's title, description and price.
	/// </summary>
	[fsObject]
	public class ItemsIAPGamePurchase : IAPGamePurchase, IConfigurable, IChangable<EventArgs>
	{
		public string Title { get; set; }

		public string Description { get; set; }

		public string Price { get; set; }

		public event EventHandler<EventArgs> Changed;

		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}

		public void Change()
		{
			Change(EventArgs.Empty);
		}

		public void Change(EventArgs args)
		{
			if (Changed != null)
				Changed(this, args);
		}
	}
}
