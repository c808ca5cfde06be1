/*
 * Lays out a conversion rule as two groups of item quantity views, the input items and the result
 * items. Each group is reparented under its own root transform and activated, and the
 * ConversionRulePresenter created here supplies both groups.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    public class ConversionRuleView : AbstractView, IConversionRuleView
    {
        [SerializeField]
        private Transform _itemsForConversionRoot;

        [SerializeField]
        private Transform _resultItemsRoot;

        /// <summary>
        /// Views that are not MonoBehaviours are skipped without error. Matching views are
        /// reparented and then activated, so views stored inactive become visible once placed.
        /// </summary>
        public void SetItemsForCoversion(IEnumerable<IItemQuantityView> items)
        {
            foreach (var itemQuantityView in items)
            {
                var mb = itemQuantityView as MonoBehaviour;
                if (mb != null)
                {
                    mb.transform.parent = _itemsForConversionRoot;
                    mb.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Takes the same steps as SetItemsForCoversion but places the views under the result root.
        /// </summary>
        public void SetResultItems(IEnumerable<IItemQuantityView> items)
        {
            foreach (var itemQuantityView in items)
            {
                var mb = itemQuantityView as MonoBehaviour;
                if (mb != null)
                {
                    mb.transform.parent = _resultItemsRoot;
                    mb.gameObject.SetActive(true);
                }
            }
        }
        
        protected override IEntityPresenter CreatePresenter()
        {
            return new ConversionRulePresenter(this);
        }
    }
}
