/*
 * Generic list view that keeps item views under one root transform. Its presenter supplies item
 * views: adding one reparents it under the root, and removing one destroys it. Each item is cast
 * to AbstractView, so item views must derive from it.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    public class BaseItemStorageView<T, U> : AbstractView, IBaseItemStorageView<U> where T : ItemQuantity where U : IItemQuantityView
    {
        [SerializeField]
        protected Transform _itemViewsRoot;

        protected override IEntityPresenter CreatePresenter()
        {
            return new BaseItemStoragePresenter<T, U>(this);
        }

        /// <summary>
        /// Appends each item without clearing earlier children, so calling it twice keeps both
        /// sets.
        /// </summary>
        public virtual void SetItems(IEnumerable<U> items)
        {
            foreach (U item in items)
            {
                AddItem(item);
            }
        }

        public virtual void AddItem(U item)
        {
            var itemView = item as AbstractView;
            _itemViewsRoot.AddChild(itemView.transform);
        }

        public virtual void RemoveItem(U item)
        {
            var itemView = item as AbstractView;

            itemView.DestroyView();
        }
    }
}
