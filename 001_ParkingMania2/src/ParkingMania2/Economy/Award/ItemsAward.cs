using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// Award of items, added to the given storage, or to the player's inventory when none is given.
	/// </summary>
	[fsObject]
	public class ItemsAward : AbstractAward
	{
		public List<ItemQuantity> _items;
		public IItemStorage _storage;

		public ItemsAward() : this(null, new List<ItemQuantity>())
		{}

		public ItemsAward(List<ItemQuantity> items) : this(null, items)
		{}

		public ItemsAward(List<ItemQuantity> items, bool isExtra) : this(null, items, isExtra)
		{}

		public ItemsAward(IItemStorage storage, List<ItemQuantity> items) : this(storage, items, false)
		{}

		public ItemsAward(IItemStorage storage, List<ItemQuantity> items, bool isExtra) : this(AwardType.None, storage, items, isExtra)
		{}

		public ItemsAward(AwardType awardType, IItemStorage storage, List<ItemQuantity> items) : this(awardType, storage, items, false)
		{}

		public ItemsAward(AwardType awardType, IItemStorage storage, List<ItemQuantity> items, bool isExtra) : base(awardType)
		{
			_storage = storage;
			_items = items ?? new List<ItemQuantity>();
			IsExtra = isExtra;
		}

		/// <summary>
		/// A new award with no items each time, so applying one never marks another.
		/// </summary>
		public static ItemsAward EmptyAward
		{
			get { return new ItemsAward(new List<ItemQuantity>()); }
		}

		public override bool IsExtra { get; set; }

		/// <summary>
		/// The items applying gives.
		/// </summary>
		public virtual List<ItemQuantity> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// The items before any bonus or rounding.
		/// </summary>
		public virtual List<ItemQuantity> BaseItems
		{
			get { return _items; }
		}

		public IItemStorage Storage
		{
			get { return _storage ?? PlayerManager.Instance.Player.Inventory; }
		}

		public override void Clear()
		{
			_items.Clear();
		}

		protected override void ApplyAwardOnce()
		{
			var storage = Storage;
			foreach (var item in Items)
			{
				storage.Add(item);
			}
		}
	}
}
